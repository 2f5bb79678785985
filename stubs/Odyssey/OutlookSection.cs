// Stand-in for the Odyssey library's OutlookSection (Odyssey.Controls), written from how the program calls it:
// a section of an OutlookBar (header and content) whose button in the bar raises the routed Click event.
using System.Windows;
using System.Windows.Controls;

namespace Odyssey.Controls
{
    public class OutlookSection : HeaderedContentControl
    {
        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OutlookSection));

        private static readonly ControlTemplate ContentOnly =
            new ControlTemplate(typeof(OutlookSection)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };

        public OutlookSection()
        {
            // The bar shows the header on the section's button, so the section itself presents its content only.
            Template = ContentOnly;
        }

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }
    }
}
