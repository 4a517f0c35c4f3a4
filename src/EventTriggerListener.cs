using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands a click on its object to onClick, with the clicked object.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler {

	public delegate void VoidDelegate (GameObject go);
	public VoidDelegate onClick;

	//取得物体上的监听,没有则添加
	public static EventTriggerListener Get (GameObject go) {
		EventTriggerListener listener = go.GetComponent<EventTriggerListener> ();
		if (listener == null) {
			listener = go.AddComponent<EventTriggerListener> ();
		}
		return listener;
	}

	public void OnPointerClick (PointerEventData eventData) {
		if (onClick != null) {
			onClick (gameObject);
		}
	}
}
