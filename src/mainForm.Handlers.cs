/*
 * Drives the main form's meter settings and the serial exchanges behind them. Choosing a setting
 * in comboBox1 sets which input is shown. save_btn_Click queues the choice in w_cmd as a
 * "code;value1;value2;index" string, button2_Click removes it, and ShowSavemodeItem lists the
 * queue. Outgoing traffic is built by the step methods: sign-on (step1), option select (step2),
 * password (step003), register reads framed by Frame with addresses from Register (step4, step04),
 * and setting writes (step004). Replies collect in rcvBytes until ReplyIsWhole accepts them. The
 * fields strValue1, strValue2 and intValue are shared by the queue handlers and step004, and
 * timeCount is shared by both timeout timers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System;

namespace IEC1107C_4P
{
	public partial class mainForm : Form
    {
		/// <summary>
		/// timerOut_Tick Method
		/// </summary>
		/// <returns>void</returns>
		/// <param name="sender">sender</param>
		/// <param name="e">System.EventArgs</param>
        private void timerOut_Tick(object sender, System.EventArgs e)
        {
            // timeCount is shared with timer1_Tick. getadd_btn_Click resets it to 0 before
            // starting this timer, so the exchange is abandoned on the 21st tick unless something
            // stops the timer first.
            timeCount++;
            if (timeCount > 20)
            {
                // Re-enables the four buttons that Ctrl_Btn(false) disabled when the exchange
                // began, then stops the timer and resets the counter so the next start counts from
                // zero.
                Ctrl_Btn(true);
                timerOut.Stop();
                timeCount = 0;
                
                System.Windows.Forms.MessageBox.Show(zhuBack[39]);
            }
        }

        void timer1_Tick(object sender, System.EventArgs e)
        {
            // Same shared counter, but with a much shorter limit: writeall_btn_Click starts it at
            // 0, so the third tick (timeCount 3) gives up.
            timeCount++;
            if (timeCount > 2) {
                Ctrl_Btn(true);
                timer1.Stop();
                timeCount = 0;
                
                System.Windows.Forms.MessageBox.Show(zhuBack[39]);
            }
        }

        void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // sets[4] opens a Display dialog below instead of queueing a value, so the queue
            // buttons are hidden for it and shown for every other choice.
            if (comboBox1.Text == sets[4])
            {
                clr_btn.Visible = false;
                save_btn.Visible = false;

                button2.Visible = false;
                button3.Visible = false;
            }
            else
            {
                clr_btn.Visible = true;
                save_btn.Visible = true;

                button2.Visible = true;
                button3.Visible = true;
            }


            // Clearing the edit box keeps text typed for the previous setting out of the entry
            // that save_btn_Click builds from set_edt.Text.
            set_edt.Text = "";
            if (comboBox1.Text == sets[1])
            {
                // Only sets[1] gets the 710-pixel-wide box; every other choice resets it to 352,
                // so switching away shrinks it again.
                groupBox2.Size = new System.Drawing.Size(710, 219);
            }
            else
            {
                groupBox2.Size = new System.Drawing.Size(352, 219);
            }
            if (comboBox1.Text == sets[0])
            {
                help_tb.Text = zhuBack[40];
                // MaxLength only caps typed or pasted input at 8 characters; it sets no lower
                // bound.
                set_edt.MaxLength = 8;
                set_edt.Visible = true;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = false;
                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[1])
            {
                help_tb.Text = zhuBack[41] + "\r" + zhuBack[42] + "\r" + zhuBack[43] + "\r" + zhuBack[44] + "\r" + zhuBack[45] + "\r" + zhuBack[46];
                // Versions 3 to 10 get the extra help line. Versions 1 and 2, and any value
                // outside 1–10, match no adding case and leave the text as built.
                switch (ChVer())
                {
                    case 1:
                        break;
                    case 2:
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        help_tb.Text += "\n11 => Total = forward - reverse (not cummulated, LED flashes cummulated)";
                        break;
                }
                set_edt.Visible = false;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = true;
                // These item texts are sent unchanged: save_btn_Click stores the chosen text as
                // strValue2, and step004 case 3 writes its ASCII bytes.
                sooutput_cb.Items.Clear();
                sooutput_cb.Items.Add("01");
                sooutput_cb.Items.Add("04");
                sooutput_cb.Items.Add("05");
                sooutput_cb.Items.Add("06");
                sooutput_cb.Items.Add("09");
                sooutput_cb.Items.Add("10");
                switch (ChVer())
                {
                    case 1:
                        break;
                    case 2:
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        sooutput_cb.Items.Add("11");
                        break;
                }

                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[2])
            {
                help_tb.Text = "";
                set_edt.Visible = false;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = true;
                sooutput_cb.Items.Clear();
                // Version 8 gets six values, others eight, so the same index means a different
                // value across versions. step004 case 4 sends the text with a '0' in front, so
                // "01000.00" goes out as "001000.00".
                if (ChVer() == 8)
                {
                    sooutput_cb.Items.Add("01000.00");
                    sooutput_cb.Items.Add("00100.00");
                    sooutput_cb.Items.Add("00010.00");
                    sooutput_cb.Items.Add("00001.00");
                    sooutput_cb.Items.Add("00000.10");
                    sooutput_cb.Items.Add("00000.01");
                }
                else
                {
                    sooutput_cb.Items.Add("10000.00");
                    sooutput_cb.Items.Add("02000.00");
                    sooutput_cb.Items.Add("01000.00");
                    sooutput_cb.Items.Add("00100.00");
                    sooutput_cb.Items.Add("00010.00");
                    sooutput_cb.Items.Add("00001.00");
                    sooutput_cb.Items.Add("00000.10");
                    sooutput_cb.Items.Add("00000.01");
                }

                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[3])
            {
                help_tb.Text = zhuBack[47] + "\r" + zhuBack[48] + "\r" + zhuBack[49] + "\r" + zhuBack[50];
                set_edt.MaxLength = 2;
                set_edt.Visible = true;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = false;
                write_btn.Visible = true;
            }
            else if (comboBox1.Text == "LCD Password")
            {
                help_tb.Text = "LCD Password is 4\rdigits\r\r0000~9999";
                set_edt.MaxLength = 4;
                set_edt.Visible = true;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = false;
                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[4])
            {
                help_tb.Text = "";
               
                set_edt.MaxLength = 3;
                set_edt.Visible = false;
                help_tb.Visible = false;
                label2.Visible = false;
                write_btn.Visible = false;
                sooutput_cb.Visible = false;
                // The port is closed before the display dialog opens and reopened whichever way
                // the dialog ends. If the address is invalid, no dialog opens and the port stays open.
                if (address_edt.Text.Length != 8)
                {
                    System.Windows.Forms.MessageBox.Show(zhuBack[10]);
                }
                else
                {
                    serialport.Close();
                    // This five-argument constructor is given the port name, the address, the
                    // meter version and TypeStr, whereas _4P_rbtn_CheckedChanged uses a
                    // four-argument form.
                    displ = new Display(rec_lab.Text, serialPort_cbb.Text, address_edt.Text, ChVer(),TypeStr);
                    if (displ.ShowDialog() == DialogResult.OK)
                    {
                        serialport.Open();
                       
                    }
                    else {
                        serialport.Open();
                    }
                }
            }
            else if (comboBox1.Text == sets[5])
            {
                help_tb.Text = "";
                set_edt.Visible = false;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = true;
                sooutput_cb.Items.Clear();
                // The list order is what gets sent: step004 case 8 turns index 0–5 into characters
                // '1'–'6'. For example, picking "2400" gives index 2, which is sent as 0x33.
                sooutput_cb.Items.Add("9600");
                sooutput_cb.Items.Add("4800");
                sooutput_cb.Items.Add("2400");
                sooutput_cb.Items.Add("1200");
                sooutput_cb.Items.Add("600");
                sooutput_cb.Items.Add("300");
                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[6])
            {
                // The help text depends on whether type_lb names M-bus. Either way the entry is
                // capped at three characters.
                if (type_lb.Text.Contains("M-bus"))
                    help_tb.Text = "Mbus ID is 3digits\r\r000~250";
                else
                    help_tb.Text = "Modbus ID is 3digits\r\r001~247";
                set_edt.MaxLength = 3;
                set_edt.Visible = true;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = false;
                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[7])
            {
                help_tb.Text = "";
                set_edt.Visible = false;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = true;
                sooutput_cb.Items.Clear();
                sooutput_cb.Items.Add(zhuBack[55]);
                sooutput_cb.Items.Add(zhuBack[56]);
                
                // The third entry exists only from version 8 on. Its index 2 becomes byte 0x33 in
                // step004 case 10.
                if (ChVer() >= 8)
                {
                    sooutput_cb.Items.Add("Odd");
                }

                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[8])
            {
                help_tb.Text = "";
                set_edt.Visible = false;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = true;
                sooutput_cb.Items.Clear();
                // The three entries' indices 0–2 are sent by step004 case 11 as '0', '1' and '2'.
                sooutput_cb.Items.Add(zhuBack[32]);
                sooutput_cb.Items.Add(zhuBack[33]);
                sooutput_cb.Items.Add(zhuBack[34]);

                write_btn.Visible = true;
            }
            else if (comboBox1.Text == "Set Tariff")
            {
                help_tb.Text = "";
                set_edt.Visible = false;
                help_tb.Visible = true;
                label2.Visible = false;
                sooutput_cb.Visible = true;
                sooutput_cb.Items.Clear();


                // T1 (index 0) is sent as '1' and T2 (index 1) as '2' by step004 case 17.
                sooutput_cb.Items.Add("T1");
                sooutput_cb.Items.Add("T2");


                write_btn.Visible = true;
            }
            else if (comboBox1.Text == sets[9])
            {


                // No value is needed; step004 case 15 sends the register with empty parentheses.
                set_edt.Visible = false;
                help_tb.Visible = false;
                label2.Visible = false;
                sooutput_cb.Visible = false;
                write_btn.Visible = true;
            }
            else if (comboBox1.Text == "Clear Powerdown Count")
            {

                // Also takes no value; step004 case 16 writes empty parentheses.
                set_edt.Visible = false;
                help_tb.Visible = false;
                label2.Visible = false;
                sooutput_cb.Visible = false;
                write_btn.Visible = true;
            }



        }
        void _4P_rbtn_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_4P_rbtn.Checked)
            {
                rec_lab.Text = " 4P ";
                // clearChoice 1 makes the next shibie_1P4P call uncheck the select dialog's boxes.
                clearChoice = 1;
                comboBox2.Enabled = true;
                comboBox1.Enabled = true;
                set_edt.Enabled = true;
                richTextBox1.Text = zhuBack[9];
                help_tb.Text = "";

                // Display is recreated with no port or address and version 0, unlike the full form
                // used when sets[4] is chosen.
                displ = new Display(rec_lab.Text, "", "", 0);

                               
            }
        }
        

        /// <summary>
        /// Rebuilds the read list (comboBox2), the settings list (comboBox1) and the select
        /// dialog's checkboxes from ChVer(), s2t and isV. It must run after those are known,
        /// because it reads them throughout.
        /// </summary>
        void shibie_1P4P()
        {
            rec_lab.Text = " 4P ";
            comboBox2.Items.Clear();
            comboBox2.Items.Add(readone[0]);
            comboBox2.Items.Add(readone[1]);
            comboBox2.Items.Add(readone[2]);
            comboBox2.Items.Add(readone[3]);
            comboBox2.Items.Add(readone[4]);
            comboBox2.Items.Add(readone[5]);
            comboBox2.Items.Add(readone[6]);
            comboBox2.Items.Add(readone[7]);
            comboBox2.Items.Add(readone[8]);
            comboBox2.Items.Add(readone[9]);
            comboBox2.Items.Add(readone[10]);
            comboBox2.Items.Add(readone[11]);
            comboBox2.Items.Add(readone[12]);
            comboBox2.Items.Add(readone[13]);
            comboBox2.Items.Add(readone[14]);
            // Inserted between readone[14] and readone[15], so on version 10 and later every later
            // item sits one position further down.
            if (ChVer() >= 10)
            {
                comboBox2.Items.Add("Total/L1/L2/L3Reactive power");
            }
            comboBox2.Items.Add(readone[15]);
            comboBox2.Items.Add(readone[16]);
            comboBox2.Items.Add(readone[17]);
            comboBox2.Items.Add(readone[18]);
            comboBox2.Items.Add(readone[19]);
            comboBox2.Items.Add(readone[20]);


            // s2t decides which optional items appear: 0 shows readone[21], [25] and [26]; 1 shows
            // none of them; 2 shows only [25] and [26]; 3 shows only [21].
            if ((s2t == 0) || (s2t == 3))
            {
                comboBox2.Items.Add(readone[21]);
            }
            comboBox2.Items.Add(readone[22]);
            comboBox2.Items.Add(readone[23]);
            comboBox2.Items.Add(readone[24]);
            if ((s2t == 0) || (s2t == 2))
            {

                comboBox2.Items.Add(readone[25]);
                comboBox2.Items.Add(readone[26]);
            }
            // readone[30] goes in before readone[27] when isV is 1, so with it the last three
            // items shift by one.
            if (isV == 1)
            {
                comboBox2.Items.Add(readone[30]);
            }
            comboBox2.Items.Add(readone[27]);
            comboBox2.Items.Add(readone[28]);
            comboBox2.Items.Add(readone[29]);


            if (ChVer() >= 9)
            {
                comboBox2.Items.Add("Quadrant");
                comboBox2.Items.Add("Powerdown Count");
                comboBox2.Items.Add("Set Tariff");
            }
            if (ChVer() >= 10)
            {
                comboBox2.Items.Add("LCD Password");

            }

            // sets[5] and sets[6] are offered only when s2t is 0 or 2, and sets[7] only when isV
            // is 1. A setting missing here cannot be picked, so save_btn_Click never queues it.
            comboBox1.Items.Clear();

            comboBox1.Items.Add(sets[0]);
            comboBox1.Items.Add(sets[1]);
            comboBox1.Items.Add(sets[2]);
            comboBox1.Items.Add(sets[3]);
            comboBox1.Items.Add(sets[4]);
            if ((s2t == 0) || (s2t == 2))
            {
                comboBox1.Items.Add(sets[5]);
                comboBox1.Items.Add(sets[6]);
            }
            if (isV == 1)
            {
                comboBox1.Items.Add(sets[7]);
            }
            comboBox1.Items.Add(sets[8]);
            comboBox1.Items.Add(sets[9]);

            if (ChVer() >= 9)
            {
                comboBox1.Items.Add("Clear Powerdown Count");
                comboBox1.Items.Add("Set Tariff");
            }
            if (ChVer() >= 10)
            {
                comboBox1.Items.Add("LCD Password");
            }


            #region SELECT CODE
            // checkBox7 to checkBox12 reuse the texts of checkBox1 to checkBox6 (readmore[0]–[5]).
            // From checkBox13 on, the readmore index runs six behind the box number.
            select.checkBox1.Text = readmore[0];
            select.checkBox2.Text = readmore[1];
            select.checkBox3.Text = readmore[2];
            select.checkBox4.Text = readmore[3];
            select.checkBox5.Text = readmore[4];
            select.checkBox6.Text = readmore[5];
            select.checkBox7.Text = readmore[0];
            select.checkBox8.Text = readmore[1];
            select.checkBox9.Text = readmore[2];
            select.checkBox10.Text = readmore[3];
            select.checkBox11.Text = readmore[4];
            select.checkBox12.Text = readmore[5];
            select.checkBox13.Text = readmore[6];
            select.checkBox14.Text = readmore[7];
            select.checkBox15.Text = readmore[8];
            select.checkBox16.Text = readmore[9];
            select.checkBox17.Text = readmore[10];
            select.checkBox18.Text = readmore[11];
            select.checkBox19.Text = readmore[12];
            select.checkBox20.Text = readmore[13];
            // Boxes hidden here keep their text and checked state; only Visible changes.
            if ((s2t == 0) || (s2t == 3))
            {
                select.checkBox21.Text = readmore[14];
                select.checkBox21.Visible = true;
            }
            else
            {
                select.checkBox21.Visible = false;

            }
            select.checkBox22.Text = readmore[15];
            select.checkBox23.Text = readmore[16];
            select.checkBox24.Text = readmore[17];




            // For an s2t outside 0–3, neither branch runs, so checkBox25 and checkBox26 keep
            // whatever visibility they had.
            if ((s2t == 0) || (s2t == 2))
            {
                select.checkBox25.Visible = true;
                select.checkBox26.Visible = true;

                select.checkBox25.Text = readmore[18];
                select.checkBox26.Text = readmore[19];

            }

            else if ((s2t == 1) || (s2t == 3))
            {
                select.checkBox25.Visible = false;
                select.checkBox26.Visible = false;
            }
            select.checkBox27.Text = readmore[20];
            select.checkBox28.Text = readmore[21];
            select.checkBox27.Visible = true;
            select.checkBox28.Visible = true;
            select.checkBox29.Text = readmore[22];
            if (isV == 1)
            {
                select.checkBox30.Visible = true;

                select.checkBox30.Text = readmore[23];
            }
            else
            {
                select.checkBox30.Visible = false;
            }
            select.checkBox31.Text = readmore[24];
            // Only visibility is set for checkBox32 to checkBox36 here; their texts come from
            // elsewhere.
            if (ChVer() >= 9)
            {
                select.checkBox32.Visible = true;
                select.checkBox33.Visible = true;
                select.checkBox34.Visible = true;
            }
            else
            {
                select.checkBox32.Visible = false;
                select.checkBox33.Visible = false;
                select.checkBox34.Visible = false;
            }
            if (ChVer() >= 10)
            {
                select.checkBox35.Visible = true;
                select.checkBox36.Visible = true;
            }
            else
            {
                select.checkBox35.Visible = false;
                select.checkBox36.Visible = false;
            }
            choose_btn.Enabled = true;
            // When clearChoice is 1, all the select checkboxes are cleared so that a new meter starts with
            // no items chosen.
            if (clearChoice == 1)
            {
                select.checkBox1.Checked = false;
                select.checkBox2.Checked = false;
                select.checkBox3.Checked = false;
                select.checkBox4.Checked = false;
                select.checkBox5.Checked = false;
                select.checkBox6.Checked = false;
                select.checkBox7.Checked = false;
                select.checkBox8.Checked = false;
                select.checkBox9.Checked = false;
                select.checkBox10.Checked = false;
                select.checkBox11.Checked = false;
                select.checkBox12.Checked = false;
                select.checkBox13.Checked = false;
                select.checkBox14.Checked = false;
                select.checkBox15.Checked = false;
                select.checkBox16.Checked = false;
                select.checkBox17.Checked = false;
                select.checkBox18.Checked = false;
                select.checkBox19.Checked = false;
                select.checkBox20.Checked = false;
                select.checkBox21.Checked = false;
                select.checkBox22.Checked = false;
                select.checkBox23.Checked = false;
                select.checkBox24.Checked = false;
                select.checkBox25.Checked = false;
                select.checkBox26.Checked = false;
                select.checkBox27.Checked = false;
                select.checkBox28.Checked = false;
                select.checkBox29.Checked = false;
                select.checkBox30.Checked = false;
                select.checkBox32.Checked = false;
                select.checkBox33.Checked = false;
                select.checkBox34.Checked = false;
                select.checkBox35.Checked = false;
                select.checkBox36.Checked = false;
            }
            #endregion
        }

        private void getadd_btn_Click(object sender, System.EventArgs e)
        {
            // Raddr 1 makes step1 send the sign-on without an address, since the address is what
            // is being read.
            Raddr = 1;
            _4P_rbtn.Checked = false;
            rec_lab.Text = "---";
            type_lb.Text = "---";
            ver_lb.Text = "---";
            address_edt.ForeColor = Color.Red;
            address_edt.Text = "Waiting...";

            t_cmd.Clear();
            // step4 swaps 29 for 31, and Register(31) gives "0030". This is the same register that
            // step004 case 1 writes for sets[0].
            readOnceCode = 29;
            // Buttons stay disabled until timerOut_Tick gives up or the reply handling re-enables
            // them.
            Ctrl_Btn(false);

            timeCount = 0;
            timerNo = 0;
            timerOut.Start();

            // flowNo and _vernum are set before step1 sends, because a reply can arrive on the
            // serial event thread as soon as the request goes out.
            flowNo = 5;
            _vernum=0;
            step1();

        }

        void lang_cb_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only stores the selection; nothing here reloads texts.
            defaultLang = lang_cb.Text;
        }
      
		/// <summary>
		/// sooutput_cb_SelectedIndexChanged Method
		/// </summary>
		/// <returns>void</returns>
		/// <param name="sender">sender</param>
		/// <param name="e">System.EventArgs</param>
        private void sooutput_cb_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

		/// <summary>
		/// DataSave_Click Method
		/// </summary>
		/// <returns>void</returns>
		/// <param name="sender">sender</param>
		/// <param name="e">System.EventArgs</param>
        private void DataSave_Click(object sender, System.EventArgs e)
        {
            // An empty box (length 0) is reported and nothing is written.
            if (returnDataBox.Text.Length<1)
            {
                System.Windows.Forms.MessageBox.Show("The Data is null.\nIt doesn't need to be saved.");
            }
            else
            {
                SaveFileDialog file = new SaveFileDialog();
                file.Filter = "TXT|*.txt";
                // The dialog proposes the meter address as the file name.
                file.FileName = address_edt.Text;
                if (file.ShowDialog() == DialogResult.OK)
                {
                    // A blank name after OK stops here; Cancel returns in the else below, so
                    // Savemethod runs only with a non-blank name.
                    if (file.FileName.Trim() == "")
                    {

                        MessageBox.Show("File name couldn't be null!");
                        return;
                    }
                }
                else return;
                Savemethod(file.FileName, returnDataBox);
            }

        }
        /// <summary>
        /// saveMethod
        /// </summary>
        /// <param name="path"></param>
        /// <param name="DataBox"></param>
        private void Savemethod(string path, RichTextBox DataBox)
        {
            // Splitting on '\n' leaves a trailing empty element when the text ends with a newline.
            // For example, "a\nb\n" gives "a", "b" and "".
            string[] str = DataBox.Text.Split('\n');
            // Create makes or empties the file and closes its handle, so the StreamWriter below
            // can open the same path.
            System.IO.File.Create(path).Close();
            using (System.IO.StreamWriter writer = new StreamWriter(path))
            {
                writer.Write("");
                for (int i = 0; i < str.Length; i++)
                {

                    // WriteLine ends every element with the platform newline, so the example above
                    // yields three lines, the last one blank.
                    writer.WriteLine(str[i]);
                }
            }

            // After writing, the file is handed to Process.Start so it is opened for viewing.
            if (System.IO.File.Exists(path)) System.Diagnostics.Process.Start(path);
        }
        

       
      
        void mainForm_Load(object sender, System.EventArgs e)
        {
           
        }
        //串口下拉框单击
        void serialPort_cbb_Click(object sender, System.EventArgs e)
        {
            // The port list is rescanned on every click, so ports plugged in after start-up
            // appear.
            getports();//扫描端口

           
        }



        void mainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (serialport.IsOpen)
            {
           
                // Closing with the port open reuses the connect button's handler with null
                // EventArgs, so that handler must not read e.
                serialConn_btn_Click(serialConn_btn, null);
            }
      
        }





        void button1_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and returns Yes to
            // the caller.
            DialogResult = DialogResult.Yes;
        }

        void save_btn_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex -1 means nothing is chosen.
            if (comboBox1.SelectedIndex == -1)
            {
                System.Windows.Forms.MessageBox.Show(zhuBack[11]);
                return;
            }

          

            // Input is validated before any mapping, so an invalid value never reaches w_cmd.
            if (!inputCheck()) {
                return;
            }
            // Maps the chosen setting's text to the code that step004 switches on. sets[4], and
            // any text not listed, ends in the else branch and queues nothing.
            if (comboBox1.Text == sets[0])
                settingCode = 1;
            else if (comboBox1.Text == sets[1])
                settingCode = 3;
            else if (comboBox1.Text == sets[2])
                settingCode = 4;
            else if (comboBox1.Text == sets[3])
                settingCode = 6;
            else if (comboBox1.Text == sets[5])
                settingCode = 8;
            else if (comboBox1.Text == sets[6])
                settingCode = 9;
            else if (comboBox1.Text == sets[7])
                settingCode = 10;
            else if (comboBox1.Text == sets[8])
                settingCode = 11;
            else if (comboBox1.Text == "Clear Powerdown Count")
                settingCode = 16;
            else if (comboBox1.Text == "Set Tariff")
                settingCode = 17;
            else if (comboBox1.Text == "LCD Password")
                settingCode = 18;
            else if (comboBox1.Text == sets[9])
                settingCode = 15;
            else
            {
                return;
            }

            // strValue1 comes from the edit box, while strValue2 and intValue come from the option
            // list; intValue is -1 when no option is chosen.
            strValue1 = set_edt.Text;
            strValue2 = sooutput_cb.Text;
            intValue = sooutput_cb.SelectedIndex;

            // For example, choosing sets[5] with "2400" (index 2) and an empty edit box gives
            // "8;;2400;2".
            string s = settingCode.ToString() + ";" + strValue1 + ";" + strValue2 + ";" + intValue.ToString();
            // At most one existing entry with the same code is removed. The break right after
            // Remove is needed, because continuing a foreach over a list just changed would throw
            // InvalidOperationException.
            foreach (string ss in w_cmd)
            {
                if (settingCode.ToString() != ss.Split(';')[0])
                {
                    continue;
                }
                else
                {
                    w_cmd.Remove(ss);
                    break;
                }
            }
            
            // Adding after the removal keeps one entry per code, placed at the end of the queue.
            w_cmd.Add(s);
            ShowSavemodeItem(w_cmd);

          

        }

        /// <summary>
        /// Redraws the queue in SModeDataBox and switches to the second tab. It parses every entry
        /// into the shared fields strValue1, strValue2 and intValue, so afterwards they hold the
        /// last entry's values.
        /// </summary>
        private void ShowSavemodeItem(List<string> w_cmd)
        {
            SModeDataBox.Clear();
            if (tabControl1.SelectedIndex != 1)
            {
                tabControl1.SelectedIndex = 1;
            }
            string ss11 = "";

            SModeDataBox.AppendText(ss11);
            foreach (string s11 in w_cmd)
            {
                // Each entry is preceded by a newline, so the listing starts with an empty line.
                SModeDataBox.AppendText("\n");
                // Overwrites the shared fields that step004() reads. Calling this method changes
                // what a following step004() call would send. A malformed entry makes
                // Convert.ToInt32 throw FormatException.
                int uu = Convert.ToInt32(s11.Split(';')[0]);
                strValue1 = s11.Split(';')[1];
                strValue2 = s11.Split(';')[2];
                intValue = Convert.ToInt32(s11.Split(';')[3]);

                // Codes without a case here add only the preceding newline.
                switch (uu)
                {
                    case 1:
                        ss11 = sets[0] + ":  " + strValue1;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 3:
                        ss11 = sets[1] + ":  " + strValue2;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 4:
                        ss11 = sets[2] + ":  " + strValue2;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 6:
                        ss11 = sets[3] + ":  " + strValue1;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 8:
                        ss11 = sets[5] + ":  " + strValue2;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 9:
                        ss11 = sets[6] + ":  " + strValue1;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 18:
                        ss11 = "LCD Password:  " + strValue1;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 10:
                        ss11 = sets[7] + ":  " + strValue2;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 11:
                        ss11 = sets[8] + ":  " + strValue2;
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 15:
                        ss11 = sets[9];
                        SModeDataBox.AppendText(ss11);
                        break;
                    case 16:
                        ss11 = "Clear Powerdown Count";
                        SModeDataBox.AppendText(ss11);
                        break;

                    case 17:
                        ss11 = "Set Tariff:" + strValue2;
                        SModeDataBox.AppendText(ss11);
                        break;
                }
            }
        }

        private void serialport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // DataReceived runs on a SerialPort worker thread; it reads whatever has arrived so
            // far, which may be part of a reply.
            byte[] buf = new byte[serialport.BytesToRead];
            serialport.Read(buf, 0, buf.Length);
            rcvBytes.AddRange(buf);
            // An incomplete reply stays in rcvBytes and is completed by later events.
            if (ReplyIsWhole(rcvBytes))
            {
                byte[] reply = rcvBytes.ToArray();
                // The buffer is cleared before DataProcess runs, so the next reply starts from an
                // empty list.
                rcvBytes.Clear();
                DataProcess(reply, reply.Length);
            }
        }

        /// <summary>
        /// A reply is whole when it is a "/" line ending in LF, one ACK or NAK byte, or a frame
        /// whose last byte but one is ETX (its last byte is the BCC).
        /// </summary>
        internal static bool ReplyIsWhole(List<byte> rcv)
        {
            // An empty list matches none of the three tests and returns false. A single 0x06
            // returns true, and a frame ending in ETX followed by its BCC returns true.
            int n = rcv.Count;
            return (n > 1 && rcv[0] == 0x2F && rcv[n - 1] == 0x0A)
                || (n == 1 && (rcv[0] == 0x06 || rcv[0] == 0x15))
                || (n > 1 && rcv[n - 2] == 0x03);
        }

        /// <summary>
        /// SOH command STX data ETX BCC, the BCC being the XOR of every byte after SOH.
        /// </summary>
        internal static byte[] Frame(string command, string data)
        {
            // Example: Frame("R1", "0030()") gives 01, 'R', '1', 02, "0030()", 03, then the BCC
            // 0x60.
            List<byte> frame = new List<byte> { 0x01 };
            frame.AddRange(Encoding.ASCII.GetBytes(command));
            frame.Add(0x02);
            frame.AddRange(Encoding.ASCII.GetBytes(data));
            frame.Add(0x03);
            byte bcc = 0;
            // Starting at index 1 leaves SOH out of the BCC, while STX and ETX are included, as in
            // the 0x60 worked above.
            for (int i = 1; i < frame.Count; i++)
            {
                bcc ^= frame[i];
            }
            frame.Add(bcc);
            return frame.ToArray();
        }

        /// <summary>
        /// The register that a read code of listCode reads: four characters, each 0x30 plus one hex
        /// digit. Settings are read from the registers that step004(string) writes; any other
        /// code n reads 0x1000 + 0x10 * n, and a phase total the register after its phase's.
        /// </summary>
        internal static string Register(int code)
        {
            // A code with no case maps to 0x1000 + 0x10 * code. Code 5, for instance, gives 0x1050
            // and therefore "1050".
            int reg;
            switch (code)
            {
                case 19: reg = 0x00D0; break;
                case 20: reg = 0x00E0; break;
                case 23: reg = 0x0110; break;
                case 25: reg = 0x0131; break;
                case 26: reg = 0x0140; break;
                case 28: reg = 0x0190; break;
                case 29: reg = 0x0170; break;
                case 30: reg = 0x01B0; break;
                case 31: reg = 0x0030; break;
                case 32: reg = 0x01D0; break;
                case 34: reg = 0x01F0; break;
                case 35: reg = 0x0210; break;
                case 333: reg = 0x1031; break;
                case 444: reg = 0x1041; break;
                case 555: reg = 0x1051; break;
                case 999: reg = 0x1091; break;
                case 101010: reg = 0x10A1; break;
                case 111111: reg = 0x10B1; break;
                default: reg = 0x1000 + 0x10 * code; break;
            }
            // Each hex digit, most significant first, becomes 0x30 plus its value, so 10–15 become
            // ':' to '?' rather than 'A'–'F'. 0x00D0 gives "00=0". Only the low 16 bits of reg are
            // encoded.
            char[] digits = new char[4];
            for (int i = 0; i < 4; i++)
            {
                digits[i] = (char)(0x30 + ((reg >> (12 - 4 * i)) & 0xF));
            }
            return new string(digits);
        }

        private void Send(byte[] buf)
        {
            // Writes the whole buffer in one call and does not wait for a reply.
            serialport.Write(buf, 0, buf.Length);
        }

        /// <summary>
        /// Sign-on: "/?" address "!" CR LF, with no address while the address itself is read.
        /// </summary>
        private void step1()
        {
            // With Raddr 1 this sends "/?!" CR LF; otherwise the 8-character address from
            // address_edt goes between "/?" and "!".
            Send(Encoding.ASCII.GetBytes("/?" + (Raddr == 1 ? "" : address_edt.Text) + "!\r\n"));
        }

        private void step01()
        {
            // step01 and step001 send the same sign-on as step1 and differ only in name.
            step1();
        }

        private void step001()
        {
            step1();
        }

        /// <summary>
        /// Option select: ACK, protocol 0, 4800 baud (4), programming mode (1), CR LF.
        /// </summary>
        private void step2()
        {
            Send(new byte[] { 0x06, 0x30, 0x34, 0x31, 0x0D, 0x0A });
        }

        private void step02()
        {
            // step02 and step002 repeat step2's option select unchanged.
            step2();
        }

        private void step002()
        {
            step2();
        }

        private void step04()
        {
            // Reads the register for listCode directly, without the swap that step4 applies to
            // readOnceCode.
            Send(Frame("R1", Register(listCode) + "()"));
        }

        private void step4()
        {
            // Read once numbers four items otherwise than Read: its 29, 31, 32 and 33 are 31, 29,
            // 33 and 32 there.
            int code = readOnceCode == 29 ? 31 : readOnceCode == 31 ? 29 : readOnceCode == 32 ? 33 : readOnceCode == 33 ? 32 : readOnceCode;
            Send(Frame("R1", Register(code) + "()"));
        }

        private void step003()
        {
            // The password box text is sent inside parentheses as the data of a P1 frame.
            Send(Frame("P1", "(" + password_edt.Text + ")"));
        }

        private void step004()
        {
            // Rebuilds an entry string from the shared fields at call time. Whatever
            // ShowSavemodeItem or save_btn_Click last left there is what gets written.
            step004(settingCode + ";" + strValue1 + ";" + strValue2 + ";" + intValue);
        }

        private static bool byteEquals(byte[] a, byte[] b)
        {
            // Compares element by element; LINQ's SequenceEqual throws ArgumentNullException when
            // either array is null.
            return a.SequenceEqual(b);
        }

        /// <summary>
        /// The text for one LCD display-item digit.
        /// </summary>
        private string flag(int digit)
        {
            // Only 1 selects zhuBack[24]; every other digit value selects zhuBack[25].
            return digit == 1 ? zhuBack[24] : zhuBack[25];
        }

        private void step004(string str)
        {
            // Splits the "code;value1;value2;index" format that save_btn_Click builds, and writes
            // the parts back into the shared fields. A non-numeric code or index makes
            // Convert.ToInt32 throw.
            int kt = Convert.ToInt32(str.Split(';')[0]);
            strValue1 = str.Split(';')[1];
            strValue2 = str.Split(';')[2];
            intValue = Convert.ToInt32(str.Split(';')[3]);
            ArrayList _t;
            _t = new ArrayList();
            //01 57 31 02
            _t.AddRange(new byte[] { 0x01, 0x57, 0x31, 0x02 });
            // Each case appends four register characters, encoded the way Register encodes them,
            // then '(' and the value. The ')' and ETX are added after the switch.
            switch (kt)
            {

                case 1:
                    // "0030" equals Register(31), the register that getadd_btn_Click reads back,
                    // so the value in set_edt is written to the register the address is read from.
                    _t.AddRange(new byte[] { 0x30, 0x30, 0x33, 0x30, 0x28 });

                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue1));

                    break;
                case 2:
                    _t.AddRange(new byte[] { 0x30, 0x30, 0x34, 0x30, 0x28 });

                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue1));

                    break;
                case 3:
                    // "00=0" is register 0x00D0, the one Register(19) reads.
                    _t.AddRange(new byte[] { 0x30, 0x30, 0x3d, 0x30, 0x28 });

                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue2));
                    break;

                case 4:
                    // A '0' is prepended to the chosen text, so an 8-character item becomes 9
                    // characters inside the parentheses.
                    _t.AddRange(new byte[] { 0x30, 0x30, 0x3e, 0x30, 0x28, 0x30 });
                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue2));
                    break;
                case 5:
                    _t.AddRange(new byte[] { 0x30, 0x30, 0x3f, 0x30, 0x28 });
                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue1));
                    break;
                case 6:
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x31, 0x30, 0x28 });
                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue1));
                    break;
                case 8:
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x33, 0x31, 0x28 });
                    // Option index 0–5 becomes '1'–'6'. Any other index, including -1, adds
                    // nothing between the parentheses.
                    if (intValue == 0)
                    {
                        _t.AddRange(new byte[] { 0x31 });
                    }
                    else if (intValue == 1)
                    {
                        _t.AddRange(new byte[] { 0x32 });
                    }
                    else if (intValue == 2)
                    {
                        _t.AddRange(new byte[] { 0x33 });
                    }
                    else if (intValue == 3)
                    {
                        _t.AddRange(new byte[] { 0x34 });
                    }
                    else if (intValue == 4)
                    {
                        _t.AddRange(new byte[] { 0x35 });
                    }
                    else if (intValue == 5)
                    {
                        _t.AddRange(new byte[] { 0x36 });
                    }
                    break;
                case 9:
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x34, 0x30, 0x28 });
                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue1));
                    break;
                case 18:
                    _t.AddRange(new byte[] { 0x30, 0x32, 0x31, 0x30, 0x28 });
                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue1));
                    break;
                case 10://01 30 31 3B 30 28 39 29 
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x3B, 0x30, 0x28 });
                    // Index 0–2 becomes '1'–'3'; index 2 exists only on version 8 and later, where
                    // "Odd" is listed.
                    if (intValue == 0)
                    {
                        _t.AddRange(new byte[] { 0x31 });
                    }
                    else if (intValue == 1)
                    {
                        _t.AddRange(new byte[] { 0x32 });
                    }
                    else if (intValue == 2)
                    {
                        _t.AddRange(new byte[] { 0x33 });
                    }
                    break;
                case 11://01 30 31 37 30 28 39 29
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x37, 0x30, 0x28 });

                    // Unlike case 10, the index is sent as is: 0–2 become '0'–'2'.
                    if (intValue == 0)
                    {
                        _t.AddRange(new byte[] { 0x30 });
                    }
                    else if (intValue == 1)
                    {
                        _t.AddRange(new byte[] { 0x31 });
                    }
                    else if (intValue == 2)
                    {
                        _t.AddRange(new byte[] { 0x32 });
                    }
                    break;
                case 12://01 30 31 38 30 28 30 32 32 35 33 37 39 30 37 29
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x38, 0x30, 0x28 });


                    _t.AddRange(System.Text.Encoding.ASCII.GetBytes(strValue1));
                    break;
                case 15:
                    // Cases 15 and 16 carry no value, so the frame holds just the register and
                    // "()".
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x39, 0x30, 0x28 });
                    break;
                case 16:
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x3D, 0x30, 0x28 });
                    break;
                case 17:
                    _t.AddRange(new byte[] { 0x30, 0x31, 0x3F, 0x30, 0x28 });
                    // Only indices 0 and 1 exist in the Set Tariff list, sent as '1' and '2'.
                    if (intValue == 0)
                    {
                        _t.AddRange(new byte[] { 0x31 });
                    }
                    else if (intValue == 1)
                    {
                        _t.AddRange(new byte[] { 0x32 });
                    }
                    
                    break;
                case 22:
                    _t.AddRange(new byte[] { 0x30, 0x30, 0x3F, 0x30, 0x28 });
                    // Index 0–3 maps to 0x3B, 0x3C, 0x31 and 0x32; any other index adds nothing.
                    if (intValue == 0)
                    {
                        _t.AddRange(new byte[] { 0x3B });
                    }
                    else if (intValue == 1)
                    {
                        _t.AddRange(new byte[] { 0x3C });
                    }
                    else if (intValue == 2)
                    {
                        _t.AddRange(new byte[] { 0x31 });
                    }
                    else if (intValue == 3)
                    {
                        _t.AddRange(new byte[] { 0x32 });
                    }
                    break;
            }
            // Every frame is closed with ')' and ETX. A kt with no case gets them straight after
            // STX.
            _t.AddRange(new byte[] { 0x29, 0x03 });
            // XOR(_t) supplies the frame's final byte from the list built so far.
            _t.Add(XOR(_t));
            // ToArray(typeof(byte)) needs every element to be a byte. The arrays and GetBytes
            // results added above are, and the XOR result must be too.
            byte[] buf = (byte[])_t.ToArray(typeof(byte));
            serialport.Write(buf, 0, buf.Length);
        }

        private void clr_btn_Click(object sender, System.EventArgs e)
        {
            // Empties the whole queue; the redraw then shows an empty box on the second tab.
            w_cmd.Clear();
            ShowSavemodeItem(w_cmd);
        }

        void writeall_btn_Click(object sender, System.EventArgs e)
        {

            // The redraw also leaves the last queued entry in the shared fields.
            ShowSavemodeItem(w_cmd);
            // ww_cmd is a snapshot, so editing w_cmd while writing does not change the list being
            // sent.
            ww_cmd.Clear();
            ww_cmd.AddRange(w_cmd);
            // Raddr 0 makes step001 include the address. Raddr and saveall are set before the
            // address check, so they stay changed even when the write is refused.
            Raddr = 0;
            saveall = true;
            if (address_edt.Text.Length != 8)
            {
                System.Windows.Forms.MessageBox.Show(zhuBack[10]);
            }
            else
            {
                // An empty queue is refused before the timer starts, so the buttons stay enabled.
                if (ww_cmd.Count == 0) {
                    System.Windows.Forms.MessageBox.Show("Please choose command into save mode");
                    return;
                }
                // timer1 with timeCount 0 gives the exchange three ticks before timer1_Tick gives
                // up.
                timerNo = 1;
                timeCount = 0;
                timer1.Start();
                Ctrl_Btn(false);

                // flowNo is set before the first send so a quick reply finds it in place.
                flowNo = 9;
                step001();
            }
        }
        /// <summary>
        /// Toggles only the four read and write buttons; the queue buttons are left as they are.
        /// </summary>
        private void Ctrl_Btn(bool bo)
        {
            read_1_btn.Enabled = bo;
            read_btn.Enabled = bo;
            write_btn.Enabled = bo;
            writeall_btn.Enabled = bo;
            
        }


        private void button2_Click(object sender, System.EventArgs e)
        {
            if (comboBox1.SelectedIndex == -1)
            {
                System.Windows.Forms.MessageBox.Show(zhuBack[11]);
                return;
            }

          
            // Uses the same text-to-code mapping as save_btn_Click but skips inputCheck, because
            // this only removes the queued entry with that code.
            if (comboBox1.Text == sets[0])
                settingCode = 1;
            else if (comboBox1.Text == sets[1])
                settingCode = 3;
            else if (comboBox1.Text == sets[2])
                settingCode = 4;
            else if (comboBox1.Text == sets[3])
                settingCode = 6;
            else if (comboBox1.Text == sets[5])
                settingCode = 8;
            else if (comboBox1.Text == sets[6])
                settingCode = 9;
            else if (comboBox1.Text == sets[7])
                settingCode = 10;
            else if (comboBox1.Text == sets[8])
                settingCode = 11;
            else if (comboBox1.Text == "Clear Powerdown Count")
                settingCode = 16;
            else if (comboBox1.Text == "Set Tariff")
                settingCode = 17;
            else if (comboBox1.Text == "LCD Password")
                settingCode = 18;
            else if (comboBox1.Text == sets[9])
                settingCode = 15;
            else
            {
                return;
            }

            // Removes at most one matching entry and breaks at once, since the foreach cannot
            // continue over the changed list. No match leaves the queue unchanged.
            foreach (string ss in w_cmd)
            {
                if (settingCode.ToString() != ss.Split(';')[0])
                {
                    continue;
                }
                else
                {
                    w_cmd.Remove(ss);
                    break;
                }
            }
            ShowSavemodeItem(w_cmd);

           

        }

        private void button3_Click(object sender, System.EventArgs e)
        {
            // Only redraws the queue, which also reloads the shared fields from its last entry.
            ShowSavemodeItem(w_cmd);
        }


       
      

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose (disposing true), not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
    }
}
