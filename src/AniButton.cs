/*
 * Handles a click on a part button: it closes the principle view, then plays the part animation
 * only when the button's name suffix equals the current step number, and warns the user otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AniButton : MonoBehaviour, IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData) {
        DDOLSingleton<PrincipleManager>.Instance.ClosePrinciple();
        BtnPartAni(gameObject);
    }

	/// <summary>
	/// 部件动画
	/// </summary>
	/// <param name="go"> 物体 </param>
	void BtnPartAni(GameObject go){
		// Takes the text after the first underscore, so a button named Part_3 yields "3".
		string _nameLastStr = go.name.Split('_')[1];

		if(_nameLastStr != GlobalControl.aniNumber.ToString()){
			Singleton<AppDelegate>.Instance.OnChangeLogEvent("请按照规范的顺序操作！");
			return;
		}

		Singleton<AppDelegate>.Instance.OnChangeAniBtnImg(GetComponent<Image>());
		if (GlobalControl.m_operationType == OperationType.disassembly) {
			DDOLSingleton<PartAniManager>.Instance.PlayAni(GlobalControl.aniObj.GetComponent<Animation>(), _nameLastStr);
		} else {//组装
			// Assembly counts the steps in reverse. With operationNum 5 and suffix 1, the clip ID
			// is 5 - 1 - 1 = 3.
			string anZhuangID = (GlobalControl.operationNum - 1 - int.Parse(_nameLastStr)).ToString();
            print("安装 按钮 anZhuangID= " + anZhuangID);
            DDOLSingleton<PartAniManager>.Instance.PlayAni(GlobalControl.aniObj.GetComponent<Animation>(), anZhuangID);
        }
    }
}
