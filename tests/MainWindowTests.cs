using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IEC1107C_4P.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowIsBuiltFromTheDataFiles()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink())
                {
                    mainForm form = new mainForm();
                    form.Show();
                    // Captions are picked by their index among the file's lines, so reordering the
                    // file changes what these asserts expect.
                    string[] lang = File.ReadAllLines(Path.Combine(Application.StartupPath, "language", "English4.lang"));
                    Assert.Equal(lang[1], Ui.Get<GroupBox>(form, "groupBox7").Text);
                    Assert.Equal(lang[18], Ui.Get<GroupBox>(form, "reData_gb").Text);
                    Assert.Equal(lang[17], Ui.Get<Button>(form, "write_btn").Text);
                    Assert.Equal(lang[6], Ui.Get<Button>(form, "getadd_btn").Text);
                    Assert.Equal(lang[89 + 1], Ui.Get<Button>(form, "serialConn_btn").Text);
                    Assert.True(Ui.All(form).OfType<ButtonBase>().Concat<Control>(Ui.All(form).OfType<GroupBox>()).All(c => c.Text != ""));
                    Assert.NotNull(Ui.Get<Panel>(form, "panel1").BackgroundImage);
                    ComboBox ports = Ui.Get<ComboBox>(form, "serialPort_cbb");
                    Assert.Contains(meter.Port, ports.Items.Cast<string>());
                    Assert.Equal(ports.Items.Cast<string>().OrderBy(p => p, System.StringComparer.Ordinal), ports.Items.Cast<string>());
                    // Getting the address and choosing a setting stay disabled until a port is
                    // connected.
                    Assert.False(Ui.Get<Button>(form, "getadd_btn").Enabled);
                    Assert.False(Ui.Get<ComboBox>(form, "comboBox1").Enabled);
                }
            });
        }

        [Fact]
        public void AnotherProgramShowsItAsADialog()
        {
            Ui.Run(() =>
            {
                using (MeterLink meter = new MeterLink("AB", 10))
                {
                    // The names passed here are what the type label shows. An AB meter is shown as
                    // model 1.
                    mainForm form = new mainForm(new[] { "model 0", "model 1", "model 2", "model 3", "model 4", "model 5" });
                    Ui.Dialog = dialog =>
                    {
                        Ui.Get<ComboBox>(form, "serialPort_cbb").SelectedItem = meter.Port;
                        Ui.Click(form, "serialConn_btn");
                        Ui.Click(form, "getadd_btn");
                        // Waits for the identification to finish before ending the dialog.
                        Ui.Until(() => Ui.Get<Label>(form, "type_lb").Text == "model 1");
                        // Pressing button1 is what ends the dialog with Yes.
                        Ui.Click(form, "button1");
                    };
                    Assert.Equal(DialogResult.Yes, form.ShowDialog());
                }
            });
        }
    }
}
