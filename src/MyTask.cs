/*
 * Wraps an enumerator in a MyTaskManager.MyTaskState and forwards pause, resume and stop flags to
 * it; nothing runs until Start is called.
 */
using UnityEngine;
using System.Collections;

public class MyTask  {

	MyTaskManager.MyTaskState taskstate;//一个任务的状态

	public MyTask(System.Collections.IEnumerator subject)
	{
		//通过该类獲取任务
		taskstate = MyTaskManager.CreateMyTaskState(subject);
	}

	//是否在运行
	public bool Runing
	{
		get
		{
			return taskstate.Runing;
		}
	}

	//暂停任务
	public void Pause()
	{
		taskstate.Pause = true;
	}

	//继续任务
	public void UnPause()
	{
		taskstate.Pause = false;
	}

	//结束任务
	public void Stop()
	{
		taskstate.Stop = true;
	}

	//启动任务
	public void Start()
	{
		taskstate.Start();
	}
}
