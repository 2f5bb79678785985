/*
 * A WPF control for one differential multiple-feedback bandpass stage. It shows editable R and C
 * values in text boxes, with R1, R2, C1 and C2 mirrored in a second set of boxes, and shows
 * read-only stage data in labels. All ten text boxes share three handlers. Gaining focus saves the
 * box text into OriginalValue, and losing focus or pressing Escape writes it back. Return or Tab
 * reports the edit through OnElementValueChanged along with the ElementChanged event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using FilterProDT;
using FilterProDT.CustomControls;
using FilterProDT.CustomControls.FilterControls;


using FilterPro.Common;
using FilterPro.Presenter;

namespace FilterProDT.CustomControls.FilterControls.Bandpass
{
	public partial class Bandpass_Differential_MFB : FilterStage, FilterPro.Common.ITwoPoleMFB, FilterPro.Common.IOnePoleUnityGain
	{
        /// <summary>
        /// One slot shared by all ten boxes; it holds the trimmed text of whichever box last gained
        /// focus.
        /// </summary>
        public string OriginalValue { get; set; }

        public Bandpass_Differential_MFB()
        {
            // Must run first, because it creates the named boxes and labels that the handler
            // wiring below refers to.
            this.InitializeComponent();

            // Add event handling for the textboxes
            R1textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            // The _2 boxes and the gain box get the same handlers as the main boxes, so they save,
            // restore and commit in the same way.
            R1textBox_2.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            R2textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            R2textBox_2.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            R3textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            C1textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            C2textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            C1textBox_2.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            C2textBox_2.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            text_MidbandGain.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);

            R1textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            R2textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            R3textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            R1textBox_2.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            R2textBox_2.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            C1textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            C2textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            C1textBox_2.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            C2textBox_2.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            text_MidbandGain.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);

            R1textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            R2textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            R3textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            R1textBox_2.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            R2textBox_2.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            C1textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            C2textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            C1textBox_2.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            C2textBox_2.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            text_MidbandGain.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
        }

		#region Members used by ElementTemplate
		/// <summary>
		/// The setter fills both the main box and its _2 twin so both halves of the differential
		/// circuit show the same value. The getter reads only the main box, trimmed.
		/// </summary>
		public string R1 
		{
            get { return R1textBox.Text.Trim(); }
            set { R1textBox.Text = value; R1textBox_2.Text = value; }
        }
		public string C1 
		{
            get { return C1textBox.Text.Trim(); }
            set { C1textBox.Text = value; C1textBox_2.Text = value; }
        }
		public string FilterStage 
		{
            get { return label_FilterStage.Content.ToString(); }
            set { label_FilterStage.Content = value; }
        }
		public string PassbandGain 
		{
            // Unlike the component getters, this returns the text untrimmed.
            get { return text_MidbandGain.Text; }
            set { text_MidbandGain.Text = value; }
        }
		public string NaturalFrequency 
		{
            get { return label_CenterFrequency.Content.ToString(); }
            set { label_CenterFrequency.Content = value; }
        }
		public string PassbandBandwidth 
		{
            get { return label_PassbandBandwidth.Content.ToString(); }
            set { label_PassbandBandwidth.Content = value; }
        }
		public string FilterResponse 
		{
            get { return label_FilterResponse.Content.ToString(); }
            set { label_FilterResponse.Content = value; }
        }
		public string FilterTopology 
		{
            get { return label_FilterTopology.Content.ToString(); }
            set { label_FilterTopology.Content = value; }
        }
		public string Q 
		{
            get { return label_Q.Content.ToString(); }
            set { label_Q.Content = value; }
        }
		public string GainBandwidthProduct 
		{
            get { return label_GBW.Content.ToString(); }
            set { label_GBW.Content = value; }
        }
		/// <summary>
		/// Write-only. False uses Hidden rather than Collapsed, so the labels keep their layout
		/// space; both input labels change together.
		/// </summary>
		public bool isVinVisible { set { Vin1label.Visibility = Vin2label.Visibility = (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden; } }
        public bool isVoutVisible { set { Vout1label.Visibility = Vout2label.Visibility = (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden; } }

        /// <summary>
        /// Attach handlers here; the event is passed to OnElementValueChanged when Return or Tab is
        /// pressed.
        /// </summary>
        public event EventHandler<FilterPro.Common.DataEventArgs<FilterPro.Common.UIFilterDataChanged>> ElementChanged;
		#endregion

        #region ITwoPoleMFB Members

        public string R2 
		{
            get { return R2textBox.Text.Trim(); }
            set { R2textBox.Text = value; R2textBox_2.Text = value; }
        }
        public string C2 
		{
            get { return C2textBox.Text.Trim(); }
            set { C2textBox.Text = value; C2textBox_2.Text = value; }
        }
        /// <summary>
        /// R3 has no _2 box, so only one box is read and written.
        /// </summary>
        public string R3 
		{
            get { return R3textBox.Text.Trim(); }
            set { R3textBox.Text = value; }
        }

        #endregion

		/// <summary>
		/// C3, R4 and R5 throw NotSupportedException on both get and set, so callers must not read
		/// or write them on this stage.
		/// </summary>
		public string C3 
		{
            get 
			{
                throw new NotSupportedException();
            }
            set 
			{
                throw new NotSupportedException();
            }
        }

        public string R4 
		{
            get 
			{
                throw new NotSupportedException();
            }
            set 
			{
                throw new NotSupportedException();
            }
        }

        public string R5 
		{
            get 
			{
                throw new NotSupportedException();
            }
            set 
			{
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The sender is cast to TextBox, which holds because this handler is attached only to text
        /// boxes.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                OriginalValue = ((System.Windows.Controls.TextBox)sender).Text.Trim();
            }
        }

        /// <summary>
        /// This restores the saved text whatever was typed since focus. For example, if focus
        /// enters a box showing "10k" and "22k" is typed, leaving the box shows "10k" again.
        /// </summary>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                ((System.Windows.Controls.TextBox)sender).Text = OriginalValue;
            }
        }

        /// <summary>
        /// Escape reverts the box at once. Other keys fall through, but only Return and Tab act.
        /// </summary>
        private void OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                ((System.Windows.Controls.TextBox)sender).Text = OriginalValue;
            }
            else
            {
                System.Windows.Controls.TextBox changedTextBox = ((System.Windows.Controls.TextBox)sender);

                // An edit in the gain box is reported under C1textBox's Tag and text. The new gain
                // reaches OnElementValueChanged through the PassbandGain argument instead.
                if (changedTextBox.Name == text_MidbandGain.Name)
                {
                    changedTextBox = C1textBox;
                }

                if ((e.Key == System.Windows.Input.Key.Return) || (e.Key == System.Windows.Input.Key.Tab))
                {
                    // The box Name must contain its Tag string, otherwise an Exception is thrown
                    // with a message built from resource strings, the Tag, the Name and this
                    // control. For example, Tag "R2" on "R2textBox_2" passes.
                    if (changedTextBox.Name.IndexOf(changedTextBox.Tag.ToString()) < 0) { throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + changedTextBox.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + changedTextBox.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString()); }


                // Passes the component tag, its text, the stage label, the gain, the response and
                // the topology. Setting Handled then marks the Return or Tab key as consumed.
                OnElementValueChanged(changedTextBox.Tag.ToString(), changedTextBox.Text, this.FilterStage, PassbandGain, FilterResponse, FilterTopology, ElementChanged);
                    e.Handled = true;
                }
            }
        }
	}
}
