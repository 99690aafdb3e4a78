/*
 * Wraps a raw window handle as a WinForms IWin32Window, so it can be passed wherever that
 * interface is expected.
 */
using System.Diagnostics;
using System;

namespace OleDbHelper
{
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        public WindowWrapper()
        {
            this.Handle = IntPtr.Zero;
        }

        public WindowWrapper(IntPtr handle)
        {
            this.Handle = handle;
        }

        public WindowWrapper(string processName)
        {
            foreach (var process in Process.GetProcessesByName(processName))
            {
                // Takes the first process of that name whose main window has a title; if none has
                // one, Handle stays IntPtr.Zero.
                if (process.MainWindowTitle != string.Empty)
                {
                    this.Handle = process.MainWindowHandle;
                    break;
                }
            }
        }

        public IntPtr Handle { get; set; }
    }
}
