// Stand-in for the camera: speaks SyncDateTime's serial protocol on its standard input and output,
// which socat joins to a pseudo-terminal that stands for the camera's USB serial port.
//   Camera.exe FIRMWARE_VERSION [yyyy-MM-dd HH:mm:ss]
// It keeps a clock of its own, started at the given date and time, else at the machine's time, and
// sends each reply in three pieces a moment apart, as a USB port may hand a frame on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SyncDateTime.Stubs
{
    static class Camera
    {
        const int GET_DATE_TIME = 9401;
        const int GET_FW_VERSION = 3012;
        const int SET_DATE = 3005;
        const int SET_TIME = 3006;

        static TimeSpan offset;

        static DateTime Clock => DateTime.Now + offset;

        static void Main(string[] args)
        {
            string firmware = args.Length > 0 ? args[0] : "";
            if (args.Length > 1)
                offset = Parse(string.Join(" ", args.Skip(1)), "yyyy-MM-dd HH:mm:ss") - DateTime.Now;
            Stream output = Console.OpenStandardOutput();
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                // A request is "/?custom=1&cmd=N" or "/?custom=1&cmd=N&str=VALUE".
                var query = line.Substring(line.IndexOf('?') + 1).Trim().Split('&')
                    .Select(pair => pair.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : "");
                int cmd = int.Parse(query["cmd"]);
                string value = null;
                switch (cmd)
                {
                    case GET_DATE_TIME:
                        value = Clock.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        break;
                    case GET_FW_VERSION:
                        value = firmware;
                        break;
                    case SET_DATE:
                        offset = Parse(query["str"], "yyyy-MM-dd") + Clock.TimeOfDay - DateTime.Now;
                        break;
                    case SET_TIME:
                        offset = Clock.Date + Parse(query["str"], "HH:mm:ss").TimeOfDay - DateTime.Now;
                        break;
                }
                byte[] frame = Frame(cmd, value);
                int[] cuts = { 0, 4, frame.Length / 2, frame.Length };
                for (int i = 0; i < 3; i++)
                {
                    if (i > 0)
                        Thread.Sleep(200);
                    output.Write(frame, cuts[i], cuts[i + 1] - cuts[i]);
                    output.Flush();
                }
            }
        }

        static DateTime Parse(string text, string format) =>
            DateTime.ParseExact(text, format, CultureInfo.InvariantCulture);

        /// <summary>
        /// A reply: the total length (header included) as 4 bytes little-endian, the marker
        /// C0 69 A5 5A, then the UTF-8 XML body with the answered Cmd and, where there is one, the
        /// String value.
        /// </summary>
        static byte[] Frame(int cmd, string value)
        {
            var body = new XElement("Reply", new XElement("Cmd", cmd),
                value == null ? null : new XElement("String", value));
            byte[] xml = Encoding.UTF8.GetBytes(body.ToString(SaveOptions.DisableFormatting));
            byte[] frame = new byte[8 + xml.Length];
            BitConverter.GetBytes(frame.Length).CopyTo(frame, 0);
            new byte[] { 0xC0, 0x69, 0xA5, 0x5A }.CopyTo(frame, 4);
            xml.CopyTo(frame, 8);
            return frame;
        }
    }
}
