/*
 * Keeps a serial-connected camera's date and time in step with the PC clock from a Windows Forms
 * window. At load, and one second after the last of a burst of device arrivals, every serial port
 * is opened and sent a firmware-version query. The port whose framed XML reply carries that
 * command becomes the current camera port. Replies arrive on serial worker threads in
 * dataReceived, which decodes the frame, dispatches on its Cmd value and posts display changes
 * back through BeginInvoke. The set button alternates between reading the camera time and writing
 * the PC date, and the camera's answer to the date command triggers sending the PC time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;

namespace SyncDateTime
{
    public partial class SyncDateTimeForm : Form
    {
        #region CMD
        /// <summary>
        /// Each code goes into the cmd= field of an outgoing line and is matched against the Cmd
        /// element of a reply, so a reply is routed by the command it answers.
        /// </summary>
        const int GET_DATE_TIME = 9401;
        const int GET_FW_VERSION = 3012;
        const int SET_DATE = 3005;
        const int SET_TIME = 3006;
        #endregion
        /// <summary>
        /// Port that answered the firmware-version query: null until then, and null again after
        /// that port is unplugged. The button actions and the date and time commands all go through
        /// it.
        /// </summary>
        private SerialPort curSerialPort;
        /// <summary>
        /// Two-step state of the set button: false means the next click reads the camera time, true
        /// means it writes the PC date. getDateTime sets it and setDateTime clears it.
        /// </summary>
        bool isSetDate=false;
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        /// <summary>
        /// One-shot timers created on demand and set back to null when they fire. Both are guarded
        /// by locking this, so Debounce and Throttle share one monitor.
        /// </summary>
        System.Timers.Timer _timerDbc = null;
        System.Timers.Timer _timerTrt = null;
        /// <summary>
        /// Every port opened by the last refresh, the camera port included. The next refresh closes
        /// and drops them all.
        /// </summary>
        List<SerialPort> probedPorts = new List<SerialPort>();

        public SyncDateTimeForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs action once, timeMs after the last call in a burst, because each call restarts the
        /// same one-shot timer. With 1000 ms and calls at 0 and 400 ms, the action runs at about
        /// 1400 ms.
        /// </summary>
        public void Debounce(int timeMs,
                     ISynchronizeInvoke invoker,
                     Action action)
        {
            lock (this)
            {
                if (_timerDbc == null)
                {
                    _timerDbc = new System.Timers.Timer(timeMs);
                    _timerDbc.AutoReset = false;
                    _timerDbc.Elapsed += (o, e) =>
                    {
                        // Runs on a thread-pool thread; the field is cleared, under the lock that
                        // Debounce holds, before the action so a call made from inside the action
                        // starts a fresh timer.
                        lock (this)
                        {
                            _timerDbc.Stop();
                            _timerDbc.Close();
                            _timerDbc = null;
                        }
                        InvokeAction(action, invoker);
                    };
                }

                _timerDbc.Stop();
                _timerDbc.Start();
            }
        }

        /// <summary>
        /// The first call runs action at once and starts a one-shot window. Calls inside that
        /// window do nothing, and once the timer clears itself the next call runs again.
        /// </summary>
        public void Throttle(int timeMs,
                             ISynchronizeInvoke invoker,
                             Action action)
        {
            
            Monitor.Enter(this);
            // Records whether finally still owes the Exit, since the path that runs the action
            // releases the monitor early.
            bool isLocked = true;
            try
            {
                if (_timerTrt == null)
                {
                    // Started before the action runs, so the window counts from the call, not from
                    // when the action returns.
                    _timerTrt = new System.Timers.Timer(timeMs);
                    _timerTrt.AutoReset = false;
                    _timerTrt.Elapsed += (o, e) =>
                    {
                        _timerTrt.Stop();
                        _timerTrt.Close();
                        _timerTrt = null;
                    };
                    _timerTrt.Start();

                    // Unlock before call the action (avoid dead lock)
                    Monitor.Exit(this);
                    isLocked = false;

                    InvokeAction(action, invoker);
                }
            }
            finally
            {
                if (isLocked)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Forwards to Debounce. WndProc passes a null invoker, so the action runs directly on the
        /// timer's thread-pool thread.
        /// </summary>
        public void Delay(int timeMs, ISynchronizeInvoke invoker, Action action)
        {
            Debounce(timeMs, invoker, action);
        }
        /// <summary>
        /// With no invoker, or when already on the invoker's thread, the action runs inline;
        /// otherwise Invoke blocks until it has run on that thread.
        /// </summary>
        static void InvokeAction(Action action, ISynchronizeInvoke invoker)
        {
            if (invoker == null)
                action();
            else if (invoker.InvokeRequired)
                invoker.Invoke(action, null);
            else
                action();
        }
        private void refreshAction()
        {
            // Probes again only while no port has answered yet; once a camera has replied, later
            // plug-in events are ignored until its port is removed.
            if (curSerialPort == null)
            {
               refresh();
            }
        }
        /// <summary>
        /// WndProc消息回调事件
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Base handling runs first so the form still processes every message; device events
            // are only observed here.
            base.WndProc(ref m);
            if (m.Msg == WM_DEVICECHANGE)//WM_DEVICECHANGE系统的硬件发生变化事件
            {
                switch ((int)m.WParam)
                {
                    case DBT_DEVICEARRIVAL://新设备插入

                        Console.WriteLine("新设备");
                        // Reads the device-type field at offset 4 of the DEV_BROADCAST_HDR that
                        // LParam points to; the value is only logged.
                        int devType = Marshal.ReadInt32(m.LParam, 4);
                        Console.WriteLine("设备类型:" + devType);

                        // Several arrivals close together fold into a single probe one second
                        // after the last of them.
                        Delay(1000, null, refreshAction);
                        break;
                    case DBT_DEVICEREMOVECOMPLETE://设备拔出
                        Console.WriteLine("设备移除");
                        // Every removal event runs this check, so unplugging some other device
                        // leaves the camera port in place while its name is still listed. The port
                        // is not closed here; it stays in probedPorts until the next refresh
                        // closes it.
                        if (curSerialPort != null && !SerialPort.GetPortNames().Contains(curSerialPort.PortName))
                        {
                            curSerialPort = null;
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// 摄像机连接
        /// </summary>
        /// <returns></returns>
        private void refresh()
        {
            // Snapshot of the port names at this moment; a port that appears later is picked up
            // only by a later refresh.
            string[] ports = SerialPort.GetPortNames();
            // Turns off the cross-thread check because dataReceived, which runs on a serial worker
            // thread, reads the PC time box through setTime; its writes to the camera boxes and the
            // firmware label go to the UI thread through BeginInvoke.
            Control.CheckForIllegalCrossThreadCalls = false;

            // Walks backwards so that removing the current entry does not shift entries not yet
            // visited.
            for (int i = probedPorts.Count - 1; i >= 0; i--)
            {
                SerialPort sp = probedPorts[i];
                if (sp.IsOpen)
                {
                    sp.Close();
                }
                probedPorts.Remove(sp);
            }
            // Each listed port gets the same settings and the firmware query. Whichever port
            // answers sets curSerialPort in dataReceived, and if several answer, the last reply
            // processed wins.
            for (int i = 0; i < ports.Length; i++)
            {
                SerialPort serialPort = new SerialPort();
                serialPort.PortName = ports[i];
                serialPort.BaudRate = 115200;
                serialPort.DataBits = 8;
                serialPort.Parity = Parity.None;
                serialPort.StopBits = StopBits.One;
                serialPort.DtrEnable = true;
                serialPort.RtsEnable = true;
                serialPort.ReadTimeout = 1000;
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
                try
                {
                    serialPort.Open();
                    // The handler is attached only after Open succeeds. A port that fails to open
                    // is closed and skipped, and never enters probedPorts.
                    serialPort.DataReceived += dataReceived;
                    // WriteLine appends the port's NewLine, so each command goes out as one line,
                    // for example "/?custom=1&cmd=3012".
                    string cmd = string.Format("/?custom=1&cmd={0}", GET_FW_VERSION);
                    Console.WriteLine(cmd);
                    if (serialPort.IsOpen)
                    {
                        serialPort.WriteLine(cmd);
                        Console.WriteLine(cmd);
                    }
                    probedPorts.Add(serialPort);
                }
                catch (Exception e)
                {
                    serialPort.Close();
                    continue;

                }
            }


        }

        /// <summary>
        /// Starts the button on the not-synced image, matching isSetDate false, then probes the
        /// ports once at startup.
        /// </summary>
        private void SyncDateTime_Load(object sender, EventArgs e)
        {
            Console.WriteLine("SyncDateTime_Load");
            buttonSet.Image = Properties.Resources.NotSync_64x32;
            pictureBoxLogo.Image = Properties.Resources.logo;
            refresh();
        }
        /// <summary>
        /// 接受摄像机数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on a serial worker thread for whichever probed port has data; sender identifies
            // the port that replied.
            SerialPort serialPort = (SerialPort)sender;
            if (serialPort.IsOpen)
            {
                try
                {
                    byte[] headerBuffer = new byte[8];
                    // Reply frame: 8-byte header, a little-endian 32-bit total length, then a
                    // fixed 4-byte marker, followed by the UTF-8 XML body. The event can come before
                    // the whole frame is in, so Read is called again (each waits up to ReadTimeout)
                    // until the header, and then the body, is complete.
                    int len = 0, n;
                    while (len < 8 && (n = serialPort.Read(headerBuffer, len, 8 - len)) > 0)
                        len += n;
                    Console.WriteLine(headerBuffer);
                    if (len != 8)
                    {
                        MessageBox.Show("警告");
                        return;
                    }
                    // For example, header bytes 0x48 0x00 0x00 0x00 give 72; minus the 8 header
                    // bytes, that leaves a 64-byte body. A total below 8 makes size negative, so
                    // creating the array throws and control lands in the catch.
                    int size = headerBuffer[0] + (headerBuffer[1] << 8) + (headerBuffer[2] << 16) + (headerBuffer[3] << 24) - 8;
                    // A wrong marker means the bytes are not a frame. Whatever is buffered is
                    // shown and drained, so the next event starts fresh.
                    if (headerBuffer[4] != 0xC0 || headerBuffer[5] != 0x69 || headerBuffer[6] != 0xA5 || headerBuffer[7] != 0x5A)
                    {

                        string str = serialPort.ReadExisting();
                        MessageBox.Show(str, "警告");
                        Console.WriteLine(str);

                        return;
                    }
                    byte[] bodyBuffer = new byte[size];
                    // A body that ends short is dropped without a message.
                    int got = 0;
                    while (got < size && (n = serialPort.Read(bodyBuffer, got, size - got)) > 0)
                        got += n;
                    if (got != size)
                    {
                        return;
                    }
                    string s = Encoding.UTF8.GetString(bodyBuffer);
                    Console.WriteLine(s);
                    XDocument xDoc = XDocument.Parse(s);
                    // Only the first Cmd and the first String element are used. A reply without
                    // Cmd throws on .Value and ends in the catch's warning box.
                    var cmdElement = xDoc.Descendants("Cmd").FirstOrDefault();
                    var stringElement = xDoc.Descendants("String").FirstOrDefault();
                    switch (int.Parse(cmdElement.Value))
                    {
                        case GET_DATE_TIME:
                            // Expects two parts separated by a space: the first is shown as the
                            // date and the second as the time. A value with no space throws on the
                            // index and reaches the catch.
                            String[] dateTime = stringElement.Value.Split(' ');
                            string date = dateTime[0], time = dateTime[1];
                            // BeginInvoke posts to the UI thread without waiting, so the serial
                            // thread is not held up. The values are captured in locals first.
                            BeginInvoke((Action)(() => { textBoxCameraDate.Text = date; textBoxCameraTime.Text = time; }));
                            break;
                        case GET_FW_VERSION:
                            // The port that answers the firmware-version request is the camera.
                            curSerialPort = serialPort;
                            string version = stringElement.Value;
                            BeginInvoke((Action)(() => firmwareVersionLabel.Text = version));
                            break;

                        case SET_DATE:
                            // The camera's acknowledgement of the date is what sends the PC time.
                            // If SET_DATE gets no reply, no time goes out. The time sent is the
                            // box text when the reply arrives, not when the button was clicked.
                            setTime();
                            break;
                        case SET_TIME:
                            break;
                        default:
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // A failure in reading, parsing or dispatching, including a read that passes
                    // ReadTimeout, ends here with the warning box.
                    MessageBox.Show("SD カード抜いて再度、接続し直して下さい。", "警告");
                }

            }
            else
            {
                MessageBox.Show("SD カード抜いて再度、接続し直して下さい。", "警告");
            }
        }

        /// <summary>
        /// 定时刷新时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // The Forms timer fires on the UI thread, by default every 100 ms, so the boxes are
            // written directly. These strings are exactly what setDateTime and setTime send.
            DateTime nowTime = DateTime.Now;
            textBoxPCDate.Text = string.Format("{0:yyyy-MM-dd}", nowTime);
            textBoxPCTime.Text = string.Format("{0:HH:mm:ss}", nowTime);
        }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSet_Click(object sender, EventArgs e)
        {
            // Covers the null case, which getDateTime and setDateTime do not check themselves.
            if (curSerialPort==null||!curSerialPort.IsOpen)
            {
                MessageBox.Show("SD カード抜いて再度、接続し直して下さい。", "警告");
                return;
            }
            // Clicks alternate: one click reads the camera time for display, and the next writes
            // the PC date and then, through the reply, the time.
            if (isSetDate)
            {
                setDateTime();
            }

            else
            {
                getDateTime();
            }
        }
        /// <summary>
        /// 获取传感器状态
        /// </summary>
        /// <param name="serialPort"></param>
        private void getState(SerialPort serialPort)
        {

            // Sends the fixed code 3014 on the given port; no case in dataReceived matches it, so
            // its reply takes the default branch.
            if (!serialPort.IsOpen)
            {
                MessageBox.Show("SD カード抜いて再度、接続し直して下さい。", "警告");
                return;
            }
            string cmd = "/?custom=1&cmd=3014";
            serialPort.WriteLine(cmd);
        }
        /// <summary>
        /// 向发送命令获取摄像机时间
        /// </summary>
        private void getDateTime()
        {

           
            // Requires a non-null curSerialPort.
            if (!curSerialPort.IsOpen)
            {
                MessageBox.Show("SD カード抜いて再度、接続し直して下さい。", "警告");
                return;
            }
            string cmd = string.Format("/?custom=1&cmd={0}", GET_DATE_TIME);
            curSerialPort.WriteLine(cmd);
            buttonSet.Image = Properties.Resources.SyncOK_64x32;
            // The image and state switch as soon as the query is written, without waiting for the
            // camera's reply.
            isSetDate = true;

        }
        /// <summary>
        /// 设置时间
        /// </summary>
        private void setDateTime()
        {
            if (!curSerialPort.IsOpen)
            {
                MessageBox.Show("SD カード抜いて再度、接続し直して下さい。", "警告");
                return;
            }
            // The str value is the PC date box text as the timer formats it, yyyy-MM-dd.
            string cmd = string.Format("/?custom=1&cmd={0}&str={1}", SET_DATE, textBoxPCDate.Text);
            curSerialPort.WriteLine(cmd);
            buttonSet.Image = Properties.Resources.NotSync_64x32;
            isSetDate = false;
        }
        /// <summary>
        /// 设置摄像机时间
        /// </summary>
        private void setTime()
        {
            if (!curSerialPort.IsOpen)
            {
                MessageBox.Show("SD カード抜いて再度、接続し直して下さい。", "警告");
                return;
            }
            // Called only from dataReceived after the SET_DATE reply; the camera's answer to this
            // command is ignored there.
            string cmd = string.Format("/?custom=1&cmd={0}&str={1}", SET_TIME, textBoxPCTime.Text);
            curSerialPort.WriteLine(cmd);
        }

        private void SyncDateTime_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the camera port is closed here.
            if(curSerialPort!=null&&curSerialPort.IsOpen)
            {
                curSerialPort.Close();
            }
        }
        /// <summary>
        /// 获取固件版本
        /// </summary>
        private void getFwVersion()
        {

            // Sends the same query that refresh sends to every port, but only to the current port;
            // requires a non-null curSerialPort.
            if (!curSerialPort.IsOpen)
            {
                Console.WriteLine("Not Open!");
                return;
            }
            string cmd = string.Format("/?custom=1&cmd={0}", GET_FW_VERSION);
            Console.WriteLine(cmd);
            curSerialPort.WriteLine(cmd);
            Console.WriteLine(cmd);
        }

        /// <summary>
        /// Calls getDateTime directly, so it also moves the set button into its write-date step.
        /// </summary>
        private void getDateTimeButton_Click(object sender, EventArgs e)
        {
            getDateTime();
        }
    }
}
