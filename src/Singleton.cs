/// <summary>
/// A plain class with one instance, made on first use.
/// </summary>
public class Singleton<T> where T : new() {

	private static T _Instance;

	public static T Instance {
		get {
			if (_Instance == null) {
				_Instance = new T ();
			}
			return _Instance;
		}
	}
}
