// STAND-IN for UACHelper's WinForm helper (see UACHelper.cs).
using System.Windows.Forms;

namespace UACHelper
{
    public static class WinForm
    {
        /// <summary>
        /// Marks a button as one that needs elevation; with no shield icon here, its text says so.
        /// </summary>
        public static void ShieldifyButton(Button button)
        {
            if (!button.Text.EndsWith(" (admin)"))
                button.Text += " (admin)";
        }
    }
}
