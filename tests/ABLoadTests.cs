using System;
using System.IO;
using UnityEngine;
using Xunit;

// The server is a folder read through file:// URLs; persistentDataPath is a new folder.
public class ABLoadTests : PlayerTest, IDisposable {
    /// <summary>
    /// Each test gets its own temporary root, so runs never share server or local files; Dispose
    /// removes the whole tree.
    /// </summary>
    readonly string root = Path.Combine(Path.GetTempPath(), "abload-" + Guid.NewGuid().ToString("N"));
    string Server => Path.Combine(root, "server");
    string Local => Path.Combine(root, "local");
    string ListUrl => "file://" + Path.Combine(Server, "list.xml");

    public ABLoadTests() {
        Directory.CreateDirectory(Server);
        Directory.CreateDirectory(Local);
        // Versions log and downloaded bundles land in Local, which the tests then inspect
        // directly.
        Application.persistentDataPath = Local;
        Publish("1.0", "球阀");
    }

    public void Dispose() => Directory.Delete(root, true);

    /// <summary>
    /// The bundle file is a text line naming the scene. Publishing the same version with another
    /// scene shows whether the version, not the content, triggers a download.
    /// </summary>
    void Publish(string version, string scene) {
        File.WriteAllText(Path.Combine(Server, "list.xml"), "<root><version>" + version + "</version><updateScence><Scence01><url>file://"
            + Path.Combine(Server, "Scence01") + "</url><isUpdate>false</isUpdate></Scence01></updateScence></root>");
        File.WriteAllText(Path.Combine(Server, "Scence01"), "Assets/Scenes/" + scene + ".unity\n");
    }

    string Download() {
        Load("ABLoad");
        // The message argument is the project id and the list URL joined by '#'. 300 frames at
        // 1/60 s give the load 5 seconds.
        Find("ABLoad").SendMessage("LoadABFromSever", "01#" + ListUrl);
        Frames(300);
        return Scene;
    }

    [Fact]
    public void FirstLoadDownloadsRecordsAndOpensTheScene() {
        Assert.Equal("球阀", Download());
        Assert.Contains("<isUpdate>true</isUpdate>", File.ReadAllText(Path.Combine(Local, "versionLog.xml")));
        Assert.True(File.Exists(Path.Combine(Local, "01")));
    }

    [Fact]
    public void SecondLoadUsesTheBundleThatIsThere() {
        Download();
        Publish("1.0", "截止阀");
        Assert.Equal("球阀", Download());
    }

    [Fact]
    public void NewVersionDownloadsTheBundleAgain() {
        Download();
        Publish("2.0", "截止阀");
        Assert.Equal("截止阀", Download());
        Assert.Contains("<version>2.0</version>", File.ReadAllText(Path.Combine(Local, "versionLog.xml")));
    }

    [Fact]
    public void FailedDownloadsAreNotKept() {
        // With the list missing, nothing may be recorded. With only the bundle missing, the list
        // is recorded with isUpdate false and no "01" file is kept.
        File.Move(Path.Combine(Server, "list.xml"), Path.Combine(Server, "later.xml"));
        Download();
        Assert.False(File.Exists(Path.Combine(Local, "versionLog.xml")));
        File.Move(Path.Combine(Server, "later.xml"), Path.Combine(Server, "list.xml"));
        File.Move(Path.Combine(Server, "Scence01"), Path.Combine(Server, "later"));
        Download();
        Assert.False(File.Exists(Path.Combine(Local, "01")));
        Assert.Contains("<isUpdate>false</isUpdate>", File.ReadAllText(Path.Combine(Local, "versionLog.xml")));
        File.Move(Path.Combine(Server, "later"), Path.Combine(Server, "Scence01"));
        Assert.Equal("球阀", Download());
    }

    [Fact]
    public void SameVersionKeepsTheLocalMarksOfOtherScenes() {
        // The server lists Scence02 as not updated while the local log marks it updated. A
        // same-version load must keep the local true mark.
        string two = File.ReadAllText(Path.Combine(Server, "list.xml")).Replace("</updateScence>", "<Scence02><url>x</url><isUpdate>false</isUpdate></Scence02></updateScence>");
        File.WriteAllText(Path.Combine(Server, "list.xml"), two);
        File.WriteAllText(Path.Combine(Local, "versionLog.xml"), two.Replace("x</url><isUpdate>false", "x</url><isUpdate>true"));
        Assert.Equal("球阀", Download());
        Assert.DoesNotContain("<isUpdate>false</isUpdate>", File.ReadAllText(Path.Combine(Local, "versionLog.xml")));
    }

    [Fact]
    public void ProjectIdAsksTheServerSetting() {
        Load("ABLoad");
        // ProjectID is expected to fetch severURL + id + ".u3d", so the list is copied under that
        // name.
        File.Copy(Path.Combine(Server, "list.xml"), Path.Combine(Server, "01.u3d"));
        Find("ABLoad").GetComponent<ABLoad>().severURL = "file://" + Server + "/";
        Find("ABLoad").SendMessage("ProjectID", "01");
        Frames(300);
        Assert.Equal("球阀", Scene);
    }

    [Fact]
    public void OfflineLoadsTheBundleThatIsThere() {
        Download();
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal("球阀", Download());
    }

    [Fact]
    public void OfflineWithoutBundleSaysSo() {
        // A log with isUpdate false and no local bundle: offline, the loader stays in ABLoad and
        // asks for a network.
        File.Copy(Path.Combine(Server, "list.xml"), Path.Combine(Local, "versionLog.xml"));
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal("ABLoad", Download());
        Assert.Equal("请链接网络下载该场景", Text("Canvas/Tex"));
    }

    [Fact]
    public void NothingMovingTimesOutAndFinishes() {
        Load("ABLoad");
        // 1700 frames (about 28.3 s) is too early for the timeout; 1950 frames (32.5 s) is past
        // it.
        Frames(1700);
        Assert.False(Engine.ActivityFinished);
        Frames(250);
        Assert.Equal("链接超时，即将返回上级菜单", Text("Canvas/Tex"));
        Assert.True(Engine.ActivityFinished);
    }
}
