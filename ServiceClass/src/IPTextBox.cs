using System;
using System.Windows.Forms;

namespace IPTextBox
{
    /// <summary>
    /// Box for an IPv4 address in dotted form ("..." when empty), used by the 019 setup dialogs and
    /// the 020 setup views. A click on the box raises OnClickIPTextBox.
    /// </summary>
    public class IPTextBox : TextBox
    {
        public event EventHandler OnClickIPTextBox;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            OnClickIPTextBox?.Invoke(this, e);
        }
    }
}
