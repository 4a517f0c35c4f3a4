// The scenes, which Unity keeps as engine assets: each builder makes a scene's objects and sets their fields before they wake.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
    // Where ABLoad.ProjectID downloads from: the asset server of stubs/ on this machine.
    public static string AssetServer = "http://127.0.0.1:8000/ANDROID/";

    public static void Register() {
        // Each key is a scene name mapped to the method that builds it; Launch and MenuScene are
        // each one object with one component.
        Engine.Scenes["Launch"] = () => Obj("ChangeScene", null, typeof(ChangeScene));
        Engine.Scenes["MenuScene"] = () => Obj("MenuControl", null, typeof(MenuControl));
        Engine.Scenes["球阀"] = BallValve;
        Engine.Scenes["截止阀"] = GlobeValve;
        Engine.Scenes["ABLoad"] = Loader;
    }

    /// <summary>
    /// Components are added in the order given; a null parent leaves the object at the root, where
    /// Show lists it.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] components) {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // An object that wakes only when SetActive(true) is called, once its fields are set.
    static GameObject Asleep(string name, params Type[] components) {
        GameObject go = new GameObject(name);
        // Deactivating before AddComponent means that, as in Unity, the components get no Awake or
        // OnEnable until SetActive(true), so the fields set in between are already there when they
        // wake.
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static Text Label(string name, GameObject parent) => Obj(name, parent, typeof(Text)).GetComponent<Text>();
    /// <summary>
    /// The Image goes on ahead of the Button, so the button has its graphic when it is added.
    /// </summary>
    static Button Btn(string name, GameObject parent) => Obj(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();

    /// <summary>
    /// The main camera sits at (0, 1, -10) and carries the AudioSource that plays the scene's
    /// sound.
    /// </summary>
    static void Camera() => Obj("Main Camera", null, typeof(Camera), typeof(AudioSource)).transform.position = new Vector3(0, 1, -10);

    // A placeholder clip: the art is not here.
    static void Clip(Animation ani, string name, float length) => ani.AddClip(new AnimationClip { name = name, length = length }, name);

    static void BallValve() {
        Camera();
        Obj("AudioManager", null, typeof(AudioManager));
        Obj("Label", null, typeof(LookAtCam)).transform.position = new Vector3(3, 0, 0);
        Obj("Pointer", null, typeof(MoveToFinger)).transform.position = new Vector3(0, 0, 5);
        Obj("Flow", null, typeof(MeshRenderer), typeof(UVScorller));

        // The one Model object carries the clips, the part data and both gestures, so tap Model
        // and press Model reach TBTap and TBLongPress.
        GameObject model = Obj("Model", null, typeof(Animation), typeof(PartParam), typeof(TBTap), typeof(TBLongPress));
        Animation ani = model.GetComponent<Animation>();
        // The numbered clips are the steps, because PartAniManager.PlayAni looks a clip up by its
        // step number as text; each clip lasts two seconds.
        foreach (string clip in new[] { "0", "1", "2", "3", "yl_0", "yl_open", "yl_close" }) Clip(ani, clip, 2);
        foreach (string part in new[] { "阀体", "阀盖", "阀杆", "手柄", "球体", "螺栓01", "螺栓02", "螺栓03", "螺栓04" }) Obj(part, model, typeof(MeshRenderer));
        // Grip is nested under the 手柄 part found by transform.Find, so it must be made after the
        // parts loop.
        Obj("Grip", model.transform.Find("手柄").gameObject, typeof(MeshRenderer));

        // The canvas stays asleep until the SetActive(true) below, so GameUI wakes with all its
        // texts, buttons and sprites assigned.
        GameObject canvas = Asleep("Canvas", typeof(Canvas), typeof(GameUI));
        GameUI ui = canvas.GetComponent<GameUI>();
        ui.t_partName = Label("PartName", canvas);
        ui.t_document = Label("Document", canvas);
        ui.partNamePoint = Obj("PartNamePoint", canvas);
        ui.t_pointName = Label("Text", ui.partNamePoint);
        ui.t_operaType = Label("OperaType", Obj("OperaPanel", canvas));
        ui.Btn_installation = Btn("Btn_installation", canvas);
        ui.Btn_disassembly = Btn("Btn_disassembly", canvas);
        ui.Btn_auto = Btn("Btn_auto", canvas);
        ui.Btn_reset = Btn("Btn_reset", canvas);
        ui.Btn_principle = Btn("Btn_principle", canvas);
        ui.Btn_fault = Btn("Btn_fault", canvas);
        ui.Btn_back = Btn("Btn_back", canvas);
        ui.btn_openPrinciple = Btn("btn_openPrinciple", canvas);
        ui.btn_closePrinciple = Btn("btn_closePrinciple", canvas);
        ui.parent_BtnParts = Obj("Parts", canvas).transform;
        // The right window needs a RectTransform for the cast, so it is made with that component
        // directly and parented by hand.
        ui.RightWindowEdeg = (RectTransform)new GameObject("RightWindow", typeof(RectTransform)).transform;
        ui.RightWindowEdeg.SetParent(canvas.transform);
        // The sprites carry names so that show prints "sprite normal" or "sprite highlight".
        ui.img_normal = new Sprite { name = "normal" };
        ui.img_highlight = new Sprite { name = "highlight" };
        canvas.SetActive(true);

        // GameStart reads partParam and gameUI only in Start, which Unity runs later than
        // AddComponent, so assigning them right afterwards is in time.
        GameStart start = Obj("GameStart", null, typeof(GameStart)).GetComponent<GameStart>();
        start.partParam = model.GetComponent<PartParam>();
        start.gameUI = ui;
    }

    static void GlobeValve() {
        Camera();
        GameObject canvas = Obj("Canvas", null, typeof(Canvas));
        // Inner calls run first, so the path is built from the canvas outward:
        // Canvas/Right_Panel_cz/RithtList/Viewport/Content.
        Obj("Content", Obj("Viewport", Obj("RithtList", Obj("Right_Panel_cz", canvas))));
        Label("Tips", Obj("Bottom_Panel_cz", canvas));
        Button auto = Btn("Btn_auto", canvas), install = Btn("Btn_install", canvas), tearDown = Btn("Btn_teardown", canvas);

        GameObject model = Obj("Model", null, typeof(Animation));
        Animation ani = model.GetComponent<Animation>();
        Clip(ani, "base", 10);
        // The single ten-second base clip is made the model's default clip, after AddClip has
        // registered it.
        ani.clip = ani.GetClip("base");
        foreach (string part in new[] { "阀体", "手轮", "手轮螺母", "阀盖", "阀杆", "阀瓣" }) Obj(part, model, typeof(MeshRenderer));
        Flowsheet sheet = model.AddComponent<Flowsheet>();
        // The buttons are wired in code: auto plays the whole flow, and the other two switch
        // Flowsheet between installing and tearing down.
        auto.onClick.AddListener(() => sheet.Autoplay());
        install.onClick.AddListener(() => sheet.SwitchState(Flowsheet.WorkingState.Install));
        tearDown.onClick.AddListener(() => sheet.SwitchState(Flowsheet.WorkingState.TearDown));
    }

    static void Loader() {
        GameObject canvas = Obj("Canvas", null, typeof(Canvas));
        GameObject loader = Asleep("ABLoad", typeof(ABLoad));
        ABLoad ab = loader.GetComponent<ABLoad>();
        ab.downingUI = Obj("DowningUI", canvas);
        // The download panel starts hidden, and ABLoad wakes only at the SetActive(true) below,
        // with its texts and server URL already set.
        ab.downingUI.SetActive(false);
        ab.tex = Label("Tex", canvas);
        ab.timeTex = Label("TimeTex", canvas);
        ab.severURL = AssetServer;
        loader.SetActive(true);
    }
}
