/*
 * Reads and writes the meter's display-item register from a dialog with its own serial port.
 * OnShown opens the port, signs on through Exchange, reads the register that mainForm.Register(24)
 * names and turns each character of the value from Value into a check box. OK_btn_Click turns the
 * boxes back into digits in the same order, sends the password, then writes. The port stays open
 * until OnFormClosed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

namespace IEC1107C_4P
{
    /// <summary>
    /// The dialog for the meter's LCD display items: the register that Read shows as item 24,
    /// one digit 0 or 1 for each item. When shown it signs on to the meter on its own port and
    /// reads the items; OK sends the password and writes the ticked items back.
    /// </summary>
    public class Display : Form
    {
        private readonly string portName;
        private readonly string address;
        private readonly SerialPort port = new SerialPort();
        private FlowLayoutPanel items_pnl;
        private Label password_lab;
        private TextBox password_edt;
        private Button OK_btn, Cancel_btn;

        public Display(string rec, string portName, string address, int ver)
            : this(rec, portName, address, ver, null)
        {
        }

        public Display(string rec, string portName, string address, int ver, string[] typeStr)
        {
            this.portName = portName;
            this.address = address;
            InitializeComponent();
            Text = "LCD display items" + rec + address;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                // The main form's line settings: 4800 baud, 7 data bits, even parity, 1 stop bit.
                port.PortName = portName;
                port.BaudRate = 4800;
                port.Parity = Parity.Even;
                port.DataBits = 7;
                port.StopBits = StopBits.One;
                // Each port.Read in Exchange waits up to 2000 ms, then throws the TimeoutException
                // reported below.
                port.ReadTimeout = 2000;
                port.Open();
                // Neither sign-on reply is checked; only a timeout stops here.
                Exchange(Encoding.ASCII.GetBytes("/?" + address + "!\r\n"));
                Exchange(new byte[] { 0x06, 0x30, 0x34, 0x31, 0x0D, 0x0A });
                string items = Value(Exchange(mainForm.Frame("R1", mainForm.Register(24) + "()")));
                foreach (char c in items)
                {
                    // Boxes are numbered from those already added, and only '1' ticks one: "101"
                    // gives Item 1 ticked, Item 2 clear, Item 3 ticked.
                    items_pnl.Controls.Add(new CheckBox
                    {
                        Text = "Item " + (items_pnl.Controls.Count + 1),
                        Checked = c == '1',
                        Width = 90
                    });
                }
                // An empty value leaves OK disabled, so nothing can be written back.
                OK_btn.Enabled = items.Length > 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex is TimeoutException ? "The meter did not answer." : ex.Message);
            }
        }

        private void OK_btn_Click(object sender, EventArgs e)
        {
            // Digits follow panel order, the order they were read, so each box writes back to its
            // own position.
            string items = "";
            foreach (CheckBox item in items_pnl.Controls)
                items += item.Checked ? "1" : "0";
            try
            {
                // The write is only tried once the password reply starts with 0x06.
                if (Exchange(mainForm.Frame("P1", "(" + password_edt.Text + ")"))[0] != 0x06)
                {
                    MessageBox.Show("Wrong password.");
                    return;
                }
                if (Exchange(mainForm.Frame("W1", mainForm.Register(24) + "(" + items + ")"))[0] != 0x06)
                {
                    MessageBox.Show("The meter refused the display items.");
                    return;
                }
                // Closes the dialog with OK; after a refusal it stays open for another try.
                DialogResult = DialogResult.OK;
            }
            catch (TimeoutException)
            {
                MessageBox.Show("The meter did not answer.");
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            port.Close();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Sends one request and reads until the reply is whole; no answer throws TimeoutException.
        /// </summary>
        private byte[] Exchange(byte[] request)
        {
            List<byte> reply = new List<byte>();
            byte[] buf = new byte[64];
            port.Write(request, 0, request.Length);
            // Checks the collected bytes before each read and stops once mainForm.ReplyIsWhole
            // accepts them; chunks are appended in arrival order.
            while (!mainForm.ReplyIsWhole(reply))
            {
                int n = port.Read(buf, 0, buf.Length);
                for (int i = 0; i < n; i++)
                    reply.Add(buf[i]);
            }
            return reply.ToArray();
        }

        /// <summary>
        /// The value between the brackets of a data reply, STX register ( value ) ETX BCC, once
        /// its BCC is checked.
        /// </summary>
        private static string Value(byte[] reply)
        {
            byte bcc = 0;
            // XOR of every byte after the first and before the last: for 02 41 03 42 it is 0x41 ^
            // 0x03 = 0x42, which matches.
            for (int i = 1; i < reply.Length - 1; i++)
                bcc ^= reply[i];
            if (reply[0] != 0x02 || bcc != reply[reply.Length - 1])
                throw new FormatException("The meter's reply is corrupt.");
            string text = Encoding.ASCII.GetString(reply);
            // Uses the first '(' and the first ')': "X(101)" gives start 2 and length 3, so "101".
            int start = text.IndexOf('(') + 1;
            return text.Substring(start, text.IndexOf(')') - start);
        }

        private void InitializeComponent()
        {
            items_pnl = new FlowLayoutPanel();
            password_lab = new Label();
            password_edt = new TextBox();
            OK_btn = new Button();
            Cancel_btn = new Button();
            SuspendLayout();
            items_pnl.SetBounds(12, 12, 300, 130);
            items_pnl.AutoScroll = true;
            password_lab.Text = "Password:";
            password_lab.SetBounds(12, 156, 70, 20);
            password_edt.MaxLength = 8;
            password_edt.SetBounds(86, 153, 100, 20);
            OK_btn.Text = "OK";
            OK_btn.Enabled = false;
            OK_btn.SetBounds(146, 188, 80, 25);
            OK_btn.Click += new EventHandler(OK_btn_Click);
            Cancel_btn.Text = "Cancel";
            Cancel_btn.DialogResult = DialogResult.Cancel;
            Cancel_btn.SetBounds(232, 188, 80, 25);
            Controls.Add(items_pnl);
            Controls.Add(password_lab);
            Controls.Add(password_edt);
            Controls.Add(OK_btn);
            Controls.Add(Cancel_btn);
            AcceptButton = OK_btn;
            CancelButton = Cancel_btn;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(324, 224);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
