// Stand-in for the Odyssey library's OutlookBar (Odyssey.Controls), written from how the program calls it:
// a plain WPF navigation pane holding OutlookSection children, showing the selected section's content under
// a title (NavigationPaneText) and one button per section (up to MaxNumberOfButtons) below it.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using Odyssey.Controls.Classes;

namespace Odyssey.Controls
{
    /// <summary>
    /// Builds a gray-bordered dock panel with a bound bold title on top, a stack of header buttons
    /// at the bottom and the selected section in between. Any change to Sections rebuilds every
    /// button, and a click selects that button's section and then raises the section's Click event.
    /// Selection starts at the first section in OnInitialized and moves back to the first when
    /// nothing is selected or the selected section is removed. SelectedSectionChanged fires only
    /// for a non-null new section, and buttons beyond MaxNumberOfButtons (coerced to at least zero)
    /// are collapsed.
    /// </summary>
    [ContentProperty("Sections")]
    public class OutlookBar : Border
    {
        public static readonly DependencyProperty NavigationPaneTextProperty =
            DependencyProperty.Register("NavigationPaneText", typeof(object), typeof(OutlookBar));

        public static readonly DependencyProperty MaxNumberOfButtonsProperty =
            DependencyProperty.Register("MaxNumberOfButtons", typeof(int), typeof(OutlookBar),
                                        new FrameworkPropertyMetadata(5, (d, e) => ((OutlookBar)d).UpdateButtons(), (d, v) => Math.Max(0, (int)v)));

        public static readonly RoutedEvent SelectedSectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedSectionChanged", RoutingStrategy.Bubble,
                                             typeof(RoutedPropertyChangedEventHandler<OutlookSection>), typeof(OutlookBar));

        private readonly ObservableCollection<OutlookSection> _sections = new ObservableCollection<OutlookSection>();
        private readonly ContentControl _sectionHost = new ContentControl { Focusable = false };
        private readonly StackPanel _buttons = new StackPanel();
        private OutlookSection _selected;

        public OutlookBar()
        {
            var title = new ContentPresenter { Margin = new Thickness(6, 4, 6, 4) };
            title.SetBinding(ContentPresenter.ContentProperty, new Binding("NavigationPaneText") { Source = this });
            TextElement.SetFontWeight(title, FontWeights.Bold);
            DockPanel.SetDock(title, Dock.Top);
            DockPanel.SetDock(_buttons, Dock.Bottom);

            var panel = new DockPanel();
            panel.Children.Add(title);
            panel.Children.Add(_buttons);
            panel.Children.Add(_sectionHost);
            Child = panel;
            BorderThickness = new Thickness(1);
            BorderBrush = System.Windows.Media.Brushes.Gray;
            SetResourceReference(BackgroundProperty, SkinManager.BackgroundKey);

            _sections.CollectionChanged += OnSectionsChanged;
        }

        public ObservableCollection<OutlookSection> Sections
        {
            get { return _sections; }
        }

        public object NavigationPaneText
        {
            get { return GetValue(NavigationPaneTextProperty); }
            set { SetValue(NavigationPaneTextProperty, value); }
        }

        public int MaxNumberOfButtons
        {
            get { return (int)GetValue(MaxNumberOfButtonsProperty); }
            set { SetValue(MaxNumberOfButtonsProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<OutlookSection> SelectedSectionChanged
        {
            add { AddHandler(SelectedSectionChangedEvent, value); }
            remove { RemoveHandler(SelectedSectionChangedEvent, value); }
        }

        private void OnSectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _buttons.Children.Clear();
            foreach (OutlookSection section in _sections)
            {
                var button = new Button { Padding = new Thickness(6, 4, 6, 4), HorizontalContentAlignment = HorizontalAlignment.Left };
                button.SetBinding(ContentControl.ContentProperty, new Binding("Header") { Source = section });
                OutlookSection target = section;
                button.Click += delegate
                {
                    Select(target);
                    target.RaiseEvent(new RoutedEventArgs(OutlookSection.ClickEvent, target));
                };
                _buttons.Children.Add(button);
            }
            UpdateButtons();

            if (IsInitialized && (_selected == null || !_sections.Contains(_selected)))
            {
                Select(_sections.Count > 0 ? _sections[0] : null);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The sections' headers are set by now, so the first selection is made here.
            Select(_sections.Count > 0 ? _sections[0] : null);
        }

        private void UpdateButtons()
        {
            for (int i = 0; i < _buttons.Children.Count; i++)
            {
                _buttons.Children[i].Visibility = i < MaxNumberOfButtons ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void Select(OutlookSection section)
        {
            if (section == _selected)
            {
                return;
            }
            OutlookSection old = _selected;
            _selected = section;
            _sectionHost.Content = section;
            if (section != null)
            {
                RaiseEvent(new RoutedPropertyChangedEventArgs<OutlookSection>(old, section, SelectedSectionChangedEvent));
            }
        }
    }
}
