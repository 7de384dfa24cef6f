// Stand-in for Tekla Structures' plug-in dialog base (Tekla.Structures.Dialog).
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tekla.Structures.Dialog
{
    public class PluginFormBase : Form
    {
        /// <summary>
        /// The values that Apply() collected, under each control's name, for the host to put into
        /// the plug-in's data.
        /// </summary>
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>
        /// Collects each TextBox's text, each drop-down list's selected index and each editable
        /// ComboBox's text on the form.
        /// </summary>
        protected void Apply()
        {
            Collect(Controls);
        }

        private void Collect(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                ComboBox box = control as ComboBox;
                if (control is TextBox)
                {
                    Values[control.Name] = control.Text;
                }
                else if (box != null)
                {
                    Values[control.Name] = box.DropDownStyle == ComboBoxStyle.DropDownList ? (object)box.SelectedIndex : box.Text;
                }
                Collect(control.Controls);
            }
        }
    }
}
