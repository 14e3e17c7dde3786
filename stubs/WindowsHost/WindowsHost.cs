// Stand-in for what Windows does for SyncDateTime and Mono does not. It starts SyncDateTime's own
// entry point in its process and, while it runs, watches the open forms:
// - raises DataReceived (through Mono's own SerialPort.OnDataReceived, on a pool thread, one at a
//   time for each port) on each open SerialPort of a form while bytes wait to be read;
// - posts WM_DEVICECHANGE with DBT_DEVICEARRIVAL (or DBT_DEVICEREMOVECOMPLETE) and a
//   DEV_BROADCAST_HDR of device type 3 (a port) to each form's WndProc when a serial port appears
//   in (or leaves) SerialPort.GetPortNames().
// The forms' ports are found by their fields' types. The tests use it in their process too.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SyncDateTime.Stubs
{
    public static class WindowsHost
    {
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        const int DBT_DEVTYP_PORT = 3;
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly MethodInfo onDataReceived = typeof(SerialPort).GetMethod("OnDataReceived", Instance,
            null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
        static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", Instance);
        static readonly HashSet<SerialPort> busy = new HashSet<SerialPort>();

        [STAThread]
        static void Main()
        {
            Start();
            RunProgram();
        }

        /// <summary>Runs SyncDateTime's Program.Main on the calling thread.</summary>
        public static void RunProgram()
        {
            typeof(SyncDateTimeForm).Assembly.GetType("SyncDateTime.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        /// <summary>Starts watching the open forms' serial ports and the machine's port names.</summary>
        public static void Start()
        {
            new Thread(Watch) { IsBackground = true }.Start();
        }

        /// <summary>The serial ports that a form holds in fields of type SerialPort or a collection of them.</summary>
        public static IEnumerable<SerialPort> PortsOf(Form form)
        {
            foreach (FieldInfo field in form.GetType().GetFields(Instance))
            {
                object value = field.GetValue(form);
                if (value is SerialPort port)
                    yield return port;
                else if (value is IEnumerable<SerialPort> ports)
                    foreach (SerialPort each in ports.ToArray().Where(p => p != null))
                        yield return each;
            }
        }

        static void Watch()
        {
            string[] known = SerialPort.GetPortNames();
            for (; ; Thread.Sleep(50))
            {
                Form[] forms;
                try
                {
                    forms = Application.OpenForms.Cast<Form>().ToArray();
                    foreach (SerialPort port in forms.SelectMany(PortsOf).Distinct())
                        RaiseDataReceived(port);
                }
                catch (InvalidOperationException)
                {
                    continue; // a collection changed while it was read: look again
                }
                string[] names = SerialPort.GetPortNames();
                foreach (string arrived in names.Except(known))
                    Broadcast(forms, DBT_DEVICEARRIVAL);
                foreach (string left in known.Except(names))
                    Broadcast(forms, DBT_DEVICEREMOVECOMPLETE);
                known = names;
            }
        }

        static void RaiseDataReceived(SerialPort port)
        {
            lock (busy)
            {
                try
                {
                    if (busy.Contains(port) || !port.IsOpen || port.BytesToRead == 0)
                        return;
                }
                catch (IOException)
                {
                    return; // the device was unplugged: no more events
                }
                busy.Add(port);
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    var args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                        Instance, null, new object[] { SerialData.Chars }, null);
                    onDataReceived.Invoke(port, new object[] { args });
                }
                finally
                {
                    lock (busy)
                        busy.Remove(port);
                }
            });
        }

        static void Broadcast(Form[] forms, int deviceEvent)
        {
            foreach (Form form in forms)
            {
                try
                {
                    // Posted, not sent and waited for: a form whose thread has just ended would
                    // never answer, and this thread would stop watching.
                    form.BeginInvoke((Action)(() => Send(form, deviceEvent)));
                }
                catch (InvalidOperationException)
                {
                    // the form closed meanwhile
                }
            }
        }

        static void Send(Form form, int deviceEvent)
        {
            // DEV_BROADCAST_HDR: size, device type, reserved.
            IntPtr header = Marshal.AllocHGlobal(12);
            Marshal.WriteInt32(header, 0, 12);
            Marshal.WriteInt32(header, 4, DBT_DEVTYP_PORT);
            Marshal.WriteInt32(header, 8, 0);
            wndProc.Invoke(form, new object[] { Message.Create(form.Handle, WM_DEVICECHANGE, (IntPtr)deviceEvent, header) });
            Marshal.FreeHGlobal(header);
        }
    }
}
