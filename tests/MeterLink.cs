using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace IEC1107C_4P.Tests
{
    /// <summary>
    /// The stand-in meter behind socat, on a pseudo-terminal of its own that shows in the port
    /// list as /dev/ttyUSB7N.
    /// </summary>
    sealed class MeterLink : IDisposable
    {
        static int next = 70;
        readonly Process socat;
        public readonly string Port = "/dev/ttyUSB" + next++;

        public MeterLink(string model = "AS", int version = 10, string address = "12345678", string password = "00000000")
        {
            string meter = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Meter.exe");
            socat = Process.Start(new ProcessStartInfo("socat",
                "PTY,link=" + Port + ",raw,echo=0 EXEC:\"mono " + meter + " " + model + " " + version + " " + address + " " + password + "\"")
            { UseShellExecute = false });
            for (int i = 0; i < 200 && !File.Exists(Port); i++)
                Thread.Sleep(20);
        }

        /// <summary>The main window, connected to this meter's port.</summary>
        public mainForm Connect()
        {
            mainForm form = new mainForm();
            form.Show();
            Ui.Get<ComboBox>(form, "serialPort_cbb").SelectedItem = Port;
            Ui.Click(form, "serialConn_btn");
            return form;
        }

        /// <summary>The main window, connected, with the meter's address read and the meter identified.</summary>
        public mainForm Identify()
        {
            mainForm form = Connect();
            Ui.Click(form, "getadd_btn");
            Ui.Until(() => Ui.Get<Label>(form, "ver_lb").Text != "---");
            return form;
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            File.Delete(Port);
        }
    }
}
