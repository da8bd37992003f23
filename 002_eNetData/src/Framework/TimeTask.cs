/// <summary>
/// A countdown kept by GameTimer. When the remaining time runs out the task stops and fires once;
/// the periodic kinds then start their next period themselves.
/// </summary>
public abstract class TimeTask
{
	private bool _run = false;

	public string Name { get; set; }
	public float Remained { get; set; }
	public float Interval { get; set; }
	public bool IsRun { get { return _run; } }

	protected TimeTask(float remained, float interval)
	{
		Remained = remained;
		Interval = interval;
	}

	public void Resume()
	{
		_run = true;
	}

	public void Stop()
	{
		_run = false;
	}

	public void Restart()
	{
		Remained = Interval;
		_run = true;
	}

	public void Tick(float elapsed)
	{
		if (!_run)
		{
			return;
		}

		Remained -= elapsed;
		if (Remained <= 0f)
		{
			Remained = 0f;
			_run = false;
			OnTimeOut();
		}
	}

	protected abstract void OnTimeOut();
}
