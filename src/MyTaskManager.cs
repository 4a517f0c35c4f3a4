/*
 * Runs enumerators as coroutines on one MyTaskManager component created on first use. MyTaskState
 * steps the wrapped enumerator inside its own coroutine, so its pause and stop flags can hold or
 * end the work between steps.
 */
using UnityEngine;
using System.Collections;


public class MyTaskManager : MonoBehaviour {

	//单件   用于本类调用协同程序   在本类中new MyTaskState"StartCoroutine"
	static MyTaskManager myTaskManager;

	//创建任务  
	public static MyTaskState CreateMyTaskState(IEnumerator mytask)
	{
		//若为null新建
		if(!myTaskManager)
		{
			// `!myTaskManager` is also true after the component has been destroyed, so a fresh
			// host object is created in that case.
			GameObject o=new GameObject("MyTaskState");
			myTaskManager=o.AddComponent<MyTaskManager>();
		}
		return new MyTaskState(mytask);
	}

	//任务信息
	public class MyTaskState
	{
		//信息
		bool runing;
		bool pause;
		bool stop;

		//原始任务
		IEnumerator subject;

		//构造函数--传入原始任务
		public MyTaskState(IEnumerator subject)
		{
			this.subject=subject;
		}

		//是否在运行
		public bool Runing
		{
			get
			{
				return runing;
			}

			set
			{
				runing = value;
			}
		}

		//是否暂停
		public bool Pause
		{
			get
			{
				return pause;
			}

			set
			{
				pause = value;
			}
		}



		//结束
		public bool Stop
		{
			get
			{
				return stop;
			}

			set
			{
				stop =value;
			}
		}

		//启动
		public void Start()
		{
			//类开启,使得单件的mono跳到该协同程序运行(必须的)
			MyTaskManager.myTaskManager.StartCoroutine(StartSubject());
		}

		public IEnumerator StartSubject()
		{
			runing = true;
			// While paused, the loop yields null each frame without advancing. Otherwise MoveNext
			// advances the enumerator and its yielded value is passed on to Unity. A stop takes
			// effect at the next loop check, and runing turns false whenever the loop ends.
			while (!stop) {
				if (pause) {
					yield return null;
				} else if (subject.MoveNext ()) {
					yield return subject.Current;
				} else {
					break;
				}
			}
			runing = false;
		}
	}
}
