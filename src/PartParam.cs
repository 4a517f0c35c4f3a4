/*
 * Registers its own GameObject as GlobalControl's animated model, starts a fresh part list, and
 * adds PartPoint to every child that has a MeshRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartParam : MonoBehaviour {


	public void InitModel(){
		GlobalControl.aniObj = gameObject;
		GlobalControl.partList = new List<GameObject> ();
		foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer> ()) {
			mr.gameObject.AddComponent<PartPoint> ();
		}
	}

}
