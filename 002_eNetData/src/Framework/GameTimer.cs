using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named countdown tasks. A task is added paused; Resume runs it from its remaining time, Restart
/// from its full interval. GameServer ticks the timer every frame with real elapsed time, so the
/// tasks follow the server clock whatever the game speed.
/// </summary>
public class GameTimer
{
	private static GameTimer _instance = null;

	private Dictionary<string, TimeTask> _tasks = new Dictionary<string, TimeTask>();
	private float _lastTime = -1f;

	public static GameTimer Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameTimer();
			}
			return _instance;
		}
	}

	/// <summary>
	/// A task under a name already in use replaces the old one.
	/// </summary>
	public void AddTask(string name, TimeTask task)
	{
		if (task == null)
		{
			return;
		}
		task.Name = name;
		_tasks[name] = task;
	}

	public TimeTask FindTask(string name)
	{
		TimeTask task = null;
		_tasks.TryGetValue(name, out task);
		return task;
	}

	public void RemoveTask(string name)
	{
		_tasks.Remove(name);
	}

	public void RemoveAll()
	{
		_tasks.Clear();
	}

	public void Resume(string name)
	{
		TimeTask task = FindTask(name);
		if (task != null)
		{
			task.Resume();
		}
	}

	public void Restart(string name)
	{
		TimeTask task = FindTask(name);
		if (task != null)
		{
			task.Restart();
		}
	}

	public void Stop(string name)
	{
		TimeTask task = FindTask(name);
		if (task != null)
		{
			task.Stop();
		}
	}

	public void SetRemainedTime(string name, float remained)
	{
		TimeTask task = FindTask(name);
		if (task != null)
		{
			task.Remained = remained;
		}
	}

	public void Update()
	{
		float now = Time.realtimeSinceStartup;
		float elapsed = (_lastTime < 0f) ? 0f : now - _lastTime;
		_lastTime = now;

		Tick(elapsed);
	}

	/// <summary>
	/// Runs the tasks forward by elapsed seconds. A task may add or remove tasks when it fires.
	/// </summary>
	public void Tick(float elapsed)
	{
		List<TimeTask> tasks = new List<TimeTask>(_tasks.Values);
		for (int i = 0; i < tasks.Count; ++i)
		{
			tasks[i].Tick(elapsed);
		}
	}
}
