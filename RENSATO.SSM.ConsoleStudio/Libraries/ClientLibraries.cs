// Pieces of the console client's own absent libraries that ExternalProcessForm uses:
// the progress popup (PopupWindow), the client's main window base (CustomControl.ViewForm)
// and the two service namespaces it names.
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.PopupWindow
{
    /// <summary>"Loading" popup shown while a configuration panel loads; its owner closes it.</summary>
    public class ProgressWindow : Form
    {
        public ProgressWindow()
        {
            Text = "Loading";
            Controls.Add(new Label { Text = "Loading...", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }
    }
}

namespace RENSATO.SSM.Libraries.CustomControl.ViewForm
{
    /// <summary>Top-level client window; remembers the window state last acted on.</summary>
    public class MetroForm : Form
    {
        public FormWindowState LastWindowState { get; set; } = FormWindowState.Normal;
    }
}

namespace RENSATO.SSM.ConsoleStudio.Services.SystemService { }
namespace RENSATO.SSM.ConsoleStudio.Services.DataService { }
