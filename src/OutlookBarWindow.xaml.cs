/*
 * Main window built on the Odyssey RibbonWindow, hosting an Outlook-style navigation bar named
 * bar. The constructor applies the Silver skin and labels the navigation pane with the first
 * section's header. A WndProc override gives DWM the first look at each message and treats title
 * and icon changes specially. The remaining handlers change the skin, the bar's button count and
 * the header text as the user clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Odyssey.Native;
using Odyssey.Controls;
using Odyssey.Controls.Classes;
using System.Windows.Interop;
using Odyssey;

namespace FilterProDT {
    /// <summary>
    /// Interaction logic for OutlookBarWindow.xaml
    /// </summary>
    public partial class OutlookBarWindow : Odyssey.Controls.RibbonWindow {
        public OutlookBarWindow() {
            InitializeComponent();

            SkinManager.SkinId = SkinId.Silver;
            // The index and cast need at least one section, and the first one must be an
            // OutlookSection, or construction throws.
            bar.NavigationPaneText = ((OutlookSection)bar.Sections[0]).Header;
        }

        /// <summary>
        /// Method override to catch events.  
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            IntPtr result = IntPtr.Zero;
            // DwmDefWindowProc exists only from Windows major version 6 on. It gets the first
            // chance at each message, and if it handles one, result is returned as is.
            if (Environment.OSVersion.Version.Major >= 6)
                handled = NativeMethods.DwmDefWindowProc(hwnd, msg, wParam, lParam, out result);
            // For messages DWM did not handle: a title change keeps handled false, schedules a new
            // arrange pass and falls through to return the DWM result; an icon change goes
            // straight to DefWindowProc, skipping the base WndProc; every other message goes to
            // the base.
            if (!handled)
                switch ((NativeMethods.WM)msg) {
                    case NativeMethods.WM.WM_SETTEXT:
                        handled = false;
                        InvalidateArrange();
                        break;
                    case NativeMethods.WM.WM_SETICON:
                        handled = false;
                        return NativeMethods.DefWindowProc(hwnd, (NativeMethods.WM)msg, wParam, lParam);
                    default:
                        return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
                }
            // Reached for DWM-handled messages and WM_SETTEXT; result is zero unless
            // DwmDefWindowProc set it.
            return result;
        }

        #region skin events

        private void OutlookBarIncClick(object sender, RoutedEventArgs e) {
            // Changes the visible button count by one, with no range check in this handler.
            ++this.bar.MaxNumberOfButtons;
        }

        private void OutlookBarDecClick(object sender, RoutedEventArgs e) {
            --this.bar.MaxNumberOfButtons;
        }

        private void bar_SelectedSectionChanged(object sender, RoutedPropertyChangedEventArgs<OutlookSection> e) {
            // The label is updated only once the window is initialized, so a selection change
            // raised while the XAML loads leaves it alone; the pane text is updated either way.
            if (this.IsInitialized)
                label.Text = e.NewValue.Header.ToString();

            this.bar.NavigationPaneText = e.NewValue.Header;
        }

        private void BlueSkinClick(object sender, RoutedEventArgs e) {
            SkinManager.SkinId = SkinId.Blue;
        }

        private void SilverSkinClick(object sender, RoutedEventArgs e) {
            SkinManager.SkinId = SkinId.Silver;
        }

        private void BlackSkinClick(object sender, RoutedEventArgs e) {
            SkinManager.SkinId = SkinId.Black;
        }

        #endregion
    }
}
