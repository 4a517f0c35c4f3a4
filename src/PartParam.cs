using UnityEngine;

public class PartParam : MonoBehaviour {


	public void InitModel(){

	}

}
