/*
 * Checks the form's startup display and its Throttle and Delay helpers, each test on a fresh App.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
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
                // The time must change within 3 seconds, showing the PC clock keeps updating.
                App.Wait(() => app.Text("textBoxPCTime") != first, 3000);
                Assert.Equal("V0.3.2022.09.08", app.Text("label2"));
                Assert.NotNull(app.OnUi(() => ((PictureBox)app.Control("pictureBoxLogo")).Image));
                Assert.NotNull(app.OnUi(() => ((Button)app.Control("buttonSet")).Image));
            }
        }

        [Fact]
        public void ThrottleRunsAtOnceThenIgnoresCallsUntilTheTimeHasPassed()
        {
            using (var app = new App())
            {
                int runs = 0;
                // Called from the test thread; the first call runs the action before returning.
                app.Form.Throttle(300, null, () => runs++);
                Assert.Equal(1, runs);
                app.Form.Throttle(300, null, () => runs++);
                Assert.Equal(1, runs);
                // Keeps calling until one lands after the 300 ms window, allowing 2 seconds in
                // all.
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
                    // Calls come 100 ms apart, each inside the 500 ms wait, so the last is at
                    // about 200 ms and should run at about 700 ms.
                    app.Form.Delay(500, null, () => runs++);
                    Thread.Sleep(100);
                }
                // At about 300 ms no call has run yet; by about 1300 ms exactly one has.
                Assert.Equal(0, runs);
                Thread.Sleep(1000);
                Assert.Equal(1, runs);
            }
        }
    }
}
