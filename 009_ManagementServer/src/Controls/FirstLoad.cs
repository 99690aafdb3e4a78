/*
 * Defines the handler signature for a first-load event: a sender plus plain EventArgs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace ManagementServer.Controls
{
    public delegate void FirstLoadHandler(object sender, System.EventArgs e);
}
