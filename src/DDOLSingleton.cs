using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance: the one already in the scene, else one made on a new object.
/// It is kept across scene loads.
/// </summary>
public class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T> {

	protected static T _Instance = null;

	public static T Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<T> ();
				if (_Instance == null) {
					_Instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
				DontDestroyOnLoad (_Instance.gameObject);
			}
			return _Instance;
		}
	}
}
