/*
 * Shows text in a standard WPF MessageBox. The two-argument overload takes the caption first, but
 * MessageBox.Show takes the text first, so the arguments are swapped.
 */
using System.Windows;

namespace ManagementServer.ServerAdministration
{
    public class MessageBoxService : IMessageBoxService
    {
        public void Show(string text)
        {
            MessageBox.Show(text);
        }

        public void Show(string caption, string text)
        {
            MessageBox.Show(text, caption);
        }
    }
}
