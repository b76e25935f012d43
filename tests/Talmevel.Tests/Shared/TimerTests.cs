/*
 * Checks that SafeTimer keeps firing when its callback throws and stops after Shutdown. It also
 * checks that CountdownTimer projects a run's end from the reported progress, settles on Stop, and
 * gives no end while progress is zero or flat.
 */
using System;
using System.Threading;
using Talmevel.Common.SafeTimer;
using Talmevel.Shared;
using Xunit;

namespace Talmevel.Tests.Shared
{
    public class TimerTests
    {
        [Fact]
        public void SafeTimer_FiresSwallowingExceptions_UntilShutDown()
        {
            int calls = 0;
            using (var fired = new SemaphoreSlim(0))
            {
                var timer = new SafeTimer(() =>
                {
                    Interlocked.Increment(ref calls);
                    fired.Release();
                    throw new InvalidOperationException("a failing callback does not stop the timer");
                }, TimeSpan.FromMilliseconds(20));
                // Three releases prove the timer fired again after its first callback threw.
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(fired.Wait(TimeSpan.FromSeconds(5)));
                }

                timer.Shutdown(5);
                // The call count taken right after Shutdown must not grow over the next 200 ms.
                int afterShutdown = Volatile.Read(ref calls);
                Thread.Sleep(200);
                Assert.Equal(afterShutdown, Volatile.Read(ref calls));
            }
        }

        [Fact]
        public void CountdownTimer_ProjectsFromProgress_AndSettlesOnStop()
        {
            var countdown = new CountdownTimer();
            Thread.Sleep(50);
            // One of four steps is done.
            countdown.EstimateTimeRemaining(1, 4);
            // 25% done: the whole run is projected at four times the time so far (to the millisecond).
            Assert.InRange(countdown.ProjectedDuration.TotalMilliseconds - 4 * countdown.ActualElapsedTime.TotalMilliseconds, -1, 1);
            Assert.Equal(countdown.StartTime + countdown.ProjectedDuration, countdown.ProjectedEndTime);
            Assert.True(countdown.ProjectedRemainingTime > TimeSpan.Zero);

            // After Stop nothing remains, and a done count above the total is rejected.
            countdown.Stop();
            Assert.Equal(TimeSpan.Zero, countdown.ProjectedRemainingTime);
            Assert.Throws<ArgumentOutOfRangeException>(() => countdown.EstimateTimeRemaining(5, 4));
        }

        [Fact]
        public void CountdownTimer_CannotEstimate_WithoutProgress()
        {
            var countdown = new CountdownTimer();
            Thread.Sleep(20);
            // With no step done there is nothing to scale from, so the end is reported as
            // DateTime.MaxValue.
            countdown.EstimateTimeRemaining(0, 4);
            Assert.Equal(DateTime.MaxValue, countdown.ProjectedEndTime);

            // Progress stuck at 50%: the regression over the last ten reports finds no slope.
            for (int i = 0; i < 11; i++)
            {
                Thread.Sleep(2);
                countdown.EstimateTimeRemaining(2, 4);
            }
            Assert.Equal(DateTime.MaxValue, countdown.ProjectedEndTime);
        }
    }
}
