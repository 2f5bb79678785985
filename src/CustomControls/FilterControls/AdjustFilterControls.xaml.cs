/*
 * A test window that fills the filterStage panel with sample filter-stage controls and checks
 * their text boxes. Each load handler clears the panel and adds one new instance of every control
 * in a family, so the panel holds only the family last chosen. The width check then walks whatever
 * the panel currently holds and reports each text box that was given a fixed width, so it is
 * meaningful only after a load handler has run.
 */
using System.Windows;
using System.Windows.Controls;
using FilterProDT.Resources;
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls
{
    /// <summary>
    /// Interaction logic for AdjustFilterControls.xaml
    /// </summary>
    public partial class AdjustFilterControls : Window
    {
        public AdjustFilterControls()
        {
            InitializeComponent();
        }

        private void tbnLoadLowPasscontrols_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first stops repeated clicks from stacking duplicate stages; the old
            // controls are dropped and fresh instances are built each time.
            filterStage.Children.Clear();
            // The variable is typed as the FilterStage base so one variable can hold each concrete
            // stage in turn.
            FilterStage lwp = new LowPass.Lowpass_1Pole_NonUnityGain();
            filterStage.Children.Add(lwp);

            lwp = new LowPass.Lowpass_1Pole_UnityGain();
            filterStage.Children.Add(lwp);

            lwp = new LowPass.Lowpass_2Pole_MFB();
            filterStage.Children.Add(lwp);

            lwp = new LowPass.Lowpass_2Pole_SK_NonUnityGain();
            filterStage.Children.Add(lwp);

            lwp = new LowPass.Lowpass_2Pole_SK_UnityGain();
            filterStage.Children.Add(lwp);

        }

        private void tbnLoadAllPasscontrols_Click(object sender, RoutedEventArgs e)
        {
            filterStage.Children.Clear();
            FilterStage filterControls = new AllPass.AllPass_1Pole();
            filterStage.Children.Add( filterControls );

            filterControls = new AllPass.AllPass_2Pole();
            filterStage.Children.Add( filterControls );

        }

        private void tbnLoadBandPasscontrols_Click(object sender, RoutedEventArgs e)
        {
            filterStage.Children.Clear();

            FilterStage bp = new Bandpass.Bandpass_2Pole_MFB();
            filterStage.Children.Add(bp);

            bp = new Bandpass.Bandpass_2Pole_SK_NonUnityGain();
            filterStage.Children.Add(bp);

            bp = new Bandpass.Bandpass_2Pole_SK_UnityGain();
            filterStage.Children.Add(bp);

            // The band-pass button also loads the even-order subtractor and odd-order adder
            // band-stop controls, while the band-stop button loads only the two SK ones.
            bp = new Bandstop.Bandstop_EvenOrder_MFB_Subtractor();
            filterStage.Children.Add(bp);

            bp = new Bandstop.Bandstop_OddOrder_MFB_Adder();
            filterStage.Children.Add(bp);





        }

        private void tbnLoadHighPasscontrols_Click(object o, RoutedEventArgs e)
        {
            filterStage.Children.Clear();

            FilterStage hp = new Highpass.Highpass_1Pole_NonUnityGain();
            filterStage.Children.Add(hp);

            hp = new Highpass.Highpass_1Pole_UnityGain();
            filterStage.Children.Add(hp);

            hp = new Highpass.Highpass_2Pole_MFB();
            filterStage.Children.Add(hp);

            hp = new Highpass.Highpass_2Pole_SK_NonUnityGain();
            filterStage.Children.Add(hp);

            hp = new Highpass.Highpass_2Pole_SK_UnityGain();
            filterStage.Children.Add(hp);
        }

        private void tbnLoadBandstopcontrols_Click(object o, RoutedEventArgs e)
        {
            filterStage.Children.Clear();
            FilterStage bs = new Bandstop.Bandstop_2Pole_SK_NonUnityGain();
            filterStage.Children.Add(bs);

            bs = new Bandstop.Bandstop_2Pole_SK_UnityGain();
            filterStage.Children.Add(bs);

        }

        private void tbnTestTextBoxWidth_Click(object o, RoutedEventArgs e)
        {
            // Count is read on each pass, and the loop only reads the panel, so the bound stays
            // fixed; with an empty panel nothing is checked or shown.
            for (int filterStageCount = 0; filterStageCount < filterStage.Children.Count; filterStageCount++)
            {
                // Every child must be a FilterStage whose Content is a Panel (a Grid, Canvas or
                // StackPanel), or these casts fail.
                FilterStage s = (FilterStage)filterStage.Children[filterStageCount];

                // Only direct children of the Panel are checked, so text boxes nested deeper are
                // skipped.
                for (int i = 0; i < ((Panel)s.Content).Children.Count; i++)
                {
                    if (((Panel)s.Content).Children[i] is TextBox)
                    {
                        TextBox T = (TextBox)((Panel)s.Content).Children[i];
                        // The name of every direct text box is written to the console, whether or
                        // not its width is set.
                        System.Console.WriteLine(T.Name);
                        // Width is NaN when left automatic, which is the WPF default, so only text
                        // boxes with an explicit width raise a message, one modal box for each.
                        if (!double.IsNaN(T.Width))
                        {
                            MessageBox.Show(s + " " + T.Name + " " + MessagesResource.TextBoxWidthMessage + " " + T.Width);
                        }
                    }
                }

            }
        }
    }
}
