/*
 * Checks meter rules through the main window. MeterLink runs a meter of a chosen model and
 * firmware version on its own port. Ui.Run executes each test body on the UI thread and records
 * every message box. MeterJobTests helpers read or write one item by its text. Reply feeds bytes
 * straight into DataProcess, so the form's handling of a single reply can be checked without any
 * exchange.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace IEC1107C_4P.Tests
{
    /// <summary>
    /// The rules that the meter jobs rest on: value layouts by firmware version, replies that
    /// fail their check or come from another kind of meter, and the checks on what is written.
    /// </summary>
    public class RuleTests
    {
        /// <summary>Hands one reply to DataProcess as if it arrived in the given flow.</summary>
        static void Reply(mainForm form, int flow, byte[] reply)
        {
            // flowNo must be set first, because DataProcess handles the bytes according to the
            // flow it finds there. The length goes in as an int so that Ui.Call matches the
            // (byte[], int) signature.
            Ui.Set(form, "flowNo", flow);
            Ui.Call(form, "DataProcess", reply, reply.Length);
        }

        [Fact]
        public void ValuesAreReadInTheLayoutOfTheFirmwareVersion()
        {
            // Both meters are model BS and differ only in firmware version, so any difference in
            // the read texts comes from the version.
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("BS", 1))
                {
                    mainForm form = meter.Identify();
                    string[] readone = MeterJobTests.Texts(form, "readone");
                    // Version 1 gives per-tariff lines only, factors with two decimals and the
                    // ratio as "100:5". Its item at index 2 has no Total line.
                    Assert.Equal(readone[0] + "\rT1  0006300.75 kWh,\nT2  0006600.75 kWh\r", MeterJobTests.ReadOnce(form, readone[0]));
                    Assert.Contains("\rL1:  0.98\rL2:  0.95\rL3:  0.90\r", MeterJobTests.ReadOnce(form, readone[16]));
                    Assert.Equal(readone[21] + ":  100:5", MeterJobTests.ReadOnce(form, readone[21]));
                    Assert.DoesNotContain("Total", MeterJobTests.ReadOnce(form, readone[2]));
                }
                // Version 9 adds Total lines, gives three decimals for the same factors and shows
                // the ratio as six digits, 000100.
                using (MeterLink meter = new MeterLink("BS", 9))
                {
                    mainForm form = meter.Identify();
                    string[] readone = MeterJobTests.Texts(form, "readone");
                    Assert.EndsWith("\nTotal  0012901.50 kWh\r", MeterJobTests.ReadOnce(form, readone[0]));
                    Assert.EndsWith("\rL1:  0.980\rL2:  0.950\rL3:  0.900", MeterJobTests.ReadOnce(form, readone[16]));
                    Assert.Equal(readone[21] + ":  000100", MeterJobTests.ReadOnce(form, readone[21]));
                    Assert.StartsWith(readone[2] + "\rTotal L1 :  0004621.00 kWh\rT1 L1 ", MeterJobTests.ReadOnce(form, readone[2]));
                }
                // Neither meter raised a message box during any of the reads above.
                Assert.Empty(Ui.Messages);
            });
        }

        [Fact]
        public void RepliesThatFailTheirCheckEndTheExchange()
        {
            Ui.Run(() =>
            {
                // No meter is connected and every reply comes through Reply, so only the form's
                // handling of replies is tested.
                mainForm form = new mainForm();
                form.Show();
                // One reply that fails its check is reused in three flows. The message that ends
                // the exchange depends on the flow and, for flows 4 and 8, on the job code set
                // just before.
                byte[] reply = Encoding.ASCII.GetBytes("\u000210=0(230.1,229.6,231.2)\u0003\u0000");
                Reply(form, 2, reply);
                Assert.Equal(MeterJobTests.Texts(form, "zhuBack")[16], Ui.NextMessage());
                Ui.Set(form, "listCode", 13);
                Reply(form, 4, reply);
                Assert.Equal(MeterJobTests.Texts(form, "readmore")[6] + " " + MeterJobTests.Texts(form, "zhuBack")[31], Ui.NextMessage());
                Ui.Set(form, "readOnceCode", 13);
                Reply(form, 8, reply);
                Assert.Equal(MeterJobTests.Texts(form, "zhuBack")[35], Ui.NextMessage());
                // After the last failure the flow is back at 0, and nothing from the bad reply
                // reached the data box.
                Assert.Equal(0, Ui.Get<int>(form, "flowNo"));
                Assert.Equal("", Ui.Get<RichTextBox>(form, "returnDataBox").Text);
            });
        }

        [Fact]
        public void MetersOfAnotherKindAreTurnedAway()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("1P"))
                {
                    // Connect is used rather than Identify, because the message from clicking
                    // getadd_btn is what this test checks.
                    mainForm form = meter.Connect();
                    Ui.Click(form, "getadd_btn");
                    Assert.Equal(MeterJobTests.Texts(form, "zhuBack")[14], Ui.NextMessage());
                    // Turning the meter away leaves the read button enabled.
                    Assert.True(Ui.Get<Button>(form, "read_1_btn").Enabled);
                }
                using (MeterLink meter = new MeterLink("2P"))
                {
                    mainForm form = meter.Connect();
                    Ui.Click(form, "getadd_btn");
                    // A 2P meter is first named in a fixed English message, before any zhuBack
                    // text.
                    Assert.Equal("This is 2P meter!", Ui.NextMessage());
                    // Replies are then injected by hand: "/2P" in flow 1 and "/1P" in flow 9 each
                    // get the message for their kind.
                    Reply(form, 1, Encoding.ASCII.GetBytes("/2P\r\n"));
                    Assert.Equal(MeterJobTests.Texts(form, "zhuBack")[15], Ui.NextMessage());
                    Reply(form, 9, Encoding.ASCII.GetBytes("/1P\r\n"));
                    Assert.Equal(MeterJobTests.Texts(form, "zhuBack")[14], Ui.NextMessage());
                }
            });
        }

        [Fact]
        public void WrongSettingsAreRefusedBeforeAnythingIsSent()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AB", 10))
                {
                    mainForm form = meter.Identify();
                    string[] sets = MeterJobTests.Texts(form, "sets"), zhuBack = MeterJobTests.Texts(form, "zhuBack");
                    Ui.Get<TextBox>(form, "password_edt").Text = "00000000";
                    // Seven digits are refused, and 99999999 is refused with the same message even
                    // though it has eight.
                    Assert.Equal(zhuBack[6], MeterJobTests.Write(form, sets[0], "1234567"));
                    Assert.Equal(zhuBack[6], MeterJobTests.Write(form, sets[0], "99999999"));
                    Assert.Equal(zhuBack[7], MeterJobTests.Write(form, sets[1]));
                    // Both 5 and 31 are refused for sets[3], each with the setting's name in
                    // front.
                    Assert.Equal(sets[3] + " " + zhuBack[8], MeterJobTests.Write(form, sets[3], "5"));
                    Assert.Equal(sets[3] + " " + zhuBack[8], MeterJobTests.Write(form, sets[3], "31"));
                    // For sets[6], the value 12 is refused without the setting's name, while 251
                    // is refused with it.
                    Assert.Equal(zhuBack[8], MeterJobTests.Write(form, sets[6], "12"));
                    Assert.Equal(sets[6] + " " + zhuBack[8], MeterJobTests.Write(form, sets[6], "251"));
                    Assert.Equal("LCD Password " + zhuBack[8], MeterJobTests.Write(form, "LCD Password", "12a4"));
                    Assert.Equal(zhuBack[7], MeterJobTests.Write(form, "Set Tariff"));
                    // flowNo still being 0 shows that none of the refused writes started an
                    // exchange.
                    Assert.Equal(0, Ui.Get<int>(form, "flowNo"));

                    // An M-bus module takes primary address 000, which Modbus ones refuse.
                    Assert.Equal(zhuBack[37], MeterJobTests.Write(form, sets[6], "000"));

                    // checkKeyInput marks a letter as handled, which drops the key, and lets a
                    // digit through.
                    KeyPressEventArgs letter = new KeyPressEventArgs('a'), digit = new KeyPressEventArgs('7');
                    Ui.Call(form, "checkKeyInput", form, letter);
                    Ui.Call(form, "checkKeyInput", form, digit);
                    Assert.True(letter.Handled);
                    Assert.False(digit.Handled);
                }
            });
        }
    }
}
