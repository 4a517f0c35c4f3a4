using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the steps of the part on its model: forward in disassembly, backward from the end in
/// installation.
/// </summary>
public class PartAniManager : DDOLSingleton<PartAniManager> {

	/// <summary>
	/// Plays clip name, shows the log of step number name and moves aniNumber on to the next step.
	/// </summary>
	public void PlayAni (Animation ani, string name) {
		int step = int.Parse (name);
		AnimationState state = ani [name];
		if (GlobalControl.m_operationType == OperationType.disassembly) {
			state.speed = 1;
			state.time = 0;
			Singleton<AppDelegate>.Instance.OnChangeLogEvent (GlobalControl.itemMgrList_C [step].m_document_C);
		} else {
			state.speed = -1;
			state.time = state.length;
			Singleton<AppDelegate>.Instance.OnChangeLogEvent (GlobalControl.itemMgrList_A [step].m_document_A);
		}
		ani.Play (name);
		GlobalControl.aniNumber++;
	}

	/// <summary>
	/// Plays the steps left, each when the one before has ended, numbered as AniButton numbers them.
	/// </summary>
	public IEnumerator PlayQueueAni (Animation ani) {
		while (true) {
			while (ani.isPlaying) {
				yield return null;
			}
			int step = GlobalControl.aniNumber;
			if (GlobalControl.m_operationType == OperationType.disassembly) {
				if (step >= GlobalControl.itemMgrList_C.Count) yield break;
				PlayAni (ani, step.ToString ());
			} else {
				if (step >= GlobalControl.itemMgrList_A.Count) yield break;
				PlayAni (ani, (GlobalControl.operationNum - 1 - step).ToString ());
			}
		}
	}
}
