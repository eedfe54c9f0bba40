/*
 * Times a 200 ms sleep and checks StopMS in milliseconds and StopTime in seconds, allowing wide
 * upper bounds.
 */
using System.Threading;
using Privifen.Library.Tools;
using Xunit;

namespace Privifen.Tests.Tools
{
    public class PerformanceTimerTests
    {
        [Fact]
        public void TimerMeasuresASleep()
        {
            using (PerformanceTimer timer = new PerformanceTimer("test"))
            {
                Thread.Sleep(200);
                long ms = timer.StopMS();
                Assert.InRange(ms, 190, 2000);
                // StopTime is read after StopMS, so it is at least ms/1000 seconds.
                Assert.InRange(timer.StopTime(), ms / 1000.0, ms / 1000.0 + 2);
            }
        }
    }
}
