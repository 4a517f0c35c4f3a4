using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the part scene: reads the part's data, readies the model and shows the UI.
/// </summary>
public class GameStart : MonoBehaviour {

	public PartParam partParam;
	public GameUI gameUI;

	void Start () {
		GlobalControl.ProjectName = SceneManager.GetActiveScene ().name;
		GlobalControl.ProjectID = DataManager.Instance.GetProjectID ();
		GlobalControl.ProjectName = GlobalControl.ProjectID;
		DataManager.Instance.InitXmlPart ();
		GlobalControl.aniNumber = 0;
		GlobalControl.XRayMat = Resources.Load ("XRayMat") as Material;
		partParam.InitModel ();
		gameUI.InitUI ();
	}
}
