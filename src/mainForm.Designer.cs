namespace IEC1107C_4P
{
    partial class mainForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerOut = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.serialport = new System.IO.Ports.SerialPort();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.recognition_btn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.langtxt_lb = new System.Windows.Forms.ToolStripLabel();
            this.lang_cb = new System.Windows.Forms.ToolStripComboBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this._4P_rbtn = new System.Windows.Forms.RadioButton();
            this.rec_lab = new System.Windows.Forms.Label();
            this.type_lb = new System.Windows.Forms.Label();
            this.ver_lb = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.serial_gb = new System.Windows.Forms.GroupBox();
            this.serialPort_lab = new System.Windows.Forms.Label();
            this.serialPort_cbb = new System.Windows.Forms.ComboBox();
            this.serialConn_btn = new System.Windows.Forms.Button();
            this.login_gb = new System.Windows.Forms.GroupBox();
            this.address_lab = new System.Windows.Forms.Label();
            this.address_edt = new System.Windows.Forms.Label();
            this.getadd_btn = new System.Windows.Forms.Button();
            this.password_lab = new System.Windows.Forms.Label();
            this.password_edt = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.read_1_btn = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.choose_btn = new System.Windows.Forms.Button();
            this.read_btn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.set_edt = new System.Windows.Forms.TextBox();
            this.sooutput_cb = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.write_btn = new System.Windows.Forms.Button();
            this.save_btn = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.clr_btn = new System.Windows.Forms.Button();
            this.writeall_btn = new System.Windows.Forms.Button();
            this.help_tb = new System.Windows.Forms.RichTextBox();
            this.reData_gb = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.returnDataBox = new System.Windows.Forms.RichTextBox();
            this.DataSave = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.SModeDataBox = new System.Windows.Forms.RichTextBox();
            this.toolStrip1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.serial_gb.SuspendLayout();
            this.login_gb.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.reData_gb.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            //
            // timerOut
            //
            this.timerOut.Interval = 500;
            this.timerOut.Tick += new System.EventHandler(this.timerOut_Tick);
            //
            // timer1
            //
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            //
            // toolStrip1
            //
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recognition_btn,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.langtxt_lb,
            this.lang_cb});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(734, 25);
            //
            // recognition_btn
            //
            this.recognition_btn.Name = "recognition_btn";
            this.recognition_btn.Text = "Identify";
            this.recognition_btn.Visible = false;
            //
            // toolStripButton1
            //
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Visible = false;
            //
            // toolStripLabel1
            //
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Text = "IEC 62056-21 mode C";
            //
            // langtxt_lb
            //
            this.langtxt_lb.Name = "langtxt_lb";
            this.langtxt_lb.Text = "Language:";
            //
            // lang_cb
            //
            this.lang_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lang_cb.Items.AddRange(new object[] {
            "English4"});
            this.lang_cb.Name = "lang_cb";
            this.lang_cb.Size = new System.Drawing.Size(100, 25);
            this.lang_cb.SelectedIndex = 0;
            this.lang_cb.SelectedIndexChanged += new System.EventHandler(this.lang_cb_SelectedIndexChanged);
            //
            // groupBox7
            //
            this.groupBox7.Controls.Add(this._4P_rbtn);
            this.groupBox7.Controls.Add(this.rec_lab);
            this.groupBox7.Controls.Add(this.type_lb);
            this.groupBox7.Controls.Add(this.ver_lb);
            this.groupBox7.Location = new System.Drawing.Point(12, 32);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(230, 100);
            this.groupBox7.Text = "Meter module";
            //
            // _4P_rbtn
            //
            this._4P_rbtn.Location = new System.Drawing.Point(10, 18);
            this._4P_rbtn.Name = "_4P_rbtn";
            this._4P_rbtn.Size = new System.Drawing.Size(50, 22);
            this._4P_rbtn.Text = "4P";
            this._4P_rbtn.CheckedChanged += new System.EventHandler(this._4P_rbtn_CheckedChanged);
            //
            // rec_lab
            //
            this.rec_lab.Location = new System.Drawing.Point(66, 22);
            this.rec_lab.Name = "rec_lab";
            this.rec_lab.Size = new System.Drawing.Size(150, 16);
            this.rec_lab.Text = "---";
            //
            // type_lb
            //
            this.type_lb.Location = new System.Drawing.Point(10, 46);
            this.type_lb.Name = "type_lb";
            this.type_lb.Size = new System.Drawing.Size(210, 16);
            this.type_lb.Text = "---";
            //
            // ver_lb
            //
            this.ver_lb.Location = new System.Drawing.Point(10, 72);
            this.ver_lb.Name = "ver_lb";
            this.ver_lb.Size = new System.Drawing.Size(210, 16);
            this.ver_lb.Text = "---";
            //
            // panel1
            //
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel1.Location = new System.Drawing.Point(250, 37);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(230, 95);
            //
            // button1
            //
            this.button1.Location = new System.Drawing.Point(632, 37);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(90, 25);
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            //
            // serial_gb
            //
            this.serial_gb.Controls.Add(this.serialPort_lab);
            this.serial_gb.Controls.Add(this.serialPort_cbb);
            this.serial_gb.Controls.Add(this.serialConn_btn);
            this.serial_gb.Location = new System.Drawing.Point(12, 138);
            this.serial_gb.Name = "serial_gb";
            this.serial_gb.Size = new System.Drawing.Size(230, 84);
            this.serial_gb.Text = "Serial port";
            //
            // serialPort_lab
            //
            this.serialPort_lab.Location = new System.Drawing.Point(10, 24);
            this.serialPort_lab.Name = "serialPort_lab";
            this.serialPort_lab.Size = new System.Drawing.Size(50, 16);
            this.serialPort_lab.Text = "Port:";
            //
            // serialPort_cbb
            //
            this.serialPort_cbb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.serialPort_cbb.Location = new System.Drawing.Point(62, 21);
            this.serialPort_cbb.Name = "serialPort_cbb";
            this.serialPort_cbb.Size = new System.Drawing.Size(156, 21);
            this.serialPort_cbb.Click += new System.EventHandler(this.serialPort_cbb_Click);
            //
            // serialConn_btn
            //
            this.serialConn_btn.Location = new System.Drawing.Point(62, 50);
            this.serialConn_btn.Name = "serialConn_btn";
            this.serialConn_btn.Size = new System.Drawing.Size(110, 25);
            this.serialConn_btn.Text = "Connect";
            this.serialConn_btn.Click += new System.EventHandler(this.serialConn_btn_Click);
            //
            // login_gb
            //
            this.login_gb.Controls.Add(this.address_lab);
            this.login_gb.Controls.Add(this.address_edt);
            this.login_gb.Controls.Add(this.getadd_btn);
            this.login_gb.Controls.Add(this.password_lab);
            this.login_gb.Controls.Add(this.password_edt);
            this.login_gb.Location = new System.Drawing.Point(250, 138);
            this.login_gb.Name = "login_gb";
            this.login_gb.Size = new System.Drawing.Size(230, 84);
            this.login_gb.Text = "Meter";
            //
            // address_lab
            //
            this.address_lab.Location = new System.Drawing.Point(8, 24);
            this.address_lab.Name = "address_lab";
            this.address_lab.Size = new System.Drawing.Size(62, 16);
            this.address_lab.Text = "Address:";
            //
            // address_edt
            //
            this.address_edt.Location = new System.Drawing.Point(70, 24);
            this.address_edt.Name = "address_edt";
            this.address_edt.Size = new System.Drawing.Size(64, 16);
            this.address_edt.Text = "---";
            //
            // getadd_btn
            //
            this.getadd_btn.Enabled = false;
            this.getadd_btn.Location = new System.Drawing.Point(136, 19);
            this.getadd_btn.Name = "getadd_btn";
            this.getadd_btn.Size = new System.Drawing.Size(86, 25);
            this.getadd_btn.Text = "Get address";
            this.getadd_btn.Click += new System.EventHandler(this.getadd_btn_Click);
            //
            // password_lab
            //
            this.password_lab.Location = new System.Drawing.Point(8, 56);
            this.password_lab.Name = "password_lab";
            this.password_lab.Size = new System.Drawing.Size(62, 16);
            this.password_lab.Text = "Password:";
            //
            // password_edt
            //
            this.password_edt.Location = new System.Drawing.Point(70, 52);
            this.password_edt.MaxLength = 8;
            this.password_edt.Name = "password_edt";
            this.password_edt.Size = new System.Drawing.Size(80, 20);
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.groupBox6);
            this.groupBox1.Location = new System.Drawing.Point(12, 228);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(468, 146);
            this.groupBox1.Text = "Read";
            //
            // groupBox5
            //
            this.groupBox5.Controls.Add(this.comboBox2);
            this.groupBox5.Controls.Add(this.read_1_btn);
            this.groupBox5.Location = new System.Drawing.Point(8, 18);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(220, 120);
            this.groupBox5.Text = "Read once";
            //
            // comboBox2
            //
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Enabled = false;
            this.comboBox2.Location = new System.Drawing.Point(8, 24);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(204, 21);
            //
            // read_1_btn
            //
            this.read_1_btn.Enabled = false;
            this.read_1_btn.Location = new System.Drawing.Point(8, 56);
            this.read_1_btn.Name = "read_1_btn";
            this.read_1_btn.Size = new System.Drawing.Size(100, 25);
            this.read_1_btn.Text = "Read";
            this.read_1_btn.Click += new System.EventHandler(this.read_1_btn_Click);
            //
            // groupBox6
            //
            this.groupBox6.Controls.Add(this.richTextBox1);
            this.groupBox6.Controls.Add(this.choose_btn);
            this.groupBox6.Controls.Add(this.read_btn);
            this.groupBox6.Location = new System.Drawing.Point(236, 18);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(224, 120);
            this.groupBox6.Text = "Read list";
            //
            // richTextBox1
            //
            this.richTextBox1.Location = new System.Drawing.Point(8, 18);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(208, 64);
            //
            // choose_btn
            //
            this.choose_btn.Enabled = false;
            this.choose_btn.Location = new System.Drawing.Point(8, 88);
            this.choose_btn.Name = "choose_btn";
            this.choose_btn.Size = new System.Drawing.Size(100, 25);
            this.choose_btn.Text = "Choose";
            this.choose_btn.Click += new System.EventHandler(this.choose_btn_Click);
            //
            // read_btn
            //
            this.read_btn.Enabled = false;
            this.read_btn.Location = new System.Drawing.Point(116, 88);
            this.read_btn.Name = "read_btn";
            this.read_btn.Size = new System.Drawing.Size(100, 25);
            this.read_btn.Text = "Read";
            this.read_btn.Click += new System.EventHandler(this.read_btn_Click);
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.comboBox1);
            this.groupBox2.Controls.Add(this.set_edt);
            this.groupBox2.Controls.Add(this.sooutput_cb);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.write_btn);
            this.groupBox2.Controls.Add(this.save_btn);
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Controls.Add(this.button3);
            this.groupBox2.Controls.Add(this.clr_btn);
            this.groupBox2.Controls.Add(this.writeall_btn);
            this.groupBox2.Controls.Add(this.help_tb);
            this.groupBox2.Location = new System.Drawing.Point(12, 380);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(352, 219);
            this.groupBox2.Text = "Settings";
            //
            // comboBox1
            //
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Enabled = false;
            this.comboBox1.Location = new System.Drawing.Point(8, 22);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(160, 21);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            //
            // set_edt
            //
            this.set_edt.Enabled = false;
            this.set_edt.Location = new System.Drawing.Point(8, 52);
            this.set_edt.Name = "set_edt";
            this.set_edt.Size = new System.Drawing.Size(160, 20);
            this.set_edt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.checkKeyInput);
            //
            // sooutput_cb
            //
            this.sooutput_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sooutput_cb.Location = new System.Drawing.Point(8, 52);
            this.sooutput_cb.Name = "sooutput_cb";
            this.sooutput_cb.Size = new System.Drawing.Size(160, 21);
            this.sooutput_cb.Visible = false;
            this.sooutput_cb.SelectedIndexChanged += new System.EventHandler(this.sooutput_cb_SelectedIndexChanged);
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(8, 190);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 16);
            this.label2.Visible = false;
            //
            // write_btn
            //
            this.write_btn.Enabled = false;
            this.write_btn.Location = new System.Drawing.Point(8, 82);
            this.write_btn.Name = "write_btn";
            this.write_btn.Size = new System.Drawing.Size(78, 25);
            this.write_btn.Text = "Write";
            this.write_btn.Click += new System.EventHandler(this.write_btn_Click);
            //
            // save_btn
            //
            this.save_btn.Location = new System.Drawing.Point(90, 82);
            this.save_btn.Name = "save_btn";
            this.save_btn.Size = new System.Drawing.Size(78, 25);
            this.save_btn.Text = "Save";
            this.save_btn.Click += new System.EventHandler(this.save_btn_Click);
            //
            // button2
            //
            this.button2.Location = new System.Drawing.Point(8, 112);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(78, 25);
            this.button2.Text = "Remove";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            //
            // button3
            //
            this.button3.Location = new System.Drawing.Point(90, 112);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(78, 25);
            this.button3.Text = "Show";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            //
            // clr_btn
            //
            this.clr_btn.Location = new System.Drawing.Point(8, 142);
            this.clr_btn.Name = "clr_btn";
            this.clr_btn.Size = new System.Drawing.Size(78, 25);
            this.clr_btn.Text = "Clear";
            this.clr_btn.Click += new System.EventHandler(this.clr_btn_Click);
            //
            // writeall_btn
            //
            this.writeall_btn.Enabled = false;
            this.writeall_btn.Location = new System.Drawing.Point(90, 142);
            this.writeall_btn.Name = "writeall_btn";
            this.writeall_btn.Size = new System.Drawing.Size(78, 25);
            this.writeall_btn.Text = "Write all";
            this.writeall_btn.Click += new System.EventHandler(this.writeall_btn_Click);
            //
            // help_tb
            //
            this.help_tb.Location = new System.Drawing.Point(176, 22);
            this.help_tb.Name = "help_tb";
            this.help_tb.ReadOnly = true;
            this.help_tb.Size = new System.Drawing.Size(526, 186);
            //
            // reData_gb
            //
            this.reData_gb.Controls.Add(this.tabControl1);
            this.reData_gb.Location = new System.Drawing.Point(490, 68);
            this.reData_gb.Name = "reData_gb";
            this.reData_gb.Size = new System.Drawing.Size(232, 306);
            this.reData_gb.Text = "Returned data";
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(6, 18);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(220, 282);
            //
            // tabPage1
            //
            this.tabPage1.Controls.Add(this.returnDataBox);
            this.tabPage1.Controls.Add(this.DataSave);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(212, 256);
            this.tabPage1.Text = "Data";
            //
            // returnDataBox
            //
            this.returnDataBox.Location = new System.Drawing.Point(3, 3);
            this.returnDataBox.Name = "returnDataBox";
            this.returnDataBox.ReadOnly = true;
            this.returnDataBox.Size = new System.Drawing.Size(206, 218);
            //
            // DataSave
            //
            this.DataSave.Location = new System.Drawing.Point(3, 226);
            this.DataSave.Name = "DataSave";
            this.DataSave.Size = new System.Drawing.Size(100, 25);
            this.DataSave.Text = "Save to file";
            this.DataSave.Click += new System.EventHandler(this.DataSave_Click);
            //
            // tabPage2
            //
            this.tabPage2.Controls.Add(this.SModeDataBox);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(212, 256);
            this.tabPage2.Text = "Save mode";
            //
            // SModeDataBox
            //
            this.SModeDataBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SModeDataBox.Name = "SModeDataBox";
            this.SModeDataBox.ReadOnly = true;
            //
            // mainForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(734, 610);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.reData_gb);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.login_gb);
            this.Controls.Add(this.serial_gb);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "mainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IEC1107C 4P";
            this.Load += new System.EventHandler(this.mainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.mainForm_FormClosed);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.serial_gb.ResumeLayout(false);
            this.login_gb.ResumeLayout(false);
            this.login_gb.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.reData_gb.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
