using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyncDateTime.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyncDateTime.Tests
{
    /// <summary>
    /// Runs SyncDateTime's own entry point on a UI thread of its own, as the program starts, with the
    /// Windows stand-in watching it, and closes its window when disposed.
    /// </summary>
    sealed class App : IDisposable
    {
        readonly Thread thread;
        public readonly SyncDateTimeForm Form;

        static App()
        {
            WindowsHost.Start();
        }

        public App()
        {
            thread = new Thread(WindowsHost.RunProgram) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Form = Wait(() => Application.OpenForms.OfType<SyncDateTimeForm>().FirstOrDefault(f => f.IsHandleCreated));
            OnUi(() => { }); // returns once Load has run
        }

        public T OnUi<T>(Func<T> f) => (T)Form.Invoke(f);

        public void OnUi(Action a) => Form.Invoke(a);

        public Control Control(string name) => Form.Controls.Find(name, true)[0];

        public string Text(string control) => OnUi(() => Control(control).Text);

        /// <summary>Presses Set without waiting for what the press does.</summary>
        public void PressSet() => Form.BeginInvoke((Action)(() => ((Button)Control("buttonSet")).PerformClick()));

        /// <summary>Waits for a message box with the caption, closes it and returns its strings.</summary>
        public static string[] CloseMessage(string caption)
        {
            Form message = Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == caption));
            string[] strings = message.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Select(f => f.GetValue(message)).OfType<string>().ToArray();
            message.Invoke((Action)message.Close);
            return strings;
        }

        /// <summary>Polls until the value is neither null nor false, or fails after the time.</summary>
        public static T Wait<T>(Func<T> value, int ms = 10000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); ; Thread.Sleep(50))
            {
                T v = value();
                if (v != null && !v.Equals(false))
                    return v;
                Assert.True(DateTime.Now < end, "timed out");
            }
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
                OnUi(Form.Close);
            thread.Join(5000);
        }
    }
}
