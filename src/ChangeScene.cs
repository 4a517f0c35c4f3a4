/*
 * Keeps this object alive across scene loads and loads MenuScene as soon as it starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeScene : MonoBehaviour {
    // Use this for initialization
    private void Awake() {
        DontDestroyOnLoad(this.gameObject);
    }
    void Start () {
        BackMenu();
    }
	void Update () {
		
	}
   public void BackMenu() {
        SceneManager.LoadScene("MenuScene");
    }
}
