// Stand-in for the Odyssey library's NativeMethods (Odyssey.Native), written from how the program calls it:
// the window messages and the two Win32 window procedures OutlookBarWindow uses.
using System;
using System.Runtime.InteropServices;

namespace Odyssey.Native
{
    public static class NativeMethods
    {
        public enum WM
        {
            WM_SETTEXT = 0x000C,
            WM_SETICON = 0x0080
        }

        [DllImport("dwmapi.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DwmDefWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, out IntPtr result);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr DefWindowProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam);
    }
}
