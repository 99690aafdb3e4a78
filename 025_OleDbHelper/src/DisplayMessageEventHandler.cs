/*
 * Delegate for events that pass a text message in MessageEventArgs.
 */
namespace OleDbHelper
{
    public delegate void DisplayMessageEventHandler(object sender, MessageEventArgs e);
}
