using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The principle view: its texts, the model's clips that show how the part works, and the
/// scrollers that show the flow. A log is a text for the log, an objName a clip of the model.
/// </summary>
public class PrincipleManager : DDOLSingleton<PrincipleManager> {

	public string log_pp_0, objName_0;
	public string log_pp_open, objName_open;
	public string log_pp_close, objName_close;

	public List<UVScorller> scorllerList;

	GameObject openButton, closeButton;

	//原理图开关
	public void TriggerPPBtn (GameObject openBtn, GameObject closeBtn) {
		openButton = openBtn;
		closeButton = closeBtn;
		if (openButton.activeSelf) {
			ClosePrinciple ();
			return;
		}
		openButton.SetActive (true);
		closeButton.SetActive (true);
		ShowPrinciple (log_pp_0, objName_0);
	}

	public void TriggerPPopen () {
		ShowPrinciple (log_pp_open, objName_open);
		SetScorllers (true);
	}

	public void TriggerPPclose () {
		ShowPrinciple (log_pp_close, objName_close);
		SetScorllers (false);
	}

	public void ClosePrinciple () {
		if (openButton != null) openButton.SetActive (false);
		if (closeButton != null) closeButton.SetActive (false);
		SetScorllers (false);
	}

	void ShowPrinciple (string log, string clipName) {
		Singleton<AppDelegate>.Instance.OnChangeLogEvent (log);
		GlobalControl.aniObj.GetComponent<Animation> ().Play (clipName);
	}

	void SetScorllers (bool flow) {
		if (scorllerList == null) return;
		foreach (UVScorller scorller in scorllerList) {
			// Scrollers of a scene that was left are destroyed.
			if (scorller == null) continue;
			if (flow) scorller.Rollback (true);
			scorller.IsPlayScorller = flow;
		}
	}
}
