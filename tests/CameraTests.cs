/*
 * Drives the real form through App, with socat pseudo-terminals at /dev/ttyUSB0 and /dev/ttyUSB1
 * acting as plugged-in devices, and Camera.exe answering on the first with its clock started at
 * 2001-02-03 04:05:06. Tests check the form by polling its labels and text boxes with App.Wait,
 * while WindowsHost delivers the data and device-change events. Creating the Device before the App
 * means the port exists at start; creating it inside the App's scope tests plugging in later.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using SyncDateTime.Stubs;
using Xunit;

namespace SyncDateTime.Tests
{
    public class CameraTests
    {
        const string Firmware = "V9.8.7";
        const string Warning = "SD カード抜いて再度、接続し直して下さい。";

        /// <summary>The camera stand-in at /dev/ttyUSB0, its clock at 2001-02-03 04:05:06 (colons escaped for socat).</summary>
        static Device Camera(string firmware = Firmware) => new Device("/dev/ttyUSB0",
            "mono " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Camera.exe") + " " + firmware + " 2001-02-03 04\\:05\\:06");

        /// <summary>
        /// The label matches only once the form has got Camera.exe's reply to cmd 3012, which
        /// carries the firmware string.
        /// </summary>
        static void WaitForCamera(App app, string firmware = Firmware) => App.Wait(() => app.Text("firmwareVersionLabel") == firmware);

        /// <summary>
        /// Found through WindowsHost's reflection over the form's fields; First throws if the form
        /// holds no port by that name.
        /// </summary>
        static SerialPort CameraPort(App app) => WindowsHost.PortsOf(app.Form).First(p => p.PortName == "/dev/ttyUSB0");

        /// <summary>
        /// ParseExact throws while either box is empty, so call this only after the camera's date
        /// and time are shown.
        /// </summary>
        static DateTime CameraClock(App app) => DateTime.ParseExact(
            app.Text("textBoxCameraDate") + " " + app.Text("textBoxCameraTime"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        [Fact]
        public void FirmwareVersionShowsAtStart()
        {
            using (Camera())
            using (var app = new App())
                WaitForCamera(app);
        }

        [Fact]
        public void FirstPressOfSetShowsTheCameraClock()
        {
            using (Camera())
            using (var app = new App())
            {
                WaitForCamera(app);
                bool onUiThread = false;
                // Subscribed on the UI thread; the handler records whether the text change itself
                // came on the UI thread.
                app.OnUi(() => app.Control("textBoxCameraTime").TextChanged += (s, e) => onUiThread = !app.Form.InvokeRequired);
                app.PressSet();
                App.Wait(() => app.Text("textBoxCameraTime") != "");
                Assert.True(onUiThread);
                // The clock began at 04:05:06 when Camera.exe started, so the upper bound leaves
                // 24 seconds for startup and polling.
                Assert.InRange(CameraClock(app), new DateTime(2001, 2, 3, 4, 5, 6), new DateTime(2001, 2, 3, 4, 5, 30));
            }
        }

        [Fact]
        public void SecondPressOfSetSetsTheCameraToThePcClock()
        {
            using (Camera())
            using (var app = new App())
            {
                WaitForCamera(app);
                app.PressSet();
                App.Wait(() => app.Text("textBoxCameraDate") == "2001-02-03");
                App.Wait(() => app.Text("textBoxPCDate") == DateTime.Now.ToString("yyyy-MM-dd"));
                app.PressSet();
                Thread.Sleep(1000); // lets the date acknowledgement bring the time request
                app.PressSet();
                // Duration makes the difference absolute, so the camera may be up to 5 seconds
                // ahead of or behind the PC.
                App.Wait(() => (CameraClock(app) - DateTime.Now).Duration() < TimeSpan.FromSeconds(5));
            }
        }

        [Fact]
        public void CameraPluggedInAfterStartIsFound()
        {
            using (var app = new App())
            {
                // No device is linked yet, so nothing has answered.
                Assert.Equal("", app.Text("firmwareVersionLabel"));
                using (Camera())
                    WaitForCamera(app);
                Thread.Sleep(1000); // unplugged for a moment, then plugged in again
                // A different firmware string proves the form asked again after the replug instead
                // of keeping the old label.
                using (Camera("V2"))
                    WaitForCamera(app, "V2");
            }
        }

        [Fact]
        public void PortPluggedInAfterTheCameraAnsweredIsNotProbed()
        {
            using (Camera())
            using (var app = new App())
            {
                WaitForCamera(app);
                SerialPort camera = CameraPort(app);
                // The cat device only echoes; the test passes only if the camera's port is still
                // open after it has existed for two seconds.
                using (new Device("/dev/ttyUSB1", "cat"))
                    Thread.Sleep(2000);
                Assert.True(camera.IsOpen);
            }
        }

        [Fact]
        public void SetWithNoCameraWarns()
        {
            using (var app = new App())
            {
                app.PressSet();
                // The message's string fields are read by reflection, and one of them must equal
                // the warning exactly.
                Assert.Contains(Warning, App.CloseMessage("警告"));
            }
        }

        [Fact]
        public void PortThatAnswersTextAfterTheCameraShowsThatTextAndSetStillAsksTheCamera()
        {
            using (Camera())
            using (new Device("/dev/ttyUSB1", "sleep 4; cat"))
            using (var app = new App())
            {
                WaitForCamera(app);
                // The echoed text is the form's firmware request, cmd=3012.
                Assert.Contains(App.CloseMessage("警告"), s => s.Contains("cmd=3012"));
                app.PressSet();
                App.Wait(() => app.Text("textBoxCameraDate") == "2001-02-03");
            }
        }

        [Fact]
        public void ClosingTheWindowClosesTheCameraPort()
        {
            using (Camera())
            {
                var app = new App();
                WaitForCamera(app);
                SerialPort camera = CameraPort(app);
                app.Dispose();
                // Dispose has closed the form and waited up to 5 seconds for its thread, so the
                // port taken before must be closed.
                Assert.False(camera.IsOpen);
            }
        }
    }
}
