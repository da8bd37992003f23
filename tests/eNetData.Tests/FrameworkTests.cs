/*
 * Checks that a task added to GameTimer stays paused until resumed, fires once when its time runs
 * out and then stops, and runs again from its interval after Restart.
 */
using Xunit;

namespace eNetData.Tests
{
	public class FrameworkTests
	{
		private class CountingTask : TimeTask
		{
			public int Fired;

			public CountingTask(float remained, float interval) : base(remained, interval) {}

			protected override void OnTimeOut()
			{
				Fired++;
			}
		}

		[Fact]
		public void TimerTaskWaitsForResumeFiresOnceAtZeroAndRestartsFromItsInterval()
		{
			GameTimer timer = new GameTimer();
			CountingTask task = new CountingTask(5f, 30f);
			timer.AddTask("Stamina", task);

			timer.Tick(10f);
			Assert.Equal(0, task.Fired);
			Assert.Equal(5f, task.Remained);

			timer.Resume("Stamina");
			timer.Tick(4f);
			Assert.Equal(0, task.Fired);
			// 5 - 4 leaves 1, so this 2-second tick crosses zero: one firing, and the task stops
			// running.
			timer.Tick(2f);
			Assert.Equal(1, task.Fired);
			Assert.False(task.IsRun);

			timer.Tick(100f);
			Assert.Equal(1, task.Fired);

			timer.Restart("Stamina");
			Assert.Equal(30f, task.Remained);
			timer.Tick(30f);
			Assert.Equal(2, task.Fired);
		}
	}
}
