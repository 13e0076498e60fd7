using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IEC1107C_4P.Tests
{
    /// <summary>The LCD display items dialog, opened by choosing its setting in the main window.</summary>
    public class DisplayTests
    {
        /// <summary>Chooses the LCD display setting, lets the dialog be answered, and returns how it ended.</summary>
        static DialogResult ChooseDisplaySetting(mainForm form, System.Action<Form> answer)
        {
            // Only the handler sets this, so it stays None when no dialog opens.
            DialogResult result = DialogResult.None;
            Ui.Dialog = dialog =>
            {
                // The handler answers only once the items panel has been filled, so the checks see
                // every item.
                Ui.Until(() => Ui.Get<FlowLayoutPanel>(dialog, "items_pnl").Controls.Count > 0);
                answer(dialog);
                result = dialog.DialogResult;
            };
            // Choosing the setting opens the dialog. The window's port has to be open again once
            // that returns.
            Ui.Get<ComboBox>(form, "comboBox1").SelectedItem = Ui.Get<string[]>(form, "sets")[4];
            Assert.True(MeterJobTests.PortOpen(form));
            return result;
        }

        [Fact]
        public void DisplayItemsAreReadAndWrittenBack()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AS", 10))
                {
                    mainForm form = meter.Identify();
                    DialogResult result = ChooseDisplaySetting(form, dialog =>
                    {
                        CheckBox[] items = Ui.Get<FlowLayoutPanel>(dialog, "items_pnl").Controls.Cast<CheckBox>().ToArray();
                        Assert.Equal(8, items.Length);
                        Assert.All(items, item => Assert.True(item.Checked));
                        // The window's port stays closed while the dialog is up.
                        Assert.False(MeterJobTests.PortOpen(form));
                        items[1].Checked = false;
                        items[4].Checked = false;
                        Ui.Get<TextBox>(dialog, "password_edt").Text = "00000000";
                        Ui.Click(dialog, "OK_btn");
                    });
                    Assert.Equal(DialogResult.OK, result);
                    string[] zhuBack = Ui.Get<string[]>(form, "zhuBack");
                    string shown = MeterJobTests.ReadOnce(form, Ui.Get<string[]>(form, "readone")[24]);
                    // The read-back numbers items from 1. Items 2 and 5 now show zhuBack[25], and
                    // item 6, still checked, shows zhuBack[24].
                    Assert.Contains(zhuBack[54] + ":  2  " + zhuBack[25], shown);
                    Assert.Contains(zhuBack[54] + ":  5  " + zhuBack[25], shown);
                    Assert.Contains(zhuBack[54] + ":  6  " + zhuBack[24], shown);
                    Assert.Empty(Ui.Messages);
                }
            });
        }

        [Fact]
        public void AWrongPasswordKeepsTheDialogOpen()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AS", 10))
                {
                    mainForm form = meter.Identify();
                    string[] zhuBack = Ui.Get<string[]>(form, "zhuBack");
                    Label address = Ui.Get<Label>(form, "address_edt");
                    address.Text = "Waiting...";
                    // With the address label not showing an identified meter, the setting gives
                    // zhuBack[10] and the result stays None. The answer passed is null, so a
                    // dialog that did open would make the handler fail.
                    Assert.Equal(DialogResult.None, ChooseDisplaySetting(form, null));
                    Assert.Equal(zhuBack[10], Ui.NextMessage());
                    address.Text = "12345678";
                    // Moves the selection away, so choosing the display setting again is a change
                    // of selection.
                    Ui.Get<ComboBox>(form, "comboBox1").SelectedIndex = 0;

                    DialogResult result = ChooseDisplaySetting(form, dialog =>
                    {
                        Ui.Get<FlowLayoutPanel>(dialog, "items_pnl").Controls.Cast<CheckBox>().First().Checked = false;
                        Ui.Get<TextBox>(dialog, "password_edt").Text = "11111111";
                        Ui.Click(dialog, "OK_btn");
                        Assert.Equal("Wrong password.", Ui.NextMessage());
                        Assert.True(dialog.Visible);
                        Ui.Click(dialog, "Cancel_btn");
                    });
                    Assert.Equal(DialogResult.Cancel, result);
                    // Cancel wrote nothing. Item 1, unchecked only in the dialog, still reads as
                    // zhuBack[24].
                    Assert.StartsWith(zhuBack[54] + ":  1  " + zhuBack[24], MeterJobTests.ReadOnce(form, Ui.Get<string[]>(form, "readone")[24]));
                }
            });
        }
    }
}
