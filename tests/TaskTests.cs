/*
 * Tests for two coroutine wrappers, Task and MyTask, each driving a counting enumerator and
 * checking the count frame by frame.
 */
using System.Collections;
using Xunit;

public class TaskTests : PlayerTest {
    int steps;

    /// <summary>
    /// Each resume adds one to steps before yielding, so steps stops at n.
    /// </summary>
    IEnumerator Count(int n) {
        for (int i = 0; i < n; i++) {
            steps++;
            yield return null;
        }
    }

    [Fact]
    public void TaskRunsToItsEndAndSaysSo() {
        Task task = new Task(Count(3));
        bool? manual = null;
        task.Finished += m => manual = m;
        Frames(5);
        Assert.Equal(3, steps);
        // False here means the task ended by itself rather than through Stop.
        Assert.False(manual);
        Assert.False(task.Running);
    }

    [Fact]
    public void StoppedTaskSaysItWasStopped() {
        Task task = new Task(Count(100));
        bool? manual = null;
        task.Finished += m => manual = m;
        Frames(2);
        task.Stop();
        Frames(2);
        Assert.True(manual);
        // Counts assume one step at start and one per frame: two frames give three, and Stop keeps
        // it there.
        Assert.Equal(3, steps);
    }

    [Fact]
    public void PausedTaskHoldsUntilUnpaused() {
        Task task = new Task(Count(100));
        task.Pause();
        Frames(5);
        // Only the starting step runs while paused; two frames after Unpause bring it to three.
        Assert.Equal(1, steps);
        Assert.True(task.Paused);
        task.Unpause();
        Frames(2);
        Assert.Equal(3, steps);
    }

    [Fact]
    public void MyTaskRunsPausesAndStops() {
        MyTask task = new MyTask(Count(100));
        task.Start();
        Frames(2);
        Assert.True(task.Runing);
        Assert.Equal(3, steps);
        task.Pause();
        Frames(3);
        Assert.Equal(3, steps);
        task.UnPause();
        Frames();
        // After three paused frames left the count at three, one frame brings it to four.
        Assert.Equal(4, steps);
        task.Stop();
        Frames(2);
        Assert.False(task.Runing);
        Assert.Equal(4, steps);
    }
}
