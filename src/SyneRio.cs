using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Tekla.Structures.Dialog;

/// <summary>
/// The plug-in's dialog: a labelled control for each StructuresData field, named as the field. OK
/// applies the values for the host and closes; Cancel closes.
/// </summary>
public class SyneRio : PluginFormBase
{
    public SyneRio()
    {
        Text = "SyneRio";
        // Each public StructuresData field gets a label and a control named as the field, in the
        // order reflection returns the fields; the host's values are looked up by those names.
        ClientSize = new Size(420, 600);
        TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoScroll = true, Dock = DockStyle.Fill };
        foreach (FieldInfo field in typeof(StructuresData).GetFields())
        {
            Control control = new TextBox();
            if (field.FieldType == typeof(int))
            {
                // The selected index is stored, so the order of the items is their meaning.
                ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                list.Items.AddRange(Items(field.Name));
                control = list;
            }
            else if (field.Name.StartsWith("cbFilter"))
            {
                // Filter fields are editable combo boxes, so a filter name can be typed and is
                // kept as text, not as an index.
                control = new ComboBox();
            }
            control.Name = field.Name;
            control.Width = 200;
            // The label drops the prefix: "txtCcpd_name1" shows as "Ccpd_name1" and "cbDetailType"
            // as "DetailType".
            table.Controls.Add(new Label { Text = field.Name.Substring(field.Name.StartsWith("txt") ? 3 : 2), AutoSize = true });
            table.Controls.Add(control);
        }
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        // Apply runs before Close, while the controls still hold what was entered.
        ok.Click += delegate { Apply(); Close(); };
        Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35 };
        buttons.Controls.AddRange(new Control[] { ok, cancel });
        Controls.AddRange(new Control[] { table, buttons });
        AcceptButton = ok;
        CancelButton = cancel;
    }

    private static object[] Items(string field)
    {
        if (field == "cbDetailType")
        {
            return new object[] { "End", "Intermediate", "Intermediate reverse" };
        }
        if (field.StartsWith("cbConnectionType"))
        {
            return new object[] { "None", "Found beam primary", "Found beam secondary" };
        }
        // This test must stay above the "cbConnUpv" one, because that prefix also matches
        // "cbConnUpvPSW" fields.
        if (field.StartsWith("cbConnUpvPSW"))
        {
            return new object[] { "Primary's plane", "Secondary's plane", "Global" };
        }
        if (field.StartsWith("cbConnUpv"))
        {
            return new object[] { "Auto", "+Y", "-Y", "-X", "+X", "+Z", "-Z" };
        }
        // Every other int field picks a beam by these; the ConnBy fields use 1 for Name and 2 for
        // Filter.
        return new object[] { "Class", "Name", "Filter" };
    }
}
