// Stand-in for the Odyssey library's SkinManager and SkinId (Odyssey.Controls.Classes), written from how the
// program calls them: the skin sets the background brush that every OutlookBar takes from the application resources.
using System.Windows;
using System.Windows.Media;

namespace Odyssey.Controls.Classes
{
    public enum SkinId
    {
        Blue,
        Silver,
        Black
    }

    public static class SkinManager
    {
        internal static readonly object BackgroundKey = new object();
        private static SkinId _skinId = SkinId.Blue;

        public static SkinId SkinId
        {
            get { return _skinId; }
            set
            {
                _skinId = value;
                if (Application.Current != null)
                {
                    Color colour = value == SkinId.Black ? Color.FromRgb(0x9A, 0x9A, 0x9A)
                                 : value == SkinId.Silver ? Color.FromRgb(0xE3, 0xE6, 0xEA)
                                 : Color.FromRgb(0xD5, 0xE3, 0xF5);
                    Application.Current.Resources[BackgroundKey] = new SolidColorBrush(colour);
                }
            }
        }
    }
}
