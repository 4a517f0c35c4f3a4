/*
 * Makes each model mesh clickable and works out which operation steps it belongs to. On Start, a
 * part picks its name, adds a MeshCollider, saves its materials and registers in
 * GlobalControl.partList. It then matches its name against each step's operation-object string for
 * the current mode and collects the step ids in m_operationNumber. A click sends the name to
 * AppDelegate and has MatManager highlight the parts with that name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PartPoint : MonoBehaviour,IPointerClickHandler {

	public string m_partName;//部件名称
	public List<int> m_operationNumber = new List<int>();//部件的操作列表,多:安装和拆卸
	public Material[] m_originalMats;

	void Start () {
		InitPartItem ();

	}
	//字符间是否含有中文
	public bool CheckStringChinese(string text){
		// Any character above 127 counts, so any non-ASCII character gives true; an empty string
		// gives false.
		bool isChinese=false;
		foreach(char c in text){
			if (c > 127) {
				isChinese = true;
				break;
			}
		}
		return isChinese;
	}

	//初始化--添加costom Collider,加入点击列表,归属项目动画
	void InitPartItem(){
		if (string.IsNullOrEmpty(m_partName)) {

			// A non-ASCII object name is used as the part name; an ASCII-only name falls back to
			// the parent's name.
			if (CheckStringChinese (gameObject.name)) {
				m_partName = base.name;
			} else {
				m_partName =base.transform.parent.name;
			}
		}
		//为零件添加碰撞器
		if (gameObject.GetComponent<MeshCollider> () == null) {
			gameObject.AddComponent<MeshCollider> ();
		}
		//初始化材质
		m_originalMats = GetComponent<MeshRenderer> ().materials;
		//初始化点击列表
		GlobalControl.partList.Add (gameObject);
		// The list always begins with -1, ahead of any matched step ids.
		m_operationNumber.Add (-1);

		if (GlobalControl.m_operationType == OperationType.disassembly) {
			foreach (ItemManager_C itemMgr in GlobalControl.itemMgrList_C) {
				// Entries are separated by a full-width comma, and each entry is either an exact
				// part name or "prefix~count".
				if (itemMgr.m_operationObj_C.Contains ("，")) {
					for (int i = 0; i < itemMgr.m_operationObj_C.Split ('，').Length; i++) {
						if (itemMgr.m_operationObj_C.Split ('，') [i] == m_partName) {
							m_operationNumber.Add(itemMgr.m_id);
							break;
						} else if (itemMgr.m_operationObj_C.Split ('，') [i].Contains ("~")) {
							string matStr = itemMgr.m_operationObj_C.Split ('，') [i].Split ('~') [0];
							int count = int.Parse (itemMgr.m_operationObj_C.Split ('，') [i].Split ('~') [1]);
							//01
							if (matStr.Contains ("0")) {
								// TrimEnd removes every trailing '0' and '1', so "Bolt01~4" gives
								// "Bolt" and matches Bolt01 to Bolt04 with two-digit numbers.
								matStr = matStr.TrimEnd ("01".ToCharArray ());
								for (int j = 1; j <= count; j++) {
									if (matStr + j.ToString ("D2") == m_partName) {
										m_operationNumber. Add (itemMgr.m_id);
										break;
									}
								}	
							} else {
								// Without a '0', "Nut1~3" trims to "Nut" and matches the unpadded
								// names Nut1, Nut2 and Nut3.
								matStr=matStr.TrimEnd("1".ToCharArray());
								for (int j = 1; j <= count; j++) {
									if (matStr + j == m_partName) {
										m_operationNumber.Add (itemMgr.m_id);
										break;
									}
								}	
							}
						}

					}
				} else if (itemMgr.m_operationObj_C == m_partName) {
					// A single-name match also leaves the outer foreach, so no later steps are
					// checked; comma-list matches keep scanning the remaining steps.
					m_operationNumber.Add (itemMgr.m_id);
					break;
				}

			}
		} else {
			// The installation branch repeats the same matching against the A list.
			foreach (ItemManager_A itemMgr in GlobalControl.itemMgrList_A) {
				if (itemMgr.m_operationObj_A.Contains ("，")) {
					for (int i = 0; i < itemMgr.m_operationObj_A.Split ('，').Length; i++) {
						if (itemMgr.m_operationObj_A.Split ('，') [i] == m_partName) {
							m_operationNumber.Add(itemMgr.m_id);
							break;
						} else if (itemMgr.m_operationObj_A.Split ('，') [i].Contains ("~")) {
							string matStr = itemMgr.m_operationObj_A.Split ('，') [i].Split ('~') [0];
							int count = int.Parse (itemMgr.m_operationObj_A.Split ('，') [i].Split ('~') [1]);
							//01
							if (matStr.Contains ("0")) {
								matStr = matStr.TrimEnd ("01".ToCharArray ());
								for (int j = 1; j <= count; j++) {
									if (matStr + j.ToString ("D2") == m_partName) {
										m_operationNumber. Add (itemMgr.m_id);
										break;
									}
								}	
							} else {
								matStr=matStr.TrimEnd("1".ToCharArray());
								for (int j = 1; j <= count; j++) {
									if (matStr + j == m_partName) {
										m_operationNumber.Add (itemMgr.m_id);
										break;
									}
								}	
							}
						}

					}
				} else if (itemMgr.m_operationObj_A == m_partName) {
					m_operationNumber.Add (itemMgr.m_id);
					break;
				}

			}
		}

	}

	//7-26 点击部件,显示名字
	public void OnPointerClick(PointerEventData eventData)
	{
		// The click arrives through the EventSystem's raycast against the MeshCollider added in
		// InitPartItem.
		print ("点击到：" + gameObject.name);
		Singleton<AppDelegate>.Instance.OnShowPartPointName (m_partName);

		// Materials are reset before every part with the clicked name is highlighted.
		DDOLSingleton<MatManager>.Instance.ResetMat ();
		DDOLSingleton<MatManager>.Instance.HighLightObjs (m_partName);

	}

}
