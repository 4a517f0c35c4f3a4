using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartSceneTests : PlayerTest {
    const string Parts = "Canvas/Parts/";

    /// <summary>
    /// Id "1" opens 球阀. An unknown id such as "99" also falls back to 球阀.
    /// </summary>
    static void OpenPart(string id = "1") {
        Load("MenuScene");
        Find("MenuControl").SendMessage("ProjectID", id);
        Frames(3);
    }

    static AnimationState Playing => Find("Model").GetComponent<Animation>().Playing.SingleOrDefault();
    static string Sprite(string path) => Find(path).GetComponent<Image>().sprite?.name;
    static string[] Labels => Enumerable.Range(0, 4).Select(i => Text(Parts + "part_" + i + "/Text")).ToArray();
    static string Mat(string path) => Find(path).GetComponent<MeshRenderer>().materials[0].name;

    [Fact]
    public void LaunchGoesOnToTheMenuAndBackMenuReturnsThere() {
        Load("Launch");
        Frames(2);
        Assert.Equal("MenuScene", Scene);
        OpenPart();
        Find("ChangeScene").SendMessage("BackMenu");
        Frames();
        Assert.Equal("MenuScene", Scene);
    }

    [Theory]
    [InlineData("2", "截止阀")]
    [InlineData("99", "球阀")]
    public void MenuOpensThePartForItsId(string id, string scene) {
        OpenPart(id);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void PartSceneStartsWithItsNameLimitsAndSteps() {
        OpenPart();
        Assert.Equal("球阀", Text("Canvas/PartName"));
        // The part scene sets the camera distance limits: start 5, min 2, max 10.
        Assert.Equal((5f, 2f, 10f), (GlobalControl.cam_init, GlobalControl.cam_min, GlobalControl.cam_max));
        Assert.Equal("拆卸", Text("Canvas/OperaPanel/OperaType"));
        Assert.Equal(new[] { "拆卸螺栓", "拆卸阀盖", "拆卸手柄和阀杆", "取出球体" }, Labels);
        // The open-principle button stays hidden until the principle view is on.
        Assert.False(Find("Canvas/btn_openPrinciple").activeSelf);
    }

    [Fact]
    public void StepsPlayInOrderOnly() {
        OpenPart();
        // An out-of-order step shows a warning and plays nothing.
        Click(Parts + "part_1");
        Assert.Equal("请按照规范的顺序操作！", Text("Canvas/Document"));
        Assert.Null(Playing);
        Click(Parts + "part_0");
        // Clip names are the step indices as strings.
        Assert.Equal(("0", 1f), (Playing.name, Playing.speed));
        Assert.Equal("用扳手拧下阀盖上的四个螺栓", Text("Canvas/Document"));
        Assert.Equal(("highlight", "normal"), (Sprite(Parts + "part_0"), Sprite(Parts + "part_1")));
        Click(Parts + "part_1");
        Assert.Equal("1", Playing.name);
        Assert.Equal(("normal", "highlight"), (Sprite(Parts + "part_0"), Sprite(Parts + "part_1")));
    }

    [Fact]
    public void InstallationReloadsAndPlaysTheStepsBackward() {
        OpenPart();
        Click("Canvas/Btn_installation");
        // Installation reloads the scene, so two frames are needed before checking.
        Frames(2);
        Assert.Equal("安装", Text("Canvas/OperaPanel/OperaType"));
        Assert.Equal(new[] { "装入球体", "安装阀杆和手柄", "安装阀盖", "安装螺栓" }, Labels);
        Click(Parts + "part_0");
        // Install button 0 plays clip "3" backward from its end, so its time starts near the clip
        // length.
        Assert.Equal(("3", -1f), (Playing.name, Playing.speed));
        Assert.True(Playing.time > 1.9f);
        Assert.Equal("把球体放入阀体", Text("Canvas/Document"));
    }

    [Fact]
    public void ResetReloadsInTheSameMode() {
        // The mode is set before opening, so the scene starts in installation. Reset must keep it
        // and set aniNumber back to 0.
        GlobalControl.m_operationType = OperationType.installation;
        OpenPart();
        Click(Parts + "part_0");
        Click("Canvas/Btn_reset");
        Frames(2);
        Assert.Equal(0, GlobalControl.aniNumber);
        Assert.Equal("安装", Text("Canvas/OperaPanel/OperaType"));
        Assert.Null(Playing);
    }

    [Fact]
    public void AutoPlaysTheStepsLeftOneAfterAnother() {
        OpenPart();
        Click(Parts + "part_0");
        Click("Canvas/Btn_auto");
        Assert.Equal("0", Playing.name);
        // Auto continues from where manual play stopped. After the last clip ends nothing plays,
        // and aniNumber equals the step count, 4.
        Frames(120);
        Assert.Equal("1", Playing.name);
        Frames(360);
        Assert.Equal("3", Playing.name);
        Assert.Equal("从阀体中取出球体", Text("Canvas/Document"));
        Frames(130);
        Assert.Null(Playing);
        Assert.Equal(4, GlobalControl.aniNumber);
    }

    [Fact]
    public void PartClickNamesAndHighlightsEveryPartOfItsName() {
        OpenPart();
        // The name label is placed at the mouse position.
        Input.mousePosition = new Vector3(40, 50, 0);
        Click("Model/手柄/Grip");
        Assert.Equal("手柄", Text("Canvas/PartNamePoint/Text"));
        Assert.Equal(40f, Find("Canvas/PartNamePoint").transform.position.x);
        // Clicking a child highlights every object on its named part. A later click on another
        // part restores the first part's materials.
        Assert.Equal(("XRayMat", "XRayMat", "Default-Material"), (Mat("Model/手柄"), Mat("Model/手柄/Grip"), Mat("Model/阀盖")));
        Click("Model/阀盖");
        Assert.Equal(("Default-Material", "XRayMat"), (Mat("Model/手柄/Grip"), Mat("Model/阀盖")));
    }

    [Fact]
    public void PartsFindTheStepsThatNameThem() {
        OpenPart();
        List<int> Steps(string path) => Find(path).GetComponent<PartPoint>().m_operationNumber;
        // Each list starts with -1, followed by the steps whose text names the part. 阀体 is named
        // by none.
        Assert.Equal(new[] { -1, 0 }, Steps("Model/螺栓03"));
        Assert.Equal(new[] { -1, 2 }, Steps("Model/手柄/Grip"));
        Assert.Equal(new[] { -1 }, Steps("Model/阀体"));
        // The test expects a "，"-separated list whose "销1~3" range covers 销2.
        GlobalControl.itemMgrList_C = new List<ItemManager_C> { new ItemManager_C { m_id = 7, m_operationObj_C = "垫片，销1~3" } };
        GameObject pin = new GameObject("销2", typeof(MeshRenderer));
        pin.AddComponent<PartPoint>();
        Frames();
        Assert.Equal(new[] { -1, 7 }, pin.GetComponent<PartPoint>().m_operationNumber);
    }

    [Fact]
    public void PrincipleViewTurnsOnOpensClosesAndOff() {
        OpenPart();
        Click("Canvas/Btn_principle");
        Assert.True(Find("Canvas/btn_openPrinciple").activeSelf);
        Assert.Equal("球阀靠旋转球体使阀门畅通或闭塞", Text("Canvas/Document"));
        Assert.Equal("yl_0", Playing.name);
        UVScorller flow = Find("Flow").GetComponent<UVScorller>();
        Click("Canvas/btn_openPrinciple");
        Assert.Equal(("yl_open", true), (Playing.name, flow.IsPlayScorller));
        Assert.Equal("手柄转动90度，球体通孔对准管道，介质流过", Text("Canvas/Document"));
        Click("Canvas/btn_closePrinciple");
        Assert.Equal(("yl_close", false), (Playing.name, flow.IsPlayScorller));
        Click("Canvas/btn_openPrinciple");
        // Turning the principle view off while it is open also stops the scroller.
        Click("Canvas/Btn_principle");
        Assert.False(Find("Canvas/btn_openPrinciple").activeSelf);
        Assert.False(flow.IsPlayScorller);
    }

    [Fact]
    public void StepClickClosesThePrincipleView() {
        OpenPart();
        Click("Canvas/Btn_principle");
        Click("Canvas/btn_openPrinciple");
        // Clicking a step closes the principle view and plays the step.
        Click(Parts + "part_0");
        Assert.False(Find("Canvas/btn_closePrinciple").activeSelf);
        Assert.False(Find("Flow").GetComponent<UVScorller>().IsPlayScorller);
        Assert.Equal("0", Playing.name);
    }

    [Fact]
    public void BackFinishesTheActivity() {
        OpenPart();
        Click("Canvas/Btn_back");
        Assert.True(Engine.ActivityFinished);
    }
}
