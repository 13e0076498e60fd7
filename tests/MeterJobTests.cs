using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IEC1107C_4P.Tests
{
    /// <summary>
    /// Each job of the main window, driven through its own handlers against the stand-in meter.
    /// </summary>
    public class MeterJobTests
    {
        internal static string[] Texts(mainForm form, string name)
        {
            return Ui.Get<string[]>(form, name);
        }

        /// <summary>Whether the window's port is open (the test build sees two SerialPort classes).</summary>
        internal static bool PortOpen(object owner)
        {
            // The main window keeps its port under the name serialport; any other owner keeps it
            // under port.
            object port = Ui.Get<object>(owner, owner is mainForm ? "serialport" : "port");
            // The program and the tests each see their own SerialPort class, so IsOpen is read by
            // reflection rather than through a cast.
            return (bool)port.GetType().GetProperty("IsOpen").GetValue(port);
        }

        static string Data(mainForm form)
        {
            return Ui.Get<RichTextBox>(form, "returnDataBox").Text;
        }

        /// <summary>Read once of one item of comboBox2; returns what the data box shows.</summary>
        internal static string ReadOnce(mainForm form, string item)
        {
            Ui.Get<ComboBox>(form, "comboBox2").SelectedItem = item;
            Ui.Click(form, "read_1_btn");
            // The result is taken only when both hold: flowNo is back at 0 and the data box is not
            // empty.
            Ui.Until(() => Ui.Get<int>(form, "flowNo") == 0 && Data(form) != "");
            return Data(form);
        }

        /// <summary>Chooses a setting, gives its value and presses Write; returns the message that ends it.</summary>
        internal static string Write(mainForm form, string setting, string text = null, int choice = -1)
        {
            Ui.Get<ComboBox>(form, "comboBox1").SelectedItem = setting;
            if (text != null)
                Ui.Get<TextBox>(form, "set_edt").Text = text;
            // The default -1 clears any choice left from an earlier call.
            Ui.Get<ComboBox>(form, "sooutput_cb").SelectedIndex = choice;
            Ui.Click(form, "write_btn");
            return Ui.NextMessage();
        }

        [Fact]
        public void ConnectAndDisconnect()
        {
            Ui.Run(() =>
            {
                mainForm form;
                ComboBox ports;
                using (MeterLink gone = new MeterLink())
                {
                    form = new mainForm();
                    form.Show();
                    ports = Ui.Get<ComboBox>(form, "serialPort_cbb");
                    Ui.Click(form, "serialConn_btn");
                    // With no port chosen, connecting only gives zhuBack[2].
                    Assert.Equal(Texts(form, "zhuBack")[2], Ui.NextMessage());
                    ports.SelectedItem = gone.Port;
                }
                // The link behind the chosen port has been disposed, so connecting fails with the
                // port name followed by zhuBack[3].
                Ui.Click(form, "serialConn_btn");
                Assert.Equal(ports.Text + Texts(form, "zhuBack")[3], Ui.NextMessage());

                using (MeterLink meter = new MeterLink())
                {
                    form = meter.Connect();
                    Assert.True(PortOpen(form));
                    Assert.True(Ui.Get<Button>(form, "getadd_btn").Enabled);
                    // While connected, the button caption is zhuBack[4].
                    Assert.Equal(Texts(form, "zhuBack")[4], Ui.Get<Button>(form, "serialConn_btn").Text);
                    // Pressing the button again disconnects: the port closes, getting the address
                    // is disabled, and the caption goes back to zhuBack[1].
                    Ui.Click(form, "serialConn_btn");
                    Assert.False(PortOpen(form));
                    Assert.False(Ui.Get<Button>(form, "getadd_btn").Enabled);
                    Assert.Equal(Texts(form, "zhuBack")[1], Ui.Get<Button>(form, "serialConn_btn").Text);
                }
            });
        }

        [Fact]
        public void GetAddressIdentifiesTheMeter()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("BD", 9, "87654321"))
                {
                    mainForm form = meter.Identify();
                    Label address = Ui.Get<Label>(form, "address_edt");
                    Assert.Equal("87654321", address.Text);
                    Assert.Equal(Color.Green, address.ForeColor);
                    Assert.Equal(Texts(form, "TypeStr")[5], Ui.Get<Label>(form, "type_lb").Text);
                    Assert.Equal("4P V9:5A3C9999", Ui.Get<Label>(form, "ver_lb").Text);
                    // The items offered depend on the meter identified. This one offers Quadrant
                    // and not LCD Password.
                    List<string> items = Ui.Get<ComboBox>(form, "comboBox2").Items.Cast<string>().ToList();
                    Assert.Contains("Quadrant", items);
                    Assert.DoesNotContain("LCD Password", items);
                    Assert.Contains(Texts(form, "readone")[21], items);
                    Assert.True(Ui.Get<ComboBox>(form, "comboBox1").Enabled);
                }
            });
        }

        [Fact]
        public void ReadOnceReadsEveryItemOffered()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("BD", 10))
                {
                    mainForm form = meter.Identify();
                    ComboBox items = Ui.Get<ComboBox>(form, "comboBox2");
                    // A BD meter of version 10 offers 36 items, and each must read without any
                    // message.
                    Assert.Equal(36, items.Items.Count);
                    foreach (string item in items.Items.Cast<string>().ToList())
                    {
                        string shown = ReadOnce(form, item);
                        // The display items read starts with the line of item 1 rather than with
                        // its own name.
                        if (item == Texts(form, "readone")[24])
                            Assert.StartsWith(Texts(form, "zhuBack")[54] + ":  1  ", shown);
                        else
                            Assert.StartsWith(item, shown);
                        Assert.Empty(Ui.Messages);
                    }
                    Assert.Contains("Total L1 :  0004621.00 kWh", ReadOnce(form, Texts(form, "readone")[2]));

                    // With no item selected, reading gives zhuBack[11].
                    items.SelectedIndex = -1;
                    Ui.Click(form, "read_1_btn");
                    Assert.Equal(Texts(form, "zhuBack")[11], Ui.NextMessage());
                }
            });
        }

        [Fact]
        public void ChooseAndReadAList()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("BB", 10))
                {
                    mainForm form = meter.Identify();
                    Ui.Dialog = dialog =>
                    {
                        // Ticking every visible box of the choose dialog and accepting gives a BB
                        // meter a list of 34 commands.
                        foreach (CheckBox box in Ui.All(dialog).OfType<CheckBox>().Where(b => b.Visible))
                            box.Checked = true;
                        ((Button)dialog.AcceptButton).PerformClick();
                    };
                    Ui.Click(form, "choose_btn");
                    Assert.Equal(34, Ui.Get<List<int>>(form, "t_cmd").Count);
                    Ui.Click(form, "read_btn");
                    // Waits until the LCD password line has arrived before taking the data box.
                    Ui.Until(() => Data(form).Contains("LCD Password: 0000"));
                    string data = Data(form);
                    Assert.StartsWith(Texts(form, "readmore")[24] + ":  12345678", data);
                    foreach (string total in new[] { "Total L1 :  0004621.00 kWh", "Total L3 :  0012621.00 kWh", "Total L2 :  0008623.00 kVarh" })
                        Assert.Contains(total, data);
                    Assert.Contains("Powerdown Count: 0003", data);
                    Assert.Contains("Quadrant: Total: 1, L1: 1", data);
                    Assert.Empty(Ui.Messages);

                    Ui.Get<Form>(form, "select").Tag = null;
                    // Cancelling the choose dialog keeps the earlier list of 34 commands.
                    Ui.Dialog = dialog => ((Button)dialog.CancelButton).PerformClick();
                    Ui.Click(form, "choose_btn");
                    Assert.Equal(34, Ui.Get<List<int>>(form, "t_cmd").Count);
                }
            });
        }

        [Fact]
        public void WriteEachSettingAndReadItBack()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AD", 10))
                {
                    mainForm form = meter.Identify();
                    string[] sets = Texts(form, "sets"), readone = Texts(form, "readone"), zhuBack = Texts(form, "zhuBack");
                    Ui.Get<TextBox>(form, "password_edt").Text = "00000000";
                    var cases = new[]
                    {
                        new { setting = sets[1], text = (string)null, choice = 1, item = readone[18], shown = "04" },
                        new { setting = sets[2], text = (string)null, choice = 2, item = readone[19], shown = "001000.00 imp/kWh" },
                        new { setting = sets[3], text = "25", choice = -1, item = readone[23], shown = "25 s" },
                        new { setting = sets[5], text = (string)null, choice = 3, item = readone[25], shown = "1200" },
                        new { setting = sets[6], text = "123", choice = -1, item = readone[26], shown = "123" },
                        new { setting = sets[7], text = (string)null, choice = 2, item = readone[30], shown = "Odd" },
                        new { setting = sets[8], text = (string)null, choice = 2, item = readone[20], shown = zhuBack[34] },
                        new { setting = sets[9], text = (string)null, choice = -1, item = readone[28], shown = "00000.000 kWh" },
                        new { setting = "Clear Powerdown Count", text = (string)null, choice = -1, item = "Powerdown Count", shown = "0000" },
                        new { setting = "Set Tariff", text = (string)null, choice = 1, item = "Set Tariff", shown = "T2" },
                        new { setting = "LCD Password", text = "4321", choice = -1, item = "LCD Password", shown = "4321" },
                    };
                    foreach (var c in cases)
                    {
                        Assert.DoesNotContain(c.shown, ReadOnce(form, c.item));
                        Assert.Equal(zhuBack[37], Write(form, c.setting, c.text, c.choice));
                        Assert.Contains(c.shown, ReadOnce(form, c.item));
                    }
                    // After the address is written the meter answers to the new one, and getting
                    // the address reads it back.
                    Assert.Equal(zhuBack[37], Write(form, sets[0], "11223344"));
                    Ui.Click(form, "getadd_btn");
                    Ui.Until(() => Ui.Get<Label>(form, "address_edt").Text == "11223344");
                }
            });
        }

        [Fact]
        public void WriteRefusals()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AS", 10))
                {
                    mainForm form = meter.Identify();
                    string[] sets = Texts(form, "sets"), zhuBack = Texts(form, "zhuBack");
                    Ui.Get<TextBox>(form, "password_edt").Text = "99999999";
                    Assert.Equal(zhuBack[36], Write(form, sets[3], "12"));

                    Ui.Get<TextBox>(form, "password_edt").Text = "00000000";
                    // This is the answer given to the warning. Cancel drops the write and clears
                    // the choice; OK goes on to write it.
                    Ui.MessageAnswer = DialogResult.Cancel;
                    Assert.StartsWith("WARNING", Write(form, sets[1], null, 5));
                    Assert.Equal(-1, Ui.Get<ComboBox>(form, "sooutput_cb").SelectedIndex);
                    Ui.MessageAnswer = DialogResult.OK;
                    Assert.StartsWith("WARNING", Write(form, sets[1], null, 5));
                    Assert.Equal(zhuBack[37], Ui.NextMessage());
                    Assert.StartsWith("This meter was set to code 10", Write(form, sets[1], null, 0));
                    Assert.Contains("10", ReadOnce(form, Texts(form, "readone")[18]));
                }
            });
        }

        [Fact]
        public void SaveModeBatch()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AB", 10))
                {
                    mainForm form = meter.Identify();
                    string[] sets = Texts(form, "sets"), readone = Texts(form, "readone"), zhuBack = Texts(form, "zhuBack");
                    RichTextBox saved = Ui.Get<RichTextBox>(form, "SModeDataBox");
                    ComboBox settings = Ui.Get<ComboBox>(form, "comboBox1");
                    Ui.Get<TextBox>(form, "password_edt").Text = "00000000";
                    Ui.Click(form, "writeall_btn");
                    // Write All with no saved commands only asks for some.
                    Assert.Equal("Please choose command into save mode", Ui.NextMessage());

                    settings.SelectedItem = sets[3];
                    Ui.Get<TextBox>(form, "set_edt").Text = "07";
                    Ui.Click(form, "save_btn");
                    Ui.Get<TextBox>(form, "set_edt").Text = "08";
                    // Saving the same setting again replaces its line, so only the later value 08
                    // is kept.
                    Ui.Click(form, "save_btn");
                    settings.SelectedItem = sets[6];
                    Ui.Get<TextBox>(form, "set_edt").Text = "042";
                    Ui.Click(form, "save_btn");
                    settings.SelectedItem = "Set Tariff";
                    Ui.Get<ComboBox>(form, "sooutput_cb").SelectedIndex = 1;
                    Ui.Click(form, "save_btn");
                    Assert.Equal("\n" + sets[3] + ":  08\n" + sets[6] + ":  042\nSet Tariff:T2", saved.Text);

                    // button2 removes the last saved line.
                    Ui.Click(form, "button2");
                    Assert.Equal("\n" + sets[3] + ":  08\n" + sets[6] + ":  042", saved.Text);
                    saved.Clear();
                    // After the box is cleared, button3 shows the same two lines again, so the
                    // saved commands are kept apart from the box text.
                    Ui.Click(form, "button3");
                    Assert.Equal("\n" + sets[3] + ":  08\n" + sets[6] + ":  042", saved.Text);

                    // Write All sends both saved settings. The reads then show the scroll time as
                    // 8 s and the primary address as 042.
                    Ui.Click(form, "writeall_btn");
                    Assert.Equal(zhuBack[37], Ui.NextMessage());
                    Assert.Contains("     8 s", ReadOnce(form, readone[23]));
                    Assert.Contains("042", ReadOnce(form, readone[26]));

                    Ui.Click(form, "clr_btn");
                    // clr_btn empties the saved commands box.
                    Assert.Equal("", saved.Text);
                }
            });
        }

        [Fact]
        public void SilentMeterTimesOut()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AS", 10))
                {
                    mainForm form = meter.Identify();
                    string[] zhuBack = Texts(form, "zhuBack");
                    // Short intervals make the timeout come within the test.
                    Ui.Get<Timer>(form, "timerOut").Interval = 50;
                    Ui.Get<Timer>(form, "timer1").Interval = 200;
                    Ui.Get<TextBox>(form, "password_edt").Text = "00000000";
                    Assert.Equal(zhuBack[37], Write(form, Texts(form, "sets")[0], "11223344"));

                    // The meter now answers to 11223344 only.
                    Ui.Get<ComboBox>(form, "comboBox2").SelectedIndex = 0;
                    Ui.Click(form, "read_1_btn");
                    // The read button stays disabled while waiting for the reply. It is enabled
                    // again once the timeout gives zhuBack[39].
                    Assert.False(Ui.Get<Button>(form, "read_1_btn").Enabled);
                    Assert.Equal(zhuBack[39], Ui.NextMessage());
                    Assert.True(Ui.Get<Button>(form, "read_1_btn").Enabled);

                    Ui.Get<ComboBox>(form, "comboBox1").SelectedItem = Texts(form, "sets")[3];
                    Ui.Get<TextBox>(form, "set_edt").Text = "07";
                    Ui.Click(form, "save_btn");
                    Ui.Click(form, "writeall_btn");
                    // Write All times out the same way and leaves its button enabled.
                    Assert.Equal(zhuBack[39], Ui.NextMessage());
                    Assert.True(Ui.Get<Button>(form, "writeall_btn").Enabled);
                }
            });
        }

        [Fact]
        public void SaveTheDataToAFileAndCloseThePortWithTheWindow()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AS", 10))
                {
                    mainForm form = meter.Identify();
                    Ui.Click(form, "DataSave");
                    // With nothing read yet, saving is refused.
                    Assert.StartsWith("The Data is null.", Ui.NextMessage());

                    string shown = ReadOnce(form, Texts(form, "readone")[12]);
                    string path = Path.Combine(Path.GetTempPath(), "iec1107c-" + System.Guid.NewGuid().ToString("N") + ".txt");
                    Ui.Dialog = dialog =>
                    {
                        // The file name box is the one whose text is the meter address.
                        ComboBox name = Ui.All(dialog).OfType<ComboBox>().First(c => c.Text == "12345678");
                        name.Text = path;
                        ((Button)dialog.AcceptButton).PerformClick();
                    };
                    Ui.Click(form, "DataSave");
                    // The file holds each line of the data box followed by the platform's line
                    // end.
                    Assert.Equal(string.Concat(shown.Split('\n').Select(line => line + System.Environment.NewLine)), File.ReadAllText(path));
                    File.Delete(path);

                    form.Close();
                    // Closing the window closes its port.
                    Assert.False(PortOpen(form));
                }
            });
        }
    }
}
