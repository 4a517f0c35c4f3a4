using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the coroutine of each TaskState on one shared object, so that a task can be paused,
/// resumed and stopped, and tells when it has finished.
/// </summary>
public class TaskManager : MonoBehaviour {

	static TaskManager singleton;

	public static TaskState CreateTask (IEnumerator coroutine) {
		if (singleton == null) {
			singleton = new GameObject ("TaskManager").AddComponent<TaskManager> ();
		}
		return new TaskState (coroutine);
	}

	public class TaskState {

		public delegate void FinishedHandler (bool manual);
		/// <summary>
		/// Raised once when the task ends; manual is true when Stop ended it.
		/// </summary>
		public event FinishedHandler Finished;

		IEnumerator coroutine;
		bool running;
		bool paused;
		bool stopped;

		public TaskState (IEnumerator c) {
			coroutine = c;
		}

		public bool Running {
			get { return running; }
		}

		public bool Paused {
			get { return paused; }
		}

		public void Pause () {
			paused = true;
		}

		public void Unpause () {
			paused = false;
		}

		public void Start () {
			running = true;
			singleton.StartCoroutine (Run ());
		}

		public void Stop () {
			stopped = true;
			running = false;
		}

		IEnumerator Run () {
			while (running) {
				if (paused) {
					yield return null;
				} else if (coroutine.MoveNext ()) {
					yield return coroutine.Current;
				} else {
					running = false;
				}
			}
			if (Finished != null) {
				Finished (stopped);
			}
		}
	}
}
