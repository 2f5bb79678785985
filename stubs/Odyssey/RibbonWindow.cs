// Stand-in for the Odyssey library's RibbonWindow (Odyssey.Controls), written from how the program calls it:
// a plain Window that hands every window message to an overridable WndProc.
using System;
using System.Windows;
using System.Windows.Interop;

namespace Odyssey.Controls
{
    public class RibbonWindow : Window
    {
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        /// <summary>
        /// Window message hook. The base leaves every message to WPF's default handling.
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            return IntPtr.Zero;
        }
    }
}
