/*
 * Wraps a TaskManager.TaskState, forwards the start, stop and pause controls to it, and re-raises
 * its Finished event with the manual flag.
 */
using UnityEngine;
using System.Collections;

public class Task
{
	TaskManager.TaskState task;

	public Task(System.Collections.IEnumerator c, bool autoStart = true)
	{
		task = TaskManager.CreateTask(c);

		task.Finished += TaskFinished;

		// Passing autoStart as false lets callers subscribe to Finished before the work begins.
		if (autoStart)
			Start();
	}

	public bool Running
	{
		get
		{
			return task.Running;
		}
	}

	public bool Paused
	{
		get
		{
			return task.Paused;
		}
	}

	public delegate void FinishedHandler(bool manual);
	public event FinishedHandler Finished;

	public void Start()
	{
		task.Start();
	}

	public void Stop()
	{
		task.Stop();
	}

	public void Pause()
	{
		task.Pause();
	}

	public void Unpause()
	{
		task.Unpause();
	}

	void TaskFinished(bool manual)
	{
		// Copying the event to a local before the null check keeps a subscriber removed in between
		// from causing a null call.
		FinishedHandler handler = Finished;
		if (handler != null)
			handler(manual);
	}
}
