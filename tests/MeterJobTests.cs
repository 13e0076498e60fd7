using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IEC1107C_4P.Tests
{
    public class MeterJobTests
    {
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
                    Assert.Equal(Ui.Get<string[]>(form, "TypeStr")[5], Ui.Get<Label>(form, "type_lb").Text);
                    Assert.Equal("4P V9:5A3C9999", Ui.Get<Label>(form, "ver_lb").Text);
                    Assert.Contains("Quadrant", Ui.Get<ComboBox>(form, "comboBox2").Items.Cast<string>());
                    Assert.DoesNotContain("LCD Password", Ui.Get<ComboBox>(form, "comboBox2").Items.Cast<string>());
                    Assert.True(Ui.Get<ComboBox>(form, "comboBox1").Enabled);
                }
            });
        }
    }
}
