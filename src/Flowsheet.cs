/*
 * Drives a step-by-step assembly and disassembly walkthrough over one Animation. Flowsheet reads
 * the step table for the active scene from CSV into Flow entries. Each Flow gets a sub-clip cut
 * from the base clip and a list button. Disassembly plays each step's clip forward. Assembly plays
 * the same clip backward, walking the steps from last to first. Button clicks and model clicks go
 * through nowFlow, so only the current step can advance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Flow {

    #region 属性

    public AudioClip CXClip;
    public AudioClip AZClip;

    /// <summary>
    /// 拆卸
    /// </summary>
    public string ChaiXie = string.Empty;

    /// <summary>
    /// 安装
    /// </summary>
    public string AnZhuang = string.Empty;

    [HideInInspector]
    public Button But;

    /// <summary>
    /// Converts frames to seconds at a fixed 30 fps, so StartFrame 60 gives 2 seconds.
    /// </summary>
    public float StartTime {
        get { return StartFrame / 30.0f; }
    }

    public float EndTime {
        get { return EndFrame / 30.0f; }
    }

    /// <summary>
    /// 关联模型
    /// </summary>
    public List<GameObject> Model = new List<GameObject>();

    /// <summary>
    /// 描述拆
    /// </summary>
    [TextArea(3, 5)]
    public string Describe1 = string.Empty;

    /// <summary>
    /// 描述装
    /// </summary>
    [TextArea(3, 5)]
    public string Describe2 = string.Empty;
    public int StartFrame;
    public int EndFrame;
    #endregion

    /// <summary>
    /// Registers the click on every linked model with the shared Flowsheet.Instence, so Instence
    /// must be set before this runs.
    /// </summary>
    public void AddEvent() {
        foreach (GameObject model in Model) {
            EventTriggerListener.Get(model).onClick += Flowsheet.Instence.OnClick;
        }
    }
}

[RequireComponent(typeof(Animation))]
public class Flowsheet : MonoBehaviour {

    /// <summary>
    /// 动画控制器
    /// </summary>
    private Animation m_Ani;

    /// <summary>
    /// 当前状态
    /// </summary>
    public WorkingState State = WorkingState.Install;

    /// <summary>
    /// 工序表
    /// </summary>
    public List<Flow> Sheet = new List<Flow>();
    private AudioSource m_AudioPlayer;
    private int nowFlow;

    /// <summary>
    /// Set in Awake, before LoadData and AddEvent run, because Flow.AddEvent routes model clicks
    /// through it.
    /// </summary>
    public static Flowsheet Instence;

    /// <summary>
    /// Fetches the Animation component on first use and caches it. RequireComponent keeps one on
    /// the object.
    /// </summary>
    public Animation Ani {
        get {
            if (m_Ani == null) {
                m_Ani = GetComponent<Animation>();
            }
            return m_Ani;
        }

        set {
            m_Ani = value;
        }
    }
    /// <summary>
    /// Creates an AudioSource on first access if the object has none.
    /// </summary>
    public AudioSource AudioPlayer {
        get {
            if (m_AudioPlayer == null) {
                m_AudioPlayer = GetComponent<AudioSource>();
                if (m_AudioPlayer == null) {
                    m_AudioPlayer = gameObject.AddComponent<AudioSource>();
                }
            }
            return m_AudioPlayer;
        }
    }

    private Text Prompt;

    /// <summary>
    /// LoadData has to fill Sheet before the buttons are built from it. AutoPlayTask is created
    /// here without being started (false), so Init can call Stop on it.
    /// </summary>
    void Awake() {
        Instence = this;
        LoadData();
        Canvas c = FindObjectOfType<Canvas>();
        Transform Content = c.transform.Find("Right_Panel_cz/RithtList/Viewport/Content");
        Prompt = c.transform.Find("Bottom_Panel_cz/Tips").GetComponent<Text>();
        // Each button calls Manplay with its own Flow. Install mode moves each new button to the
        // top, so the list shows the steps in reverse order.
        AutoPlayTask = new Task(AutoplayStart(),false);
        GameObject btn = Resources.Load<GameObject>("UI/FlowButton");
        foreach (var item in Sheet) {
            GameObject but = Instantiate(btn, Content);
            Button bt = but.GetComponent<Button>();
            bt.onClick.AddListener(()=>Manplay(item));
            Text t = but.GetComponentInChildren<Text>();
            if (State == WorkingState.Install) {
                t.text = item.AnZhuang;
                but.transform.SetAsFirstSibling();
            } else {
                t.text = item.ChaiXie;
                but.transform.SetAsLastSibling();
            }
            Vector2 imgsize = bt.image.rectTransform.sizeDelta;
            // Grows the button height by one multiple for every 8 characters of label. A
            // 20-character label gives 20/8+1 = 3, which triples the height.
            imgsize.y *= t.text.Length / 8+1;
            bt.image.rectTransform.sizeDelta = imgsize;
            item.But = bt;
            item.AddEvent();
        }
    }

    void Start() {
        Init();
    }

    /// <summary>
    /// Install is the reverse of TearDown: it plays the disassembly clips backward.
    /// </summary>
    public enum WorkingState {
        Install = 1,
        TearDown = -1
    }

    /// <summary>
    /// 转换工作状态
    /// </summary>
    /// <param name="s"></param>
    public void SwitchState(WorkingState s) {
        State = s;
        for (int i = 0; i < Sheet.Count; i++) {
            if (State == WorkingState.Install) {
                Sheet[i].But.transform.SetAsFirstSibling();
                Sheet[i].But.GetComponentInChildren<Text>().text = Sheet[i].AnZhuang;
            } else {
                Sheet[i].But.transform.SetAsLastSibling();
                Sheet[i].But.GetComponentInChildren<Text>().text = Sheet[i].ChaiXie;
            }
        }
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init() {
        foreach (var item in Sheet) {
            item.But.enabled = true;
        }
        if (State == WorkingState.TearDown) {
            nowFlow = 0;
            Ani["自动"].time = 0;
        } else {
            nowFlow = Sheet.Count - 1;
            Ani["自动"].time = Ani["自动"].length;
        }
        AutoPlayTask.Stop();
        AudioPlayer.Stop();
        Prompt.text = string.Empty;
        // Playing, sampling and stopping right away poses the model at the chosen time on the
        // whole "自动" clip. That is the fully assembled pose at time 0 or the disassembled pose at
        // the clip's end.
        Ani.Play("自动");
        Ani.Sample();
        Ani.Stop();
        // Sets the time again after Stop, so the state starts from the same point later.
        if (State == WorkingState.TearDown) {
            Ani["自动"].time = 0;
        } else {
            Ani["自动"].time = Ani["自动"].length;
        }
    }

    /// <summary>
    /// 按顺序播放
    /// </summary>
    public void OrderPlay() {
        // Ignores the request while a clip is still playing or once nowFlow has run past either
        // end of the sheet.
        if (Ani.isPlaying || nowFlow < 0 || nowFlow >= Sheet.Count) return;
        Sheet[nowFlow].But.enabled = false;
        // Install walks down from the last index and TearDown walks up from 0. Each step disables
        // its own button and enables the neighbour it has just moved away from.
        if (State == WorkingState.Install) {
            if(nowFlow + 1 < Sheet.Count) Sheet[nowFlow + 1].But.enabled = true;
            Playback(Sheet[nowFlow]);
            --nowFlow;
        } else {
            if (nowFlow - 1 >= 0) { Sheet[nowFlow - 1].But.enabled = true; }
           
            Play(Sheet[nowFlow]);
            ++nowFlow;
        }
    }


    Task AutoPlayTask;

    /// <summary>
    /// 自动播放
    /// </summary>
    public void Autoplay() {
        Init();
        AutoPlayTask = new Task(AutoplayStart(), true);
    }

    /// <summary>
    /// Every step waits for the length of its ChaiXie clip in both directions, because Playback
    /// also plays that clip.
    /// </summary>
    IEnumerator AutoplayStart() {
        if (State == WorkingState.TearDown) {
            for (int i = 0; i < Sheet.Count; i++) {
                Play(Sheet[i]);
                yield return new WaitForSeconds(Ani[Sheet[i].ChaiXie].length);
            }
        } else {
            for (int i = Sheet.Count - 1; i >= 0; i--) {
                Playback(Sheet[i]);
                yield return new WaitForSeconds(Ani[Sheet[i].ChaiXie].length);
            }
        }
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="clip"></param>
    public void Play(Flow clip) {
        Prompt.text = clip.Describe1;
        AudioPlayer.PlayOneShot(clip.CXClip);
        // The prompt and audio are still set when the step has no clip of that name. Only the
        // animation is skipped.
        if (Ani.GetClip(clip.ChaiXie) == null) return;
        Ani[clip.ChaiXie].speed = 1;
        Ani[clip.ChaiXie].time = 0;
        Ani.Play(clip.ChaiXie);
    }
    public void Play(string ClipName) {
        print("c:" + Ani[ClipName].clip.length);
    }

    /// <summary>
    /// 回放
    /// </summary>
    /// <param name="clip"></param>
    public void Playback(Flow clip) {
        Prompt.text = clip.Describe2;
        AudioPlayer.PlayOneShot(clip.AZClip);
        if (Ani.GetClip(clip.ChaiXie) == null) return;
        // Speed -1, starting from the clip's end, runs the disassembly clip backward to show
        // assembly.
        Ani[clip.ChaiXie].speed = -1;
        Ani[clip.ChaiXie].time = Ani[clip.ChaiXie].length;
        Ani.Play(clip.ChaiXie);
    }

    /// <summary>
    /// 按钮反馈
    /// </summary>
    /// <param name="flow"></param>
    public void Manplay(Flow flow) {
        // A button advances the flow only when its step is the current one. Any other button just
        // shows the rule prompt.
        int index = Sheet.LastIndexOf(flow);
        if(nowFlow == index) 
          OrderPlay();
        else 
          Prompt.text = "请遵守操作规范化流程！";
    }

    /// <summary>
    /// A model click counts only if the object belongs to the current step. It plays that step's
    /// voice clip for the current direction and then advances.
    /// </summary>
    public void OnClick(GameObject obj) {
        for (int i = 0; i < Sheet[nowFlow].Model.Count; i++) {
            if (obj == Sheet[nowFlow].Model[i]) {
                if (State == WorkingState.Install) {
                    AudioPlayer.PlayOneShot(Sheet[nowFlow].AZClip);
                } else {
                    AudioPlayer.PlayOneShot(Sheet[nowFlow].CXClip);
                }
                OrderPlay();
                return;
            }
        }
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void LoadData() {
        // The first row of each table is a header and is skipped. The Index row whose first column
        // matches the active scene name gives, in column 1, the name of that scene's step CSV.
        List<List<string>> csv = CSV.Parse("Index");
        bool first = true;
        foreach (var table in csv) {
            if (first) {
                first = false;
                continue;
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == table[0]) {
                Sheet.Clear();
                List<List<string>> _sheet = CSV.Parse(table[1] + ".csv");
                bool _principle = false;
                for (int i = 1; i < _sheet.Count; i++) {
                    // After the marker row, a row is read only if it is the final row or contains
                    // 打开 or 关闭. Those rows still get a sub-clip but are never added to Sheet.
                    if (_sheet[i][0] == "此行以下为原理步骤"){
                        _principle = true;
                        continue;
                    }else if (_principle)
                    {
                        if (i != _sheet.Count - 1 && !_sheet[i][0].Contains("打开") && !_sheet[i][0].Contains("关闭")) {
                            continue;
                        }
                    }
                    Flow flow = new Flow();
                    flow.ChaiXie = _sheet[i][0];
                    flow.Describe1 = _sheet[i][1];
                    flow.AnZhuang = _sheet[i][2];
                    flow.Describe2 = _sheet[i][3];
                    flow.StartFrame = int.Parse(_sheet[i][4]);
                    flow.EndFrame = int.Parse(_sheet[i][5]);
                    // Cuts a named sub-clip from the base clip between StartFrame and EndFrame.
                    // Column 6 lists child object names separated by an ASCII or full-width comma,
                    // and names not found under this object are dropped.
                    Ani.AddClip(Ani.clip, flow.ChaiXie, flow.StartFrame, flow.EndFrame,false);
                    print(Ani[flow.ChaiXie].clip.length);
                    string[] models = _sheet[i][6].Split(",，".ToCharArray());
                    for (int j = 0; j < models.Length; j++) {
                        if (models[j] == null) continue;
                        Transform trans = this.gameObject.transform.Find(models[j]);
                        if (trans != null) {
                            flow.Model.Add(trans.gameObject);
                        }
                    }
                    if (_principle) {
                        print("原理+1");
                    }else
                    Sheet.Add(flow);
                }
                // "自动" spans from the first step's start frame to the last step's end frame, so
                // the sheet must hold at least one step here.
                Ani.AddClip(Ani.clip, "自动", Sheet[0].StartFrame, Sheet[Sheet.Count - 1].EndFrame, false);
                Debug.Log("数据加载完毕！");
                break;
            }
        }
    }
    public void TTS(string value) {
        
    }
}
