using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class DialogTests
{
    [Fact]
    public void Ok_AppliesEveryFieldUnderItsOwnName()
    {
        using (SyneRio dialog = new SyneRio())
        {
            dialog.Show();
            dialog.Controls.Find("txtCcpd_name1", true)[0].Text = "D1";
            ((ComboBox)dialog.Controls.Find("cbConnUpv2", true)[0]).SelectedIndex = 5;
            dialog.Controls.Find("cbFilter1Prim", true)[0].Text = "main";

            ((Button)dialog.AcceptButton).PerformClick();

            FieldInfo[] fields = typeof(StructuresData).GetFields();
            // Every public field must come back under its own name, with none extra.
            Assert.Equal(fields.Select(f => f.Name).OrderBy(n => n), dialog.Values.Keys.OrderBy(n => n));
            Assert.All(fields, f => Assert.IsType(f.FieldType, dialog.Values[f.Name]));
            // cbDetailType is left untouched, so it gives -1, the index of a list with nothing
            // selected; the filter comes back as its typed text.
            Assert.Equal(new object[] { "D1", 5, "main", -1 }, new[] { "txtCcpd_name1", "cbConnUpv2", "cbFilter1Prim", "cbDetailType" }.Select(n => dialog.Values[n]));
        }
    }
}
