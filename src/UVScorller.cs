/*
 * Scrolls the main and bump texture offsets of its material while IsPlayScorller is set, and hides
 * the MeshRenderer otherwise. At Start, each instance adds itself to PrincipleManager's
 * scorllerList, creating the list if it is absent. Rollback sets the scroll direction from the
 * speed captured in Awake.
 */
using UnityEngine;

public class UVScorller : MonoBehaviour {
	private Renderer m_Renderer;
	public Vector2 m_Speed = new Vector2(-0.5f, 0.0f);

	[HideInInspector]
	private Vector2 m_V2=Vector2.zero;
	private Vector2 m_Offset=Vector2.zero;

	public ScorllType m_Scorlltype ;

	public bool IsPlayScorller=false;
	void Awake(){
		m_Renderer = GetComponent<Renderer>();
		// m_V2 keeps the inspector speed, so Rollback can restore or negate it without drift.
		m_V2 = m_Speed;
	}

	void Start(){
		if (DDOLSingleton<PrincipleManager>.Instance.scorllerList == null)
			DDOLSingleton<PrincipleManager>.Instance.scorllerList = new System.Collections.Generic.List<UVScorller> ();
		DDOLSingleton<PrincipleManager>.Instance.scorllerList.Add (GetComponent<UVScorller>());
	}
	
	void Update() {
		if (IsPlayScorller) {
			GetComponent<MeshRenderer> ().enabled = true;
			// The offset moves on from where it is, so reversing turns it back smoothly.
			Vector2 v2 = m_Offset += Time.deltaTime* m_Speed;
			// Renderer.material gives this renderer its own material instance, so the offset does
			// not move other objects sharing the asset.
			m_Renderer.material.SetTextureOffset("_MainTex", v2);
			m_Renderer.material.SetTextureOffset("_BumpMap", v2);
		} else {
			GetComponent<MeshRenderer> ().enabled = false;
		}
	}

	public void Rollback(bool ro){
		gameObject.SetActive (true);
		if(ro){
			m_Speed = m_V2;
		}else{
			// With the default speed (-0.5, 0), false gives (0.5, 0), and repeated calls stay at
			// plus or minus m_V2.
			m_Speed = m_V2*-1;
		}

	}
}
