using UnityEngine;

/// <summary>
/// Highlights the parts of one name with the X-ray material and gives parts back their own.
/// </summary>
public class MatManager : DDOLSingleton<MatManager> {

	public void HighLightObjs (string partName) {
		foreach (GameObject part in GlobalControl.partList) {
			if (part.GetComponent<PartPoint> ().m_partName == partName) {
				MeshRenderer mr = part.GetComponent<MeshRenderer> ();
				Material[] mats = new Material[mr.materials.Length];
				for (int i = 0; i < mats.Length; i++) {
					mats [i] = GlobalControl.XRayMat;
				}
				mr.materials = mats;
			}
		}
	}

	public void ResetMat () {
		foreach (GameObject part in GlobalControl.partList) {
			part.GetComponent<MeshRenderer> ().materials = part.GetComponent<PartPoint> ().m_originalMats;
		}
	}
}
