using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ScenceInfo {
    public string scenceID;
    public string scenceURL;
    public bool isUpDate;
}
public class ABLoad : MonoBehaviour {
    public GameObject downingUI;
    public UnityEngine.UI.Text tex;//用于显示状态信息
    public UnityEngine.UI.Text timeTex;//用于显示状态信息
    bool isTimeing = false;

    private string xmlPath;
    public string xmlName;
    private XmlDocument xml;
    private XmlReaderSettings set;

    float time = 30;//主要实现初始化超时几秒后返回初始页面;

    private string sceneID = "none";//接收介入的场景ID
    private string sceneURL = "none";//接收介入的场景URL
    private string sceneversionURL = "none";//接收介入的场景版本信息

    private string version = "none";//客户端版本号



    private Dictionary<string, ScenceInfo> updateScenceDic = new Dictionary<string, ScenceInfo>();//本地资源包密码表
    private Dictionary<string, ScenceInfo> severUpdateScence = new Dictionary<string, ScenceInfo>();//服务端资源包密码表
    bool isUpDate = false;//判断是否更新
    string reURL;//同步服务器信息
    void Start() {

        string path = Application.persistentDataPath + "/versionLog.xml";
        Debug.Log(path);
    }

    // Update is called once per frame
    void Update() {
        time -= Time.deltaTime;

        if (time <= 0) {
            tex.text = "链接超时，即将返回上级菜单";
            if (time < -2 && !isTimeing) {//返回上一级菜单
                isTimeing = true;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jc.GetStatic<AndroidJavaObject>("currentActivity").Call("finish");
            }
        } else {
            timeTex.text = Mathf.RoundToInt(time).ToString();
        }
    }

    public string severURL = "https://assets.example/ANDROID/";//ProjectID 的资源地址

    public void ProjectID(string sceneid) {
        string url = severURL + sceneid + ".u3d";
        print("rrrr");
        StartCoroutine(DownloadAndSave(sceneid, url));
    }


    //从服务器端加载 AB 包
    public void LoadABFromSever(string sceneIDAndURL) {
        Debug.Log(sceneIDAndURL);
        int index = sceneIDAndURL.IndexOf("#");
        Debug.Log(index);
        string id = sceneIDAndURL.Substring(0, index);
        sceneID = id;
        Debug.Log(id);
        string url = sceneIDAndURL.Substring(index + 1, sceneIDAndURL.Length - index - 1);
        sceneURL = url;
        Debug.Log(url);
        StartCoroutine(DownloadAndSave(id, url));

    }

    public IEnumerator DownloadAndSave(string sceneid, string url) {
        xmlName = "versionLog.xml";
        xmlPath = getPersistentPath_for_www() + xmlName;
        Debug.Log(xmlPath);
        string abPath = getPersistentPath_for_www() + sceneid;//根据onjectname获取对应ab包路径；


        Debug.Log("判断是否存在版本列表");
        if (!File.Exists(xmlPath)) {
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                tex.text = "获取版本列表";
                WWW w = new WWW(url);
                yield return w;

                if (w.isDone && string.IsNullOrEmpty(w.error)) {
                    time = 30f;
                    Debug.Log(xmlPath);
                    FileStream fs = File.Create(Application.persistentDataPath + "/" + xmlName);
                    fs.Write(w.bytes, 0, w.bytes.Length);
                    fs.Flush();
                    fs.Close();

                } else {
                    tex.text = w.progress.ToString(); //进度条
                    w.Dispose();
                    yield break;
                }

                yield return File.Exists(xmlPath);
                w.Dispose();//销毁wWW对象
            } else {
                Debug.Log("否存在版本列表");
                downingUI.SetActive(true);
                tex.text = "请链接网络进行下载，即将返回";
                yield return new WaitForSeconds(3f);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jc.GetStatic<AndroidJavaObject>("currentActivity").Call("finish");
                yield break;
            }
        }

        yield return File.Exists(xmlPath);

        yield return LoadXml();

        if (Application.internetReachability != NetworkReachability.NotReachable) {
            Debug.Log("获取服务器版本表");
            tex.text = "下载版本列表";
            xmlName = "serverVersionLog.xml";
            xmlPath = getPersistentPath_for_www() + xmlName;
            if (File.Exists(xmlPath)) {
                File.Delete(xmlPath);
            }
            yield return !File.Exists(xmlPath);
            WWW w = new WWW(url);
            yield return w;

            if (w.isDone) {

                time = 30f;

                FileStream fs = File.Create(Application.persistentDataPath + "/" + xmlName);
                fs.Write(w.bytes, 0, w.bytes.Length);
                fs.Flush();
                fs.Close();

            } else {
                tex.text = w.progress.ToString(); //进度条
            }

            yield return File.Exists(xmlPath);
            w.Dispose();//销毁wWW对象

            Debug.Log("读取服务器版本信息");
            XmlDocument xml = new XmlDocument();//服务端版本表，本地版本表仍在字段 xml 中
            xml.XmlResolver = null;
            set = new XmlReaderSettings();
            set.IgnoreComments = true; // 此行语句, 用来忽视 xml 文件中的注释(批注).
            xml.Load(xmlPath);

            XmlNodeList xnl = xml.SelectSingleNode("root").ChildNodes;
            string severVersion = "none";
            tex.text = "读取版本列表";
            for (int i = 0; i < xnl.Count; i++) {
                switch (xnl.Item(i).Name) {
                    case "version":
                        severVersion = xnl.Item(i).InnerText;
                        break;
                    case "updateScence":
                        if (xnl.Item(i).ChildNodes.Count > 0) {
                            for (int m = 0; m < xnl.Item(i).ChildNodes.Count; m++) {
                                ScenceInfo si = new ScenceInfo();
                                XmlNodeList scencListNameNode = xnl.Item(i).ChildNodes.Item(m).ChildNodes;
                                string scencNameNode = xnl.Item(i).ChildNodes.Item(m).Name;
                                int scencNameNodeLength = scencNameNode.Length;
                                string str = scencNameNode.Substring(scencNameNodeLength - 2, 2);
                                si.scenceID = str;
                                for (int n = 0; n < scencListNameNode.Count; n++) {
                                    if (scencListNameNode.Item(n).Name == "url") {
                                        si.scenceURL = scencListNameNode.Item(n).InnerText;
                                    } else if (scencListNameNode.Item(n).Name == "isUpdate") {
                                        if (scencListNameNode.Item(n).InnerText == "true") {
                                            si.isUpDate = true;
                                        } else {
                                            si.isUpDate = false;
                                        }
                                    }
                                }
                                if (!severUpdateScence.ContainsKey(str)) {
                                    severUpdateScence.Add(str, si);
                                } else {
                                    severUpdateScence[str] = si;
                                }
                            }
                        }
                        break;
                    case "url":
                        reURL = xnl.Item(i).InnerText;
                        break;
                }
            }

            Debug.Log("判断服务器与本地信息");
            if (version != severVersion) {//判断版本是否相同
                tex.text = "同步版本";
                xmlName = "versionLog.xml";
                xmlPath = getPersistentPath_for_www() + xmlName;
                string xmlstarName = "serverVersionLog.xml";
                string starPath = getPersistentPath_for_www() + xmlstarName;

                yield return new WaitForSeconds(0.5f);
                CopyFile(starPath, xmlPath);

                yield return new WaitForSeconds(0.5f);
                yield return File.Exists(xmlPath);

                yield return LoadXml();
            }



            Debug.Log("判断是否更新资源");


            if (!File.Exists(abPath)) {
                StartCoroutine(DownloadAssetBundle(sceneid));

            } else {
                if (updateScenceDic[sceneid].isUpDate) {
                    Debug.Log("判断是否更新资源N");
                    StartCoroutine(LoadAssetBundle(sceneid));
                } else {
                    Debug.Log("判断是否更新资源Y");
                    File.Delete(abPath);
                    yield return !File.Exists(abPath);
                    StartCoroutine(DownloadAssetBundle(sceneid));
                }
            }
        } else {
            Debug.Log("判断是否存在版本列表未检测到网络连接");
            downingUI.SetActive(true);
            tex.text = "未检测到网络连接，更新失败";
            yield return new WaitForSeconds(3f);
            if (File.Exists(abPath)) {
                tex.text = "加载本地资源包";
                StartCoroutine(LoadAssetBundle(sceneid));
            } else {
                tex.text = "请链接网络下载该场景";
            }
        }
    }



    public void CopyFile(string starPath, string toPath) {


        if (File.Exists(toPath)) {
            File.Delete(toPath);
        }
        byte[] bytes = System.IO.File.ReadAllBytes(starPath);
        FileStream fs = File.Create(toPath);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();

    }

    public IEnumerator DownloadAssetBundle(string sceneid) {
        Debug.Log("下载资源包");
        tex.text = "下载场景";
        string des = Application.persistentDataPath + "/" + sceneid;//根据onjectname获取对应ab包路径；
        downingUI.SetActive(true);
        if (!File.Exists(des)) {
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                WWW w = new WWW(updateScenceDic[sceneid].scenceURL);
                yield return w;

                if (w.isDone && string.IsNullOrEmpty(w.error)) {
                    time = 30f;

                    FileStream fs = File.Create(Application.persistentDataPath + "/" + sceneid);
                    fs.Write(w.bytes, 0, w.bytes.Length);
                    fs.Flush();
                    fs.Close();
                } else {
                    tex.text = w.progress.ToString();
                    //加载进度
                    w.Dispose();
                    yield break;
                }

                yield return File.Exists(des);
                w.Dispose();
                if (!updateScenceDic[sceneid].isUpDate) {

                    Debug.Log("更新版本表");
                    xmlName = "versionLog.xml";
                    xmlPath = getPersistentPath_for_www() + xmlName;
                    updateScenceDic[sceneid].isUpDate = true;
                    XmlNode scencID = FindXmlNode(xml.SelectSingleNode("root"), "Scence" + sceneid);
                    for (int i = 0; i < scencID.ChildNodes.Count; i++) {
                        if (scencID.ChildNodes[i].Name == "isUpdate") {
                            scencID.ChildNodes[i].InnerText = "true";
                            xml.Save(xmlPath);
                        }
                    }
                }
                StartCoroutine(LoadAssetBundle(sceneid));


            } else {
                tex.text = "请链接网络下载场景";
            }
        } else {
            StartCoroutine(LoadAssetBundle(sceneid));
        }

    }
    private IEnumerator LoadAssetBundle(string sceneid) {
        Debug.Log("加载资源包");
        tex.text = "加载场景";
        string abPath = Application.persistentDataPath + "/" + sceneid;
        if (File.Exists(abPath)) {
            AssetBundle mAssetBundle = AssetBundle.LoadFromFile(Application.persistentDataPath + "/" + sceneid);
            yield return mAssetBundle;
            time = 30f; //防止加载过程计时超时
            if (mAssetBundle.isStreamedSceneAssetBundle) {

                string[] scenePaths = mAssetBundle.GetAllScenePaths();
                string sceneName = Path.GetFileNameWithoutExtension(scenePaths[0]);
                tex.text = "切换场景...";
                SceneManager.LoadScene(sceneName);
            }
        } else {
            StartCoroutine(DownloadAssetBundle(sceneid));
        }
    }





    string getPersistentPath_for_www() {
        return Application.persistentDataPath + "/";
    }
    string getStreamingPath_for_www() {
        string pathAfter = "file://";
#if !UNITY_EDITOR && UNITY_ANDROID
        pathAfter = "";//Android环境
#endif
#if (UNITY_EDITOR || !UNITY_ANDROID)
        pathAfter = "";//非Android环境
#endif
        string pathBehind = pathAfter + Application.streamingAssetsPath + "/";
        return pathBehind;
    }


    private IEnumerator copy(string fileName, string toPath) {
        Debug.Log("复制版本表");
        string starPath = Application.persistentDataPath + "/" + fileName;
        WWW www = new WWW(starPath);
        Debug.Log(starPath);
        yield return www;

        if (www.isDone) {
            Debug.Log(toPath);
            if (File.Exists(toPath)) {
                File.Delete(toPath);
            }
            FileStream fs = File.Create(toPath);
            fs.Write(www.bytes, 0, www.bytes.Length);
            fs.Flush();
            fs.Close();
        }


        if (!string.IsNullOrEmpty(www.error)) {
            Debug.Log("www.error:" + www.error);
        } else {
            Debug.Log(toPath);
            if (File.Exists(toPath)) {
                File.Delete(toPath);
            }
            FileStream fs = File.Create(toPath);
            fs.Write(www.bytes, 0, www.bytes.Length);
            fs.Flush();
            fs.Close();
        }
        www.Dispose();
    }

    private bool LoadXml() {
        Debug.Log("加载版本表");
        xml = new XmlDocument();
        xml.XmlResolver = null;
        set = new XmlReaderSettings();
        set.IgnoreComments = true; // 此行语句, 用来忽视 xml 文件中的注释(批注).
        xml.Load(xmlPath);

        XmlNodeList xnl = xml.SelectSingleNode("root").ChildNodes;

        for (int i = 0; i < xnl.Count; i++) {
            switch (xnl.Item(i).Name) {
                case "version":
                    version = xnl.Item(i).InnerText;
                    break;
                case "updateScence":
                    if (xnl.Item(i).ChildNodes.Count > 0) {
                        for (int m = 0; m < xnl.Item(i).ChildNodes.Count; m++) {
                            ScenceInfo si = new ScenceInfo();
                            XmlNodeList scencListNameNode = xnl.Item(i).ChildNodes.Item(m).ChildNodes;
                            string scencNameNode = xnl.Item(i).ChildNodes.Item(m).Name;
                            int scencNameNodeLength = scencNameNode.Length;
                            string str = scencNameNode.Substring(scencNameNodeLength - 2, 2);
                            si.scenceID = str;
                            for (int n = 0; n < scencListNameNode.Count; n++) {
                                if (scencListNameNode.Item(n).Name == "url") {
                                    si.scenceURL = scencListNameNode.Item(n).InnerText;
                                } else if (scencListNameNode.Item(n).Name == "isUpdate") {
                                    if (scencListNameNode.Item(n).InnerText == "true") {
                                        si.isUpDate = true;
                                    } else {
                                        si.isUpDate = false;
                                    }
                                }
                            }
                            if (!updateScenceDic.ContainsKey(str)) {
                                updateScenceDic.Add(str, si);
                            } else {
                                updateScenceDic[str] = si;
                            }
                        }
                    }
                    break;
                case "url":
                    reURL = xnl.Item(i).InnerText;
                    break;
            }
        }

        return true;

    }


    public XmlNode FindXmlNode(XmlNode xmlNode, string target) {
        XmlNode xn;
        for (int i = 0; i < xmlNode.ChildNodes.Count; i++) {
            xn = xmlNode.ChildNodes.Item(i);
            if (xn.Name == target) {
                return xn;
            }
            xn = FindXmlNode(xn, target);
            if (xn != null) return xn;
        }

        return null;
    }
    public void SetXmlNodeValue(string nodeName, string Value) {
        Debug.Log("修改版本表参数");

        XmlNode node = FindXmlNode(xml.SelectSingleNode("root"), nodeName);
        node.InnerText = Value;
        xml.Save(Application.persistentDataPath + "/" + xmlName);
    }
}
