using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowsheetTests : PlayerTest {
    const string Content = "Canvas/Right_Panel_cz/RithtList/Viewport/Content/";

    static Flowsheet Sheet => Find("Model").GetComponent<Flowsheet>();
    static AnimationState Playing => Find("Model").GetComponent<Animation>().Playing.SingleOrDefault();
    static string Tips => Text("Canvas/Bottom_Panel_cz/Tips");
    static string[] Buttons => Enumerable.Range(0, 3).Select(i => Text(Content + i + "/Text")).ToArray();

    [Fact]
    public void CsvReadsQuotesLineBreaksAndEmptyFields() {
        // Quoted comma, doubled quotes and a newline inside quotes stay in the field. Both "\r\n"
        // and a lone "\r" end a row, and the final "\n" adds no empty row.
        List<List<string>> rows = CSV.ParseText("a,\"b,c\",\"say \"\"hi\"\"\nthere\"\r\n,x,\rlast\n");
        Assert.Equal(new[] { "a", "b,c", "say \"hi\"\nthere" }, rows[0]);
        Assert.Equal(new[] { "", "x", "" }, rows[1]);
        Assert.Equal(new[] { "last" }, rows[2]);
        Assert.Equal(3, rows.Count);
    }

    [Fact]
    public void CsvLoadsTablesByPathAndByName() {
        Assert.Equal("截止阀", CSV.Parse("Index.csv")[1][0]);
        List<List<string>> got = null;
        // The by-name form delivers rows through the callback; for an unknown table it is never
        // called, so got stays null.
        CSV.Parse("截止阀工序", rows => got = rows);
        Assert.Equal("拆卸手轮", got[1][0]);
        got = null;
        CSV.Parse("闸阀", rows => got = rows);
        Assert.Null(got);
    }

    [Fact]
    public void LoadDataBuildsTheSheetWithoutThePrincipleRows() {
        Load("截止阀");
        Assert.Equal(new[] { "拆卸手轮", "拆卸阀盖", "取出阀杆" }, Sheet.Sheet.Select(f => f.ChaiXie));
        Assert.Equal(new[] { Find("Model/手轮"), Find("Model/手轮螺母") }, Sheet.Sheet[0].Model);
        Animation ani = Find("Model").GetComponent<Animation>();
        Assert.Equal(4f, ani["自动"].length, 3);
        Assert.Equal(1.5f, ani["拆卸阀盖"].length, 3);
        Assert.NotNull(ani.GetClip("打开阀门"));
        // The buttons start with install labels in reverse step order.
        Assert.Equal(new[] { "装入阀杆", "安装阀盖", "安装手轮" }, Buttons);
    }

    [Fact]
    public void StepsPlayInOrderByButtonOrModel() {
        Load("截止阀");
        Click(Content + "2");
        Assert.Equal("请遵守操作规范化流程！", Tips);
        Assert.Null(Playing);
        Click(Content + "0");
        // Button 0 plays the last teardown clip backward (speed -1).
        Assert.Equal(("取出阀杆", -1f, "装入阀杆和阀瓣"), (Playing.name, Playing.speed, Tips));
        Frames(100);
        // Clicking a part of the model triggers its step just as its button does.
        Click("Model/阀盖");
        Assert.Equal(("拆卸阀盖", "拧紧阀盖"), (Playing.name, Tips));
    }

    [Fact]
    public void AutoplayPlaysEveryStep() {
        Load("截止阀");
        Click("Canvas/Btn_teardown");
        Click("Canvas/Btn_auto");
        Assert.Equal("拆卸手轮", Playing.name);
        Frames(70);
        Assert.Equal("拆卸阀盖", Playing.name);
        // 90 frames is 1.5 s, the length of 拆卸阀盖.
        Frames(90);
        Assert.Equal(("取出阀杆", "取出阀杆和阀瓣"), (Playing.name, Tips));
    }

    [Fact]
    public void SwitchStateReordersAndRelabelsTheButtons() {
        Load("截止阀");
        Click("Canvas/Btn_teardown");
        Assert.Equal(new[] { "拆卸手轮", "拆卸阀盖", "取出阀杆" }, Buttons);
        Click(Content + "0");
        Assert.Equal(("拆卸手轮", 1f), (Playing.name, Playing.speed));
        Click("Canvas/Btn_install");
        Assert.Equal(new[] { "装入阀杆", "安装阀盖", "安装手轮" }, Buttons);
        // Switching mode clears the tips text.
        Assert.Equal("", Tips);
    }
}
