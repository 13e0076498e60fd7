/*
 * Runs a serial-line session with a 4P metering module from one form. The constructors rescale
 * every control's font for the screen DPI, then IniSoft loads captions and messages from a .lang
 * text file, fills the port list and hooks the port's DataReceived event. ChangeLang must have run
 * before any handler, because every caption, message and setting name comes from its string
 * arrays. The connect button opens the port at 4800 baud, 7 data bits, even parity. The read,
 * read-once and write buttons check the eight-character address, zero timeCount and timerNo, start
 * a timer, set flowNo plus a listCode, readOnceCode or settingCode, and call a step method. Values
 * typed by the user are copied into strValue1, strValue2 and intValue before a write starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using System.IO;
using System.Text.RegularExpressions;

namespace IEC1107C_4P
{
    public partial class mainForm : Form
    {
        #region 变量定义
        /// <summary>
        /// Set to Application.StartupPath in IniSoft; the language folder and config/logo.png are
        /// both found beneath it.
        /// </summary>
        private string localPath;

        /// <summary>
        /// Name of the language file that ChangeLang last loaded, without the .lang extension.
        /// </summary>
        private string defaultLang;
        /// <summary>
        /// Started for reads, single reads and every write except Clear Statistics, each time after
        /// timeCount and timerNo have been set to zero.
        /// </summary>
        private System.Windows.Forms.Timer timerOut;
        private System.Windows.Forms.ToolStripButton recognition_btn;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Opened in serialConn_btn_Click with 4800 baud, even parity, 7 data bits and one stop
        /// bit; its DataReceived handler is attached in IniSoft.
        /// </summary>
        private System.IO.Ports.SerialPort serialport;
        /// <summary>
        /// Started in place of timerOut only for the Clear Statistics write, which also sets
        /// timerNo to 1.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private GroupBox groupBox7;
        /// <summary>
        /// inputCheck reads this text: if it contains "M-bus", the primary address may be 000 to
        /// 250, otherwise 001 to 247. IniSoft resets it to "---".
        /// </summary>
        public Label type_lb;
        public Label rec_lab;
        public RadioButton _4P_rbtn;
        private GroupBox login_gb;
        /// <summary>
        /// Although declared as a Label, its text is the meter address, and every read and write
        /// action requires it to be exactly eight characters long.
        /// </summary>
        private Label address_edt;
        private Button getadd_btn;
        private TextBox password_edt;
        private Label password_lab;
        private Label address_lab;
        private GroupBox reData_gb;
        private GroupBox groupBox2;
        /// <summary>
        /// Holds the list-based setting value; its text and index are copied into strValue2 and
        /// intValue when a write begins, and inputCheck requires a selection for list settings.
        /// </summary>
        private ComboBox sooutput_cb;
        private Label label2;
        /// <summary>
        /// Holds the free-text setting value, which inputCheck checks for length and range and
        /// write_btn_Click copies into strValue1.
        /// </summary>
        private TextBox set_edt;
        /// <summary>
        /// Holds the setting chosen for writing; its text is compared with sets[] entries and a few
        /// fixed English names to pick settingCode.
        /// </summary>
        private ComboBox comboBox1;
        private Button write_btn;
        private GroupBox groupBox1;
        private GroupBox groupBox6;
        /// <summary>
        /// Shows the numbered list of commands built in choose_btn_Click; ChangeLang fills it with
        /// the zhuBack[9] text.
        /// </summary>
        private RichTextBox richTextBox1;
        private Button choose_btn;
        private Button read_btn;
        private GroupBox groupBox5;
        private Button read_1_btn;
        /// <summary>
        /// Holds the single item to read; read_1_btn_Click matches its text against readone[] to
        /// choose readOnceCode.
        /// </summary>
        private ComboBox comboBox2;
        private GroupBox serial_gb;
        private Label serialPort_lab;
        private ComboBox serialPort_cbb;
        private Button serialConn_btn;
        private ToolStrip toolStrip1;
        private ToolStripLabel langtxt_lb;
        private ToolStripComboBox lang_cb;
        /// <summary>
        /// Cleared at the start of every multi-item read.
        /// </summary>
        private RichTextBox help_tb;
        private OpenFileDialog openFileDialog1;
        public Label ver_lb;
        private Panel panel1;
        private Button button1;
        private Button save_btn;
        private Button clr_btn;
        private Button writeall_btn;
        private Button button3;
        private Button button2;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Button DataSave;
        /// <summary>
        /// Cleared by formCtrl and at the start of each read, so it only shows the latest exchange.
        /// </summary>
        private RichTextBox returnDataBox;
        private TabPage tabPage2;
        private RichTextBox SModeDataBox;
        #endregion

        #region 4P模块型号判断
        /// <summary>
        /// 4P模块判断版本号
        /// </summary>
        /// <returns></returns>
        private int ChVer()
        {
            // The version is recomputed whenever _vernum is 0 or ChSum is empty; otherwise the
            // cached number comes back. Each Vers entry is split on ':' into fields, where field 1
            // (trimmed) is compared with ChSum and field 2 is parsed as the version. Example: with
            // ChSum "K", the entry "name:K:4" gives 4, which is cached in _vernum.
            if ((_vernum == 0) || (ChSum == ""))
            {
                // With ChSum empty, a match only happens for an entry whose second field is blank,
                // so most calls fall through to the last-entry default below.
                foreach (object o in Vers)
                {
                    if (ChSum == o.ToString().Split(':')[1].Trim())
                    {
                        _vernum = Convert.ToInt32(o.ToString().Split(':')[2]);
                        return _vernum;
                    }
                }
                // When no entry matches, the last entry's version is used. An empty Vers makes the
                // index -1, and the call throws ArgumentOutOfRangeException.
                _vernum = Convert.ToInt32(Vers[Vers.Count - 1].ToString().Split(':')[2]);
                return _vernum;
            }
            else
                return _vernum;
        }
        #endregion


        #region 变量
        /// <summary>
        /// A single dialog instance is kept, so its check boxes keep their state between openings;
        /// read_btn_Click reads checkBox31 on it directly.
        /// </summary>
        Select select = new Select("");
        Display displ = new Display("", "", "", 0);
        /// <summary>
        /// Selects the stage the exchange starts from: 1 for the multi-item read, 5 for a single
        /// read and the newer device-address write, and 9 for the IEC write flow.
        /// </summary>
        int flowNo = 0;
        /// <summary>
        /// Reset to zero just before each timer start, so any count starts from the current
        /// request.
        /// </summary>
        int timeCount = 0;

        /// <summary>
        /// Holds 0 when timerOut drives the exchange and 1 for the Clear Statistics write on
        /// timer1. Being static, it is shared by every mainForm instance.
        /// </summary>
        static int timerNo = 0;//
        int clearChoice = 0;
        /// <summary>
        /// Reset to zero at the start of every read and write.
        /// </summary>
        static int Raddr = 0;//读取设备地址

        /// <summary>
        /// Cleared at the start of each single-item read.
        /// </summary>
        string strtemp = "";//获取上位机设备地址
        /// <summary>
        /// Static, so it is shared by all instances; ChVer matches it against the second field of
        /// each Vers entry.
        /// </summary>
        static string ChSum = "";//接收数据中的校验符
        static string _mVer = "2.18：";//当前4P程序最高版本
        /// <summary>
        /// Cache for ChVer; 0 means no version has been chosen yet, and ChangeLang does not reset
        /// it when Vers is reloaded.
        /// </summary>
        int _vernum = 0;
        /// <summary>
        /// Six default type names; the second constructor replaces the whole array before IniSoft
        /// runs.
        /// </summary>
        string[] TypeStr = new string[] { "ZENVIVIA 6931 Standard","ZENVIVIA 6933 M-bus","ZENVIVIA 6934 Modbus",
            "ZENVIVIA 6941 Standard","ZENVIVIA 6943 M-bus","ZENVIVIA 6944 Modbus"};
        #endregion

        #region 窗口控件通用变量
        /// <summary>
        /// Set to 31 when a multi-item read starts with checkBox31 checked.
        /// </summary>
        static int listCode = 0;//select窗口勾选序号
        /// <summary>
        /// Single-read code from 1 to 36, chosen in read_1_btn_Click; the device-address write on
        /// versions 4 to 10 also sets it to 19.
        /// </summary>
        static int readOnceCode = 0;//读一个选项框
        int settingCode = 0;//set窗口勾选序号
        /// <summary>
        /// The five array sizes (18, 31, 25, 10, 57) must equal the line counts that ChangeLang
        /// reads for each section, or its loops overrun the arrays.
        /// </summary>
        string[] zhujiemian = new string[18];//chaosuduEDS.lang 主界面标题
        string[] readone = new string[31];//chaosuduEDS.lang 读一个窗口选项
        string[] readmore = new string[25];//chaosuduEDS.lang 读多个窗口
        string[] sets = new string[10];//chaosuduEDS.lang 设置
        string[] zhuBack = new string[57];//chaosuduEDS.lang 主窗口弹出窗口
        /// <summary>
        /// Replaced on every ChangeLang by SFclass.S().GetVersion("4P"); entries are
        /// colon-separated strings that ChVer splits.
        /// </summary>
        List<string> Vers = new List<string>();
        #endregion

        /// <summary>
        /// Command numbers in the order choose_btn_Click appends them; the number does not always
        /// match the check box, since checkBox35 adds 36 and checkBox36 adds 35.
        /// </summary>
        private List<int> t_cmd = new List<int>();
        /// <summary>
        /// A fresh copy of t_cmd is taken at each read_btn click, so the selection itself is left
        /// as chosen.
        /// </summary>
        private List<int> tt_cmd = new List<int>();
        /// <summary>
        /// Set to true only on the device-address write path taken for versions 4 to 10.
        /// </summary>
        private bool CBflag = false;

        /// <summary>
        /// Along with strValue2 and intValue, this holds a copy of set_edt and sooutput_cb taken
        /// when a write starts.
        /// </summary>
        private string strValue1 = "";
        private string strValue2 = "";
        private int intValue = -1;

        private List<byte> rcvBytes = new List<byte>();
        /// <summary>
        /// Static gate for three commands in choose_btn_Click: 0 allows 21, 25 and 26; 3 allows
        /// only 21; 2 allows only 25 and 26.
        /// </summary>
        private static int s2t = 0;
        /// <summary>
        /// Command 30 is added to the list only when this is 1.
        /// </summary>
        private int isV = 0;

        private List<string> w_cmd = new List<string>();
        private List<string> ww_cmd = new List<string>();
        private bool saveall = false;
        private IContainer components = null;

        /// <summary>
        /// Builds the controls, rescales every control's font from SFclass.S().defDPI to the
        /// current screen DPI, then runs IniSoft.
        /// </summary>
        public mainForm()
        {
            InitializeComponent();
            List<Control> lstC = SFclass.S().FindAllControls(this);
            // 保存窗口的字体和大小,用于在改变系统DPI之后(会同时改变资源管理器和文件夹的字体大小)
            // 通过比较现有大小和原来大小改变控件的字体大小
            System.Drawing.Graphics graphics = this.CreateGraphics();
            foreach (Control ctrl in lstC)
            {
                // The new size is the old point size times defDPI divided by the screen's
                // horizontal DPI. Example: a 9 pt font with defDPI 96 on a 120 DPI screen becomes
                // 9 × 96 / 120 = 7.2 pt.
                float newsize = ctrl.Font.SizeInPoints * SFclass.S().defDPI / graphics.DpiX;
                ctrl.Font = new System.Drawing.Font(ctrl.Font.Name, newsize, ctrl.Font.Style, ctrl.Font.Unit,
                                                ctrl.Font.GdiCharSet);
            }
            // The Graphics from CreateGraphics is owned by the caller, so it is disposed once the
            // loop no longer needs DpiX.
            graphics.Dispose();
            IniSoft();
        }

        /// <summary>
        /// Does the same work as the default constructor but takes the type names from the caller.
        /// </summary>
        public mainForm(string[] typeStr)
        {
            InitializeComponent();
            // TypeStr is replaced before IniSoft runs, so the rest of the start-up already sees
            // the caller's names.
            TypeStr = typeStr;
            // 保存窗口的字体和大小,用于在改变系统DPI之后(会同时改变资源管理器和文件夹的字体大小)
            // 通过比较现有大小和原来大小改变控件的字体大小
            List<Control> lstC = SFclass.S().FindAllControls(this);
            System.Drawing.Graphics graphics = this.CreateGraphics();
            foreach (Control ctrl in lstC)
            {
                float newsize = ctrl.Font.SizeInPoints * SFclass.S().defDPI / graphics.DpiX;
                ctrl.Font = new System.Drawing.Font(ctrl.Font.Name, newsize, ctrl.Font.Style, ctrl.Font.Unit,
                                                ctrl.Font.GdiCharSet);
            }
            graphics.Dispose();
            IniSoft();
        }
        /// <summary>
        /// 初始化软件的所有控件
        /// </summary>
        private void IniSoft()
        {
            // Also runs when the port is closed, so the labels, captions, handler and port list
            // all go back to their start-up state.
            type_lb.Text = "---";
            ver_lb.Text = "---";//primary address
            localPath = Application.StartupPath;
            // The open dialog starts in the same language folder that ChangeLang reads from.
            openFileDialog1.InitialDirectory = localPath + "\\language\\";

            // Image.FromFile throws if config/logo.png is missing, which stops start-up here.
            panel1.BackgroundImage = Image.FromFile(Path.Combine(localPath, "config", "logo.png"));
            // Must run before the serialConn_btn text is set below, because that text comes from
            // zhuBack, which ChangeLang fills.
            ChangeLang("English4");
            // DataReceived runs on a thread-pool thread; with this check off, its handler can
            // write to controls directly.
            Control.CheckForIllegalCrossThreadCalls = false;//关闭跨线程检测
            // Removing before adding keeps exactly one subscription, even though IniSoft runs
            // again on every disconnect.
            serialport.DataReceived -= serialport_DataReceived;
            serialport.DataReceived += serialport_DataReceived;
            getports();
            formCtrl(serialport.IsOpen);
            // Overwrites the zhujiemian[3] caption that ChangeLang set, choosing zhuBack[0] or
            // zhuBack[1] by port state.
            serialConn_btn.Text = serialport.IsOpen ? zhuBack[0] : zhuBack[1];
        }
        /// <summary>
        /// 通讯串口初始化，获取可用端口，填充到列表中
        /// </summary>
        private void getports()
        {
            // Names are sorted as strings, so COM10 comes before COM2.
            string[] ports = SerialPort.GetPortNames();//返回当前的通讯端口
            Array.Sort(ports);//排序
            // Clearing first keeps repeated calls from listing a port twice.
            serialPort_cbb.Items.Clear();
            serialPort_cbb.Items.AddRange(ports);
        }

        private void SaveConfigFile()
        {
        }


        /// <summary>
        /// 更改语言包
        /// </summary>
        /// <param name="lang">语言包名字，不包括.lang</param>
        private void ChangeLang(string lang)
        {
            // The .lang layout is fixed: a header line, 18 main captions, a header, 31 single-read
            // names, a header, 25 multi-read names, a header, 10 setting names, a header and 57
            // messages, followed by 92 lines that are skipped. A missing file throws before any
            // array changes; a short file leaves null entries, because ReadLine returns null at
            // the end.
            StreamReader sr = new StreamReader(localPath + "\\language\\" + lang + ".lang");
            defaultLang = lang;
            SaveConfigFile();
            // 读入一行start
            sr.ReadLine();

            for (int i = 0; i < 18; i++)
            {
                zhujiemian[i] = sr.ReadLine();
            }
            // 读入都选择窗口一个选项的语言旬start
            sr.ReadLine();
            for (int i = 0; i < 31; i++)
            {
                readone[i] = sr.ReadLine();
            }
            // 读入都选择窗口多个选项的语言旬start
            sr.ReadLine();
            for (int i = 0; i < 25; i++)
            {
                readmore[i] = sr.ReadLine();
            }
            // 读入设置窗口start
            sr.ReadLine();
            for (int i = 0; i < 10; i++)
            {
                sets[i] = sr.ReadLine();
            }
            // 读入主窗口的中弹出窗口start
            sr.ReadLine();
            for (int i = 0; i < 57; i++)
            {
                zhuBack[i] = sr.ReadLine();
            }
            // 略过窗口special
            for (int i = 0; i < 92; i++)
            {
                sr.ReadLine();
            }

            sr.Close();
            // Vers is reloaded on each language change, but the cached _vernum is kept.
            Vers = SFclass.S().GetVersion("4P");

            // Captions are applied from zhujiemian by index; entries 7 and 8 are not assigned to
            // any control here.
            groupBox7.Text = zhujiemian[0];
            serial_gb.Text = zhujiemian[1];
            serialPort_lab.Text = zhujiemian[2];
            serialConn_btn.Text = zhujiemian[3];
            login_gb.Text = zhujiemian[4];
            getadd_btn.Text = zhujiemian[5];
            address_edt.Text = zhujiemian[6];
            groupBox1.Text = zhujiemian[9];
            groupBox5.Text = zhujiemian[10];
            read_1_btn.Text = zhujiemian[11];
            groupBox6.Text = zhujiemian[12];
            richTextBox1.Text = zhuBack[9];
            choose_btn.Text = zhujiemian[13];
            read_btn.Text = zhujiemian[14];
            groupBox2.Text = zhujiemian[15];
            write_btn.Text = zhujiemian[16];
            reData_gb.Text = zhujiemian[17];
        }


        /// <summary>
        /// 窗口各个控件是否使能
        /// </summary>
        /// <param name="flag"></param>
        private void formCtrl(bool flag)
        {
            // The four action buttons follow the port state, and returnDataBox is emptied on every
            // call.
            read_btn.Enabled = flag;
            write_btn.Enabled = flag;
            writeall_btn.Enabled = flag;
            read_1_btn.Enabled = flag;
            returnDataBox.Text = string.Empty;
        }
        /// <summary>
        /// 启动通讯
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialConn_btn_Click(object sender, EventArgs e)
        {

            // A port must be selected even to close the current one.
            if (serialPort_cbb.SelectedIndex == -1)
            {
                MessageBox.Show(zhuBack[2]);
                return;
            }
            // A second click on an open port closes it, and IniSoft then rebuilds the form's
            // start-up state.
            if (serialport.IsOpen)
            {
                //连接过串口
                serialport.Close();//关闭串口
                getadd_btn.Enabled = false;
                IniSoft();
                //界面关闭状态
            }
            else
            {
                try
                {
                    // The line settings are 4800 baud with 7E1 framing. A 100 ms read timeout
                    // applies, both buffers are 128 bytes, and a threshold of 1 raises
                    // DataReceived as soon as one byte is waiting.
                    serialport.PortName = serialPort_cbb.Text;
                    serialport.BaudRate = 4800;
                    serialport.Parity = Parity.Even;
                    serialport.DataBits = 7;
                    serialport.StopBits = StopBits.One;
                    serialport.ReadTimeout = 100;
                    serialport.ReadBufferSize = 128;
                    serialport.WriteBufferSize = 128;
                    serialport.ReceivedBytesThreshold = 1;
                    serialport.Open();//打开串口
                    getadd_btn.Enabled = true;//可以读取设备地址
                    lang_cb.Enabled = false;//选择语言不可用
                }
                catch
                {
                    // Any failure to open, such as a busy or vanished port, only shows a message;
                    // the port stays closed, so the lines below disable the action buttons again.
                    MessageBox.Show(serialPort_cbb.Text + zhuBack[3]);
                }

            }
            // Runs on both the open and close paths, so buttons, the port list and the caption
            // always match IsOpen.
            formCtrl(serialport.IsOpen);//将窗口各个控件使能或不使能，
            serialPort_cbb.Enabled = !serialport.IsOpen;
            //如果已经连接串口，则显示“断开串口”文字，将连接串口按钮读取“”，否则显示“连接串口”字样
            serialConn_btn.Text = serialport.IsOpen ? zhuBack[4] : zhuBack[5];
        }

        /// <summary>
        /// address输入值检查
        /// </summary>
        /// <returns>输入值检查是否通过</returns>
        private bool inputCheck2()
        {
            // Only the length is checked, so any eight characters pass.
            if (address_edt.Text.Length != 8)
            {
                MessageBox.Show(zhuBack[6]);
                address_edt.Focus();
                return false;
            }
            return true;
        }
        /// <summary>
        /// 设置参数输入检验
        /// </summary>
        /// <returns>输入检验是否正确</returns>
        private bool inputCheck()
        {
            // Each rule applies only when comboBox1's text equals one setting name. A failed rule
            // shows a message, moves focus to the field and returns false. A setting that no rule
            // names passes.
            if (comboBox1.Text == sets[0])
            {
                if (set_edt.TextLength != 8)
                {
                    MessageBox.Show(zhuBack[6]);
                    set_edt.Focus();
                    return false;
                }
                // Eight characters are required, but the all-nines value is refused.
                if (set_edt.Text == "99999999")
                {
                    MessageBox.Show(zhuBack[6]);
                    set_edt.Focus();
                    return false;
                }
            }
            if (comboBox1.Text == sets[1] && sooutput_cb.SelectedIndex == -1)
            {
                MessageBox.Show(zhuBack[7]);
                sooutput_cb.Focus();
                return false;
            }
            if (comboBox1.Text == sets[2])
            {
                if (sooutput_cb.SelectedIndex == -1)
                {
                    MessageBox.Show(zhuBack[7]);
                    sooutput_cb.Focus();
                    return false;
                }
            }
            // The value must be exactly two characters and from 1 to 30. Example: "05" passes, "5"
            // fails on length, "31" fails on range, and "ab" throws a FormatException that the
            // catch turns into the same error.
            if (comboBox1.Text == sets[3])
            {
                try
                {
                    if (set_edt.TextLength != 2)//设置长度
                    {
                        MessageBox.Show(sets[3] + " " + zhuBack[8]);//8 参数设置错误
                        set_edt.Focus();
                        return false;
                    }
                    if (int.Parse(set_edt.Text) < 1 || int.Parse(set_edt.Text) > 30)
                    {
                        MessageBox.Show(sets[3] + " " + zhuBack[8]);
                        set_edt.Focus();
                        return false;
                    }
                }
                catch
                {
                    MessageBox.Show(sets[3] + " " + zhuBack[8]);
                    set_edt.Focus();
                    return false;
                }
            }
            // Only the length is checked for this setting: any three characters pass.
            if (comboBox1.Text == sets[4] && set_edt.TextLength != 3)
            {
                MessageBox.Show(sets[4] + " " + zhuBack[8]);
                set_edt.Focus();
                return false;
            }
            if (comboBox1.Text == sets[5] && sooutput_cb.SelectedIndex == -1)
            {
                MessageBox.Show(zhuBack[7]);
                sooutput_cb.Focus();
                return false;
            }
            // Three characters are required, with a range that depends on type_lb. Example: "248"
            // passes for an M-bus type but fails otherwise; "000" passes only for M-bus.
            if (comboBox1.Text == sets[6])
            {
                try
                {
                    if (set_edt.TextLength != 3)//设置长度
                    {
                        MessageBox.Show(zhuBack[8]);//8 参数设置错误
                        set_edt.Focus();
                        return false;
                    }
                    if (type_lb.Text.Contains("M-bus"))
                    {
                        if (int.Parse(set_edt.Text) > 250 || int.Parse(set_edt.Text) < 0)
                        {
                            MessageBox.Show(sets[6] + " " + zhuBack[8]);
                            set_edt.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        if (int.Parse(set_edt.Text) > 247 || int.Parse(set_edt.Text) < 1)
                        {
                            MessageBox.Show(sets[6] + " " + zhuBack[8]);
                            set_edt.Focus();
                            return false;
                        }
                    }
                }
                catch
                {
                    MessageBox.Show(sets[6] + " " + zhuBack[8]);
                    set_edt.Focus();
                    return false;
                }
            }
            if (comboBox1.Text == sets[7] && sooutput_cb.SelectedIndex == -1)
            {
                MessageBox.Show(zhuBack[7]);
                sooutput_cb.Focus();
                return false;
            }
            if (comboBox1.Text == sets[8] && sooutput_cb.SelectedIndex == -1)
            {
                MessageBox.Show(zhuBack[7]);
                sooutput_cb.Focus();
                return false;
            }
            // This name is a fixed English string rather than one from the language file, so it
            // matches only when the combo box shows exactly that text.
            if (comboBox1.Text == "Set Tariff" && sooutput_cb.SelectedIndex == -1)
            {
                MessageBox.Show(zhuBack[7]);
                sooutput_cb.Focus();
                return false;
            }
            if (comboBox1.Text == "LCD Password")
            {
                try
                {
                    // The pattern accepts any run of up to 9999 digits, so the Length == 4 test is
                    // what limits it to four. Example: "1234" passes, "123" fails on length,
                    // "12a4" fails the pattern. \d also matches non-ASCII Unicode digits.
                    Regex r = new Regex(@"^\d{0,9999}$");         //匹配4个数字。  
                    if ((r.IsMatch(set_edt.Text)) && (set_edt.Text.Length == 4))
                        return true;
                    else
                    {
                        MessageBox.Show("LCD Password " + zhuBack[8]);
                        set_edt.Focus();
                        return false;
                    }
                }
                catch
                {
                    MessageBox.Show("LCD Password " + zhuBack[8]);
                    set_edt.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 选择命令选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void choose_btn_Click(object sender, EventArgs e)
        {
            // clearChoice is reset and the module check runs before the dialog opens.
            clearChoice = 0;
            shibie_1P4P();//识别1P4P模块
            // The list is emptied only when the dialog ends with OK, so Cancel keeps the commands
            // that the box lists.
            if (select.ShowDialog() == DialogResult.OK)
            {
                // Commands are listed and numbered in the order of these checks, and that order
                // becomes the order in t_cmd.
                t_cmd.Clear();
                richTextBox1.Text = zhuBack[9];
                // Numbers the listed lines from 1; it advances only for commands actually shown.
                int i = 1;//列出勾选的内容
                richTextBox1.Text = string.Empty;
                //判断窗口可选择命令，添加到消息框内，然后添加到命令集中
                if (select.checkBox31.Checked)
                {
                    // checkBox31 is listed but adds no number to t_cmd; read_btn_Click checks it
                    // directly to decide whether to start.
                    richTextBox1.AppendText(i + ": " + select.checkBox31.Text + "\r");
                    i++;
                }
                if (select.checkBox1.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox1.Text + " " + select.groupBox1.Text + "\r");
                    i++;
                    t_cmd.Add(1);
                }
                if (select.checkBox2.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox2.Text + " " + select.groupBox1.Text + "\r");
                    i++;
                    t_cmd.Add(2);
                }
                if (select.checkBox3.Checked)
                {
                    // The text for checkBox3 to checkBox5 joins in checkBox6's text, just as
                    // checkBox9 to checkBox11 join in checkBox12's, along with the group caption.
                    richTextBox1.AppendText(i + ": " + select.checkBox3.Text + " " + select.checkBox6.Text + " " + select.groupBox1.Text + "\r");
                    i++;
                    t_cmd.Add(3);
                }
                if (select.checkBox4.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox4.Text + " " + select.checkBox6.Text + " " + select.groupBox1.Text + "\r");
                    i++;
                    t_cmd.Add(4);
                }
                if (select.checkBox5.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox5.Text + " " + select.checkBox6.Text + " " + select.groupBox1.Text + "\r");
                    i++;
                    t_cmd.Add(5);
                }
                if (select.checkBox6.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox6.Text + " " + select.groupBox1.Text + "\r");
                    i++;
                    t_cmd.Add(6);
                }
                if (select.checkBox7.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox7.Text + " " + select.groupBox2.Text + "\r");
                    i++;
                    t_cmd.Add(7);
                }
                if (select.checkBox8.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox8.Text + " " + select.groupBox2.Text + "\r");
                    i++;
                    t_cmd.Add(8);
                }
                if (select.checkBox9.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox9.Text + " " + select.checkBox12.Text + " " + select.groupBox2.Text + "\r");
                    i++;
                    t_cmd.Add(9);
                }
                if (select.checkBox10.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox10.Text + " " + select.checkBox12.Text + " " + select.groupBox2.Text + "\r");
                    i++;
                    t_cmd.Add(10);
                }
                if (select.checkBox11.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox11.Text + " " + select.checkBox12.Text + " " + select.groupBox2.Text + "\r");
                    i++;
                    t_cmd.Add(11);
                }
                if (select.checkBox12.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox12.Text + " " + select.groupBox2.Text + "\r");
                    i++;
                    t_cmd.Add(12);
                }
                if (select.checkBox13.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox13.Text + "\r");
                    i++;
                    t_cmd.Add(13);
                }
                if (select.checkBox14.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox14.Text + "\r");
                    i++;
                    t_cmd.Add(14);
                }
                if (select.checkBox15.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox15.Text + "\r");
                    i++;
                    t_cmd.Add(15);
                }
                if (select.checkBox35.Checked)
                {
                    // checkBox35 adds command 36 and is placed between commands 15 and 16 in the
                    // list.
                    richTextBox1.AppendText(i + ": " + select.checkBox35.Text + "\r");
                    i++;
                    t_cmd.Add(36);
                }
                if (select.checkBox16.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox16.Text + "\r");
                    i++;
                    t_cmd.Add(16);
                }
                if (select.checkBox17.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox17.Text + "\r");
                    i++;
                    t_cmd.Add(17);
                }
                if (select.checkBox33.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox33.Text + "\r");
                    i++;
                    t_cmd.Add(33);
                }
                if (select.checkBox18.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox18.Text + "\r");
                    i++;
                    t_cmd.Add(18);
                }
                if (select.checkBox19.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox19.Text + "\r");
                    i++;
                    t_cmd.Add(19);
                }
                if (select.checkBox20.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox20.Text + "\r");
                    i++;
                    t_cmd.Add(20);//逻辑控制及继电器输出状态
                }
                if (select.checkBox21.Checked)
                {
                    // Command 21 is added only when s2t is 0 or 3; otherwise its check mark is
                    // silently ignored.
                    if (s2t == 0 || s2t == 3)
                    {
                        richTextBox1.AppendText(i + ": " + select.checkBox21.Text + "\r");
                        i++;
                        t_cmd.Add(21);//读负荷曲线文件标题
                    }
                }
                if (select.checkBox22.Checked)
                {
                    {
                        richTextBox1.AppendText(i + ": " + select.checkBox22.Text + "\r");
                        i++;
                        t_cmd.Add(22); //读负荷曲线文件帧格式
                    }
                }
                if (select.checkBox23.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox23.Text + "\r");
                    i++;
                    t_cmd.Add(23);//通讯波特率
                }
                if (select.checkBox24.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox24.Text + "\r");
                    i++;
                    t_cmd.Add(24);//开始进行负荷曲线数据的导出
                }
                if (select.checkBox25.Checked)
                {
                    // Commands 25 and 26 are added only when s2t is 0 or 2.
                    if (s2t == 0 || s2t == 2)
                    { 
                        richTextBox1.AppendText(i + ": " + select.checkBox25.Text + "\r");
                        i++;
                        t_cmd.Add(25);//执行上电后导出上次断电后剩余负荷曲线数据
                    }
                }
                if (select.checkBox26.Checked)
                { 
                    if (s2t == 0 || s2t == 2)
                    {
                        richTextBox1.AppendText(i + ": " + select.checkBox26.Text + "\r");
                        i++;
                        t_cmd.Add(26);//终止负荷曲线记录的结束
                    }
                }
                if (select.checkBox27.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox27.Text + "\r");
                    i++;
                    t_cmd.Add(27);//读取电表状态
                }
                if (select.checkBox28.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox28.Text + "\r");
                    i++;
                    t_cmd.Add(28);//读取升级包帧格式
                }
                if (select.checkBox29.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox29.Text + "\r");
                    i++;
                    t_cmd.Add(29);//读取预置参数文件帧格式
                }
                if (select.checkBox30.Checked)
                {
                    // Command 30 is added only when isV is 1.
                    if (isV == 1)
                    {
                        richTextBox1.AppendText(i + ": " + select.checkBox30.Text + "\r");
                        i++;
                        t_cmd.Add(30); //uart5
                    }
                }
                if (select.checkBox32.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox32.Text + "\r");
                    i++;
                    t_cmd.Add(32);
                }
                if (select.checkBox34.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox34.Text + "\r");
                    i++;
                    t_cmd.Add(34);//tariff
                }
                if (select.checkBox36.Checked)
                {
                    richTextBox1.AppendText(i + ": " + select.checkBox36.Text + "\r");
                    i++;
                    // checkBox36 adds command 35, the reverse of checkBox35.
                    t_cmd.Add(35);//Total/L1/L2/L3 Reactive Power
                }
             }
        }

        /// <summary>
        /// 窗口数据读取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void read_btn_Click(object sender, EventArgs e)
        {
            // Switches to the first tab, where returnDataBox, which is cleared below, is shown.
            if (tabControl1.SelectedIndex != 0)
            {
                tabControl1.SelectedIndex = 0;
            }
            Raddr = 0;
            // groupBox2 is set to a fixed size on every read.
            groupBox2.Size = new Size(352, 219);
            help_tb.Clear();
            // tt_cmd is rebuilt from the current selection each time a read starts.
            tt_cmd.Clear();
            tt_cmd.AddRange(t_cmd);
            if (address_edt.Text.Length != 8)
            {
                MessageBox.Show(zhuBack[10]);
            }
            else
            {
                // timeCount and timerNo are reset before the timer starts, so the timeout counts from
                // this request.
                timeCount = 0;
                timerNo = 0;
                timerOut.Start();
                returnDataBox.Text = string.Empty;
                // The exchange only begins when checkBox31 is checked on the selection dialog:
                // flowNo 1, listCode 31, buttons disabled, then step01. The timer has been started
                // in either case.
                if (select.checkBox31.Checked)
                {
                    flowNo = 1;
                    listCode = 31;
                    Ctrl_Btn(false);
                    step01();
                }
                      
            }
        }

        /// <summary>
        /// 选择项目读取一次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void read_1_btn_Click(object sender, EventArgs e)
        {
            strtemp = "";
            Raddr = 0;
            if (address_edt.Text.Length != 8)
            {
                MessageBox.Show(zhuBack[10]);
            }
            else
            {
                returnDataBox.Text = string.Empty;
                // readone[0..19] map to 1..20, and readone[21..29] map to 21..29. readone[20]
                // gives 31 and readone[30] gives 30. Five fixed English names give 32 to 36.
                // Example: text equal to readone[20] yields 31, not 21.
                if (comboBox2.Text==readone[0]) readOnceCode = 1;
                else if (comboBox2.Text == readone[1]) readOnceCode = 2;
                else if (comboBox2.Text == readone[2]) readOnceCode = 3;
                else if (comboBox2.Text == readone[3]) readOnceCode = 4;
                else if (comboBox2.Text == readone[4]) readOnceCode = 5;
                else if (comboBox2.Text == readone[5]) readOnceCode = 6;
                else if (comboBox2.Text == readone[6]) readOnceCode = 7;
                else if (comboBox2.Text == readone[7]) readOnceCode = 8;
                else if (comboBox2.Text == readone[8]) readOnceCode = 9;
                else if (comboBox2.Text == readone[9]) readOnceCode = 10;
                else if (comboBox2.Text == readone[10]) readOnceCode = 11;
                else if (comboBox2.Text == readone[11]) readOnceCode = 12;
                else if (comboBox2.Text == readone[12]) readOnceCode = 13;
                else if (comboBox2.Text == readone[13]) readOnceCode = 14;
                else if (comboBox2.Text == readone[14]) readOnceCode = 15;
                else if (comboBox2.Text == readone[15]) readOnceCode = 16;
                else if (comboBox2.Text == readone[16]) readOnceCode = 17;
                else if (comboBox2.Text == readone[17]) readOnceCode = 18;
                else if (comboBox2.Text == readone[18]) readOnceCode = 19;
                else if (comboBox2.Text == readone[19]) readOnceCode = 20;
                else if (comboBox2.Text == readone[21]) readOnceCode = 21;
                else if (comboBox2.Text == readone[22]) readOnceCode = 22;
                else if (comboBox2.Text == readone[23]) readOnceCode = 23;
                else if (comboBox2.Text == readone[24]) readOnceCode = 24;
                else if (comboBox2.Text == readone[25]) readOnceCode = 25;
                else if (comboBox2.Text == readone[26]) readOnceCode = 26;
                else if (comboBox2.Text == readone[27]) readOnceCode = 27;
                else if (comboBox2.Text == readone[28]) readOnceCode = 28;
                else if (comboBox2.Text == readone[29]) readOnceCode = 29;
                else if (comboBox2.Text == readone[20]) readOnceCode = 31;
                else if (comboBox2.Text == readone[30]) readOnceCode = 30;
                else if (comboBox2.Text == "Quadrant") readOnceCode = 32;//Quadrant
                else if (comboBox2.Text == "Powerdown Count") readOnceCode = 33;//Powerdown Count
                else if (comboBox2.Text == "Set Tariff") readOnceCode = 34;//Set Tariff
                else if (comboBox2.Text == "LCD Password") readOnceCode = 35;//LCD Password
                else if (comboBox2.Text == "Total/L1/L2/L3Reactive power") readOnceCode = 36;//Total/L1/L2/L3 Reactive Power
                else
                {
                    // An unmatched name returns before any timer starts or any button is disabled.
                    MessageBox.Show(zhuBack[11]);
                    return;
                }
                // Buttons are disabled, the counters zeroed and timerOut started, all before step1
                // runs at flowNo 5.
                Ctrl_Btn(false);
                timeCount = 0;
                timerNo = 0;
                timerOut.Start();
                flowNo = 5;
                step1();
            }
        }

        /// <summary>
        /// 参数写入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void write_btn_Click(object sender, EventArgs e)
        {
            // The checks run in order: address length, a setting selected, then inputCheck; any
            // failure returns before any timer starts.
            Raddr = 0;
            saveall = false;
            if (address_edt.Text.Length != 8)
            {
                MessageBox.Show(zhuBack[10]);
                return;
            }
            if (comboBox1.SelectedIndex == -1)
            {
                MessageBox.Show(zhuBack[11]);
                return;
            }
            if (!inputCheck())
            {
                return;
            }
            // Each setting name maps to a settingCode: 1, 3, 4, 6, 7, 8, 9, 10, 11, 15, 16, 17 or
            // 18.
            if (comboBox1.Text == sets[0]) settingCode = 1;//User register address
            else if (comboBox1.Text == sets[1])//Device address
            {
                settingCode = 3;
                // The version from ChVer decides the device-address write path. 1 to 3 run the IEC
                // write flow (flowNo 9, settingCode = 3). 4 to 10 run the single-read flow (flowNo 5,
                // readOnceCode = 19) with CBflag set. Any other number has no case, so it falls out of the switch
                // and continues below as a plain write with settingCode = 3.
                switch (ChVer())
                {
                    case 1: //2.18 V5驱动，两个M440
                    case 2:
                    case 3:
                        {
                            timerNo = 0;
                            timeCount = 0;
                            timerOut.Start();
                            Ctrl_Btn(false);

                            // The field values are copied here, before flowNo 9 and step001 start
                            // the IEC exchange.
                            strValue1 = set_edt.Text;
                            strValue2 = sooutput_cb.Text;
                            intValue = sooutput_cb.SelectedIndex;

                            flowNo = 9;
                            step001();//IEC
                        }
                        return;

                    case 4:    //2.34 V6驱动，两个M440
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        {
                            CBflag = true;
                            // Choosing "10" requires confirmation in a warning box. Cancel clears
                            // the selection and returns with no timer started and the buttons
                            // still enabled.
                            if (sooutput_cb.Text == "10")
                            {
                                //警告窗口，是否继续
                                DialogResult result;
                                result = MessageBox.Show("WARNING: After pressing OK and programming code 10 to the meter you cannot change the meter code anymore.",
                                    "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                                if (result == DialogResult.OK)
                                {
                                    readOnceCode = 19;
                                    Ctrl_Btn(false);

                                    strValue1 = set_edt.Text;
                                    strValue2 = sooutput_cb.Text;
                                    intValue = sooutput_cb.SelectedIndex;

                                    timeCount = 0;
                                    timerNo = 0;
                                    timerOut.Start();
                                    flowNo = 5;
                                    step1();
                                }
                                else
                                {
                                    sooutput_cb.SelectedIndex = -1;
                                    return;
                                }
                                return;
                            }
                            readOnceCode = 19;
                            Ctrl_Btn(false);

                            strValue1 = set_edt.Text;
                            strValue2 = sooutput_cb.Text;
                            intValue = sooutput_cb.SelectedIndex;

                            timeCount = 0;
                            timerNo = 0;
                            timerOut.Start();
                            flowNo = 5;
                            step1();
                        }
                        return;
                }
            }
            else if (comboBox1.Text == sets[2]) settingCode = 4;//Power ON Parameter 默认变量2
            else if (comboBox1.Text == sets[3]) settingCode = 6;//ADRF
            else if (comboBox1.Text == sets[4]) settingCode = 7;//Pulse Constant
            else if (comboBox1.Text == sets[5]) settingCode = 8;//RS485 Baudrate
            else if (comboBox1.Text == sets[6]) settingCode = 9;//M-bus Pri address
            else if (comboBox1.Text == sets[7]) settingCode = 10;//Modbus Baudrate
            else if (comboBox1.Text == sets[8]) settingCode = 11;//Modbus Parity Bits
            else if (comboBox1.Text == "Clear Powerdown Count") settingCode = 16;//Clear Powerdown Count
            else if (comboBox1.Text == "Set Tariff") settingCode = 17;//Set Tariff
            else if (comboBox1.Text == "LCD Password") settingCode = 18;//LCD Password
            // This check stands outside the else-if chain. Clear Statistics sets timerNo = 1 and runs
            // on timer1, while every other setting uses timerNo = 0 and timerOut. timeCount is zeroed
            // first so the timer counts from the start of this exchange.
            if (comboBox1.Text == sets[9])//Clear Statistics
            {
                settingCode = 15;
                timerNo = 1;
                timeCount = 0;
                timer1.Start();
            }
            else
            {
                timerNo = 0;
                timeCount = 0;
                timerOut.Start();
            }
            // set_edt and sooutput_cb are copied into fields after the timer starts but before the
            // buttons are disabled and the step begins.
            strValue1 = set_edt.Text;
            strValue2 = sooutput_cb.Text;
            intValue = sooutput_cb.SelectedIndex;

            Ctrl_Btn(false);

                // Every setting that reaches this point, Clear Statistics included, enters the IEC
                // write flow at flowNo 9.
                flowNo = 9;
                step001();//IEC
        }

        /// <summary>
        /// 检查textbox中的按键是否符合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkKeyInput(object sender, KeyPressEventArgs e)
        {
            // Only digits, backspace (character 8) and '.' get through; any other key is marked
            // handled and dropped. Example: typing 'a' adds nothing to the box.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8 && e.KeyChar != '.')
                e.Handled = true;
        }

        /// <summary>
        /// 异或
        /// </summary>
        /// <param name="cmdTemp"></param>
        /// <returns></returns>
        private byte XOR(System.Collections.ArrayList cmdTemp)
        {
            // Element 0 is left out and every later element is XORed in. Example: {0x01, 0x52,
            // 0x31} gives 0x52 ^ 0x31 = 0x63. Each element must be a boxed byte, or the cast
            // throws InvalidCastException; fewer than two elements throws
            // ArgumentOutOfRangeException.
            byte xornum = (byte)cmdTemp[1];
            for (int i = 2; i < cmdTemp.Count; i++)
            {
                xornum = (byte)(xornum ^ (byte)cmdTemp[i]);
            }
            return xornum;
        }

        /// <summary>
        /// 异或
        /// </summary>
        /// <param name="cmdTemp"></param>
        /// <returns></returns>
        private byte XOR(byte[] cmdTemp, int len)
        {
            // Works like the list version, but only the first len bytes count, so the buffer may
            // be longer than the frame. Example: bytes {0x01, 0x52, 0x31} with len 3 give 0x63;
            // with len 2, cmdTemp[1] is returned unchanged.
            byte xornum = cmdTemp[1];
            for (int i = 2; i < len; i++)
            {
                xornum = (byte)(xornum ^ cmdTemp[i]);
            }
            return xornum;
        }
    }
}
