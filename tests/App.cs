using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyncDateTime.Tests
{
    /// <summary>
    /// Runs SyncDateTime's own entry point on a UI thread of its own, as the program starts, and
    /// closes its window when disposed.
    /// </summary>
    sealed class App : IDisposable
    {
        readonly Thread thread;
        public readonly SyncDateTimeForm Form;

        public App()
        {
            MethodInfo main = typeof(SyncDateTimeForm).Assembly.GetType("SyncDateTime.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            thread = new Thread(() => main.Invoke(null, null)) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Form = Wait(() => Application.OpenForms.OfType<SyncDateTimeForm>().FirstOrDefault(f => f.IsHandleCreated));
        }

        public T OnUi<T>(Func<T> f) => (T)Form.Invoke(f);

        public void OnUi(Action a) => Form.Invoke(a);

        public string Text(string control) => OnUi(() => Form.Controls.Find(control, true)[0].Text);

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
