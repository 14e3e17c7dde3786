using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace SyncDateTime.Tests
{
    public class StartTests
    {
        [Fact]
        public void WindowShowsThePcDateAndATimeThatMovesOn()
        {
            using (var app = new App())
            {
                App.Wait(() => app.Text("textBoxPCDate") == DateTime.Now.ToString("yyyy-MM-dd"));
                string first = app.Text("textBoxPCTime");
                DateTime.ParseExact(first, "HH:mm:ss", CultureInfo.InvariantCulture);
                App.Wait(() => app.Text("textBoxPCTime") != first, 3000);
                Assert.Equal("V0.3.2022.09.08", app.Text("label2"));
            }
        }

        [Fact]
        public void ThrottleRunsAtOnceThenIgnoresCallsUntilTheTimeHasPassed()
        {
            using (var app = new App())
            {
                int runs = 0;
                app.Form.Throttle(300, null, () => runs++);
                Assert.Equal(1, runs);
                app.Form.Throttle(300, null, () => runs++);
                Assert.Equal(1, runs);
                App.Wait(() =>
                {
                    app.Form.Throttle(300, null, () => runs++);
                    return runs == 2;
                }, 2000);
            }
        }

        [Fact]
        public void DelayRunsOnceAfterTheLastCallOfABurst()
        {
            using (var app = new App())
            {
                int runs = 0;
                for (int i = 0; i < 3; i++)
                {
                    app.Form.Delay(300, null, () => runs++);
                    Thread.Sleep(150);
                }
                Assert.Equal(0, runs);
                Thread.Sleep(600);
                Assert.Equal(1, runs);
            }
        }
    }
}
