/*
 * Lets the view model show a message, with or without a caption, without calling MessageBox
 * directly.
 */
namespace ManagementServer.ServerAdministration
{
    public interface IMessageBoxService
    {
        void Show(string text);
        void Show(string caption, string text);
    }
}
