/*
 * Builds the dialog of 36 check boxes in which the items for Read are chosen; OK and Cancel close
 * it with their DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IEC1107C_4P
{
    /// <summary>
    /// The dialog in which the items for Read are chosen. mainForm gives checkBox1 to checkBox31
    /// their texts and shows or hides them for the meter; checkBox32 to checkBox36 are named
    /// here after the read codes that choose_btn_Click adds for them.
    /// </summary>
    public class Select : Form
    {
        public CheckBox checkBox1, checkBox2, checkBox3, checkBox4, checkBox5, checkBox6, checkBox7, checkBox8,
            checkBox9, checkBox10, checkBox11, checkBox12, checkBox13, checkBox14, checkBox15,
            checkBox16, checkBox17, checkBox18, checkBox19, checkBox20, checkBox21, checkBox22,
            checkBox23, checkBox24, checkBox25, checkBox26, checkBox27, checkBox28, checkBox29,
            checkBox30, checkBox31, checkBox32, checkBox33, checkBox34, checkBox35, checkBox36;
        public GroupBox groupBox1, groupBox2;
        private Button OK_btn, Cancel_btn;

        public Select(string text)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Boxes 1 to 12 go six to a group box; the rest fill columns of eight from y 172, so
        /// checkBox36 (i 35) lands in column 2, row 7, at 430, 326.
        /// </summary>
        private void InitializeComponent()
        {
            CheckBox[] boxes = {
                checkBox1 = new CheckBox(), checkBox2 = new CheckBox(), checkBox3 = new CheckBox(),
                checkBox4 = new CheckBox(), checkBox5 = new CheckBox(), checkBox6 = new CheckBox(),
                checkBox7 = new CheckBox(), checkBox8 = new CheckBox(), checkBox9 = new CheckBox(),
                checkBox10 = new CheckBox(), checkBox11 = new CheckBox(), checkBox12 = new CheckBox(),
                checkBox13 = new CheckBox(), checkBox14 = new CheckBox(), checkBox15 = new CheckBox(),
                checkBox16 = new CheckBox(), checkBox17 = new CheckBox(), checkBox18 = new CheckBox(),
                checkBox19 = new CheckBox(), checkBox20 = new CheckBox(), checkBox21 = new CheckBox(),
                checkBox22 = new CheckBox(), checkBox23 = new CheckBox(), checkBox24 = new CheckBox(),
                checkBox25 = new CheckBox(), checkBox26 = new CheckBox(), checkBox27 = new CheckBox(),
                checkBox28 = new CheckBox(), checkBox29 = new CheckBox(), checkBox30 = new CheckBox(),
                checkBox31 = new CheckBox(), checkBox32 = new CheckBox(), checkBox33 = new CheckBox(),
                checkBox34 = new CheckBox(), checkBox35 = new CheckBox(), checkBox36 = new CheckBox() };
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            OK_btn = new Button();
            Cancel_btn = new Button();
            SuspendLayout();
            // checkBox1 to 6 stand in groupBox1, 7 to 12 in groupBox2, the rest in three columns below.
            groupBox1.Text = "Active energy";
            groupBox1.SetBounds(12, 8, 200, 156);
            groupBox2.Text = "Reactive energy";
            groupBox2.SetBounds(220, 8, 200, 156);
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Name = "checkBox" + (i + 1);
                boxes[i].Text = boxes[i].Name;
                if (i < 12)
                {
                    boxes[i].SetBounds(10, 20 + 22 * (i % 6), 184, 20);
                    (i < 6 ? groupBox1 : groupBox2).Controls.Add(boxes[i]);
                }
                else
                {
                    boxes[i].SetBounds(14 + 208 * ((i - 12) / 8), 172 + 22 * ((i - 12) % 8), 204, 20);
                    Controls.Add(boxes[i]);
                }
            }
            checkBox31.Checked = true;
            checkBox32.Text = "Powerdown Count";
            checkBox33.Text = "Quadrant";
            checkBox34.Text = "Set Tariff";
            checkBox35.Text = "Total/L1/L2/L3 Reactive power";
            checkBox36.Text = "LCD Password";
            OK_btn.Text = "OK";
            OK_btn.DialogResult = DialogResult.OK;
            OK_btn.SetBounds(446, 360, 80, 25);
            Cancel_btn.Text = "Cancel";
            Cancel_btn.DialogResult = DialogResult.Cancel;
            Cancel_btn.SetBounds(538, 360, 80, 25);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Controls.Add(OK_btn);
            Controls.Add(Cancel_btn);
            AcceptButton = OK_btn;
            CancelButton = Cancel_btn;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(634, 398);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select";
            ResumeLayout(false);
        }
    }
}
