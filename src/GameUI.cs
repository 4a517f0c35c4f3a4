/*
 * Drives the on-screen menu of a model viewer that plays assembly and disassembly steps. Awake
 * sends clicks on all nine menu buttons through EventTriggerListener to BtnMethod. BtnMethod
 * either stores the chosen operation type in GlobalControl and reloads the active scene, plays the
 * queued part animation, or forwards the click to PrincipleManager. While enabled, the panel
 * listens on AppDelegate events for part-name tooltips, log text and list-button highlighting.
 * InitUI reads GlobalControl's project name, animation object and item lists, so those must be set
 * before it runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUI : MonoBehaviour {

	public Text t_partName;
	public Text t_document;
	public GameObject partNamePoint;
	public Text t_pointName;

	public Button Btn_installation, Btn_disassembly, Btn_auto, Btn_reset;
	public Button Btn_principle;
	public Button Btn_fault;

	public Button Btn_back;

	//原理图内容
	public Button btn_openPrinciple, btn_closePrinciple;

	public Transform parent_BtnParts;

	public Text t_operaType;
	public RectTransform RightWindowEdeg;//右侧菜单矩形框边界

	public Sprite img_normal, img_highlight;//按钮高亮切换

	void Awake() {
		// Every button shares one handler, and BtnMethod tells them apart by comparing the clicked
		// GameObject with each button.
		EventTriggerListener.Get(Btn_installation.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(Btn_disassembly.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(Btn_auto.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(Btn_reset.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(Btn_principle.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(btn_openPrinciple.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(btn_closePrinciple.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(Btn_fault.gameObject).onClick = this.BtnMethod;
		EventTriggerListener.Get(Btn_back.gameObject).onClick = this.BtnMethod;
	}

	void OnEnable(){
		// Adding handlers in OnEnable and removing them in OnDisable stops the static AppDelegate
		// events from calling into a disabled or destroyed panel.
		AppDelegate.showPointName += ShowPartName;
		AppDelegate.ChangeLogEvent += ChangeLog;
		AppDelegate.ChangeAniBtnImgEvent+=ChangeImage;
	}

	void OnDisable(){
		AppDelegate.showPointName-= ShowPartName;
		AppDelegate.ChangeLogEvent -= ChangeLog;
		AppDelegate.ChangeAniBtnImgEvent-=ChangeImage;
	}
		

	//初始化UI
	public void InitUI(){
		t_partName.text = GlobalControl.ProjectName;
		partNamePoint.SetActive (false);
		TriggerPrincipleOpenCloseBtn (false);
		this.InitAniNames ();
		// Without an Animation component there is nothing to play, so the panel holding the
		// operation-type label is hidden.
		if (GlobalControl.aniObj.GetComponent<Animation>() == null) {
			t_operaType.transform.parent.gameObject.SetActive(false);
		}
	}

	//1-6按钮,，菜单按钮 "内嵌在右侧菜单栏"
	void BtnMethod(GameObject go){
		if (go == Btn_installation.gameObject) {
			// The mode is written to GlobalControl before the reload so that the reloaded scene
			// reads it; the reset button reloads without changing it, which restarts the current
			// mode.
			GlobalControl.m_operationType = OperationType.installation;
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		else if(go == Btn_disassembly.gameObject){
			GlobalControl.m_operationType = OperationType.disassembly;
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		else if(go == Btn_auto.gameObject){
			// The coroutine runs on this component, so Unity stops it if this GameObject is
			// deactivated or destroyed.
			StartCoroutine (DDOLSingleton<PartAniManager>.Instance.PlayQueueAni (GlobalControl.aniObj.GetComponent<Animation> ()));

		}
		else if (go == Btn_reset.gameObject) {
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		//到原理图
		else if (go == Btn_principle.gameObject) {
			// The principle buttons are only toggled for a model that has an Animation component.
			if (GlobalControl.aniObj.GetComponent<Animation> () != null) {
				DDOLSingleton<PrincipleManager>.Instance.TriggerPPBtn (btn_openPrinciple.gameObject, btn_closePrinciple.gameObject);
			}
		} 
		else if (go == btn_openPrinciple.gameObject) {
			DDOLSingleton<PrincipleManager>.Instance.TriggerPPopen();
		} 
		else if (go == btn_closePrinciple.gameObject) {
			DDOLSingleton<PrincipleManager>.Instance.TriggerPPclose();
		} 
		else if (go == Btn_back.gameObject) {
			//应用退出
			AndroidBackApp();
		}
	}

	//初始化左侧按钮名称,从中加载必要数据
	public void InitAniNames(){
		//拆开
		if (GlobalControl.m_operationType == OperationType.disassembly) {
			t_operaType.text = "拆卸";
			foreach (ItemManager_C itemMgr in GlobalControl.itemMgrList_C) {
				// Each instance is named "part_" plus its list index, so the third entry becomes
				// "part_2".
				GameObject ob_item = (GameObject)Instantiate (Resources.Load("UI/item"));
				ob_item.transform.SetParent (parent_BtnParts);
				//加载动画索引
				ob_item.name = "part_" + GlobalControl.itemMgrList_C.IndexOf (itemMgr);
				ob_item.transform.GetChild (0).GetComponent<Text>().text = itemMgr.m_name_C;
				ob_item.AddComponent<AniButton> ();
			}
		} else {
			t_operaType.text = "安装";
			foreach (ItemManager_A itemMgr in GlobalControl.itemMgrList_A) {
				GameObject ob_item = (GameObject)Instantiate (Resources.Load ("UI/item"));
				ob_item.transform.SetParent (parent_BtnParts);
				int index = GlobalControl.itemMgrList_A.IndexOf (itemMgr);
				ob_item.name = "part_" + index;
				// The label is taken from the mirrored position in the list: with 5 entries,
				// part_0 shows entry 4's name and part_4 shows entry 0's. The labels therefore
				// appear in reverse order while the object names keep the forward index.
				ob_item.transform.GetChild (0).GetComponent<Text> ().text = GlobalControl.itemMgrList_A [GlobalControl.itemMgrList_A.Count - 1 - index].m_name_A;
				ob_item.AddComponent<AniButton> ();
			}
		}
	}

	//更改日志
	void ChangeLog(string s){
		t_document.text = s;
	}

	//退出
	void AndroidBackApp(){
		// Unused assets are freed and garbage is collected before the current Android activity is
		// finished through UnityPlayer.currentActivity.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("finish");
	}

	public void ShowPartName(string _name){
		// A null or empty name hides the tooltip; any other name shows it at the pointer's screen
		// position.
		if (string.IsNullOrEmpty (_name)) {
			partNamePoint.SetActive (false);
			return;
		}
		partNamePoint.SetActive (true);
		t_pointName.text = _name;
		partNamePoint.transform.position = Input.mousePosition;
	}

	//原理图打开关闭按钮
	public void TriggerPrincipleOpenCloseBtn(bool show){
		btn_openPrinciple.gameObject.SetActive (show);
		btn_closePrinciple.gameObject.SetActive (show);
	}

	//改变按钮图片
	void ChangeImage(Image btnImg){
		// Every child of the list is reset to the normal sprite first, so the given image is the
		// only one left highlighted.
		foreach (Transform tar in parent_BtnParts) {
			tar.GetComponent<Image> ().sprite = img_normal;
		}
		btnImg.sprite = img_highlight;
	}

}
