/*
 * Exposes the text boxes and labels of a two-pole bandpass stage as string properties and passes
 * committed component edits to the shared FilterStage logic. Each of the six editable boxes
 * records its text in OriginalValue when it gets focus, and Escape or loss of focus writes that
 * text back. Return or Tab sends the box's tag and text, plus the stage's descriptive values, to
 * base.OnElementValueChanged along with the ElementChanged subscribers. Edits in the midband gain
 * box are reported through the C1 box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FilterPro.Common;
using System.Windows.Threading;
using FilterPro.Presenter;
using System.Windows.Controls.Primitives;
using Odyssey.Controls;
using System.Runtime.CompilerServices;
using FilterProDT.Resources;

namespace FilterProDT.CustomControls.FilterControls.Bandpass
{
	/// <summary>
	/// Interaction logic for Bandpass_2Pole_SK_UnityGain.xaml
	/// </summary>
	public partial class Bandpass_2Pole_SK_UnityGain : FilterStage, ITwoPoleSK, IOnePoleUnityGain
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Bandpass_2Pole_SK_UnityGain"/> class.
		/// </summary>
		public Bandpass_2Pole_SK_UnityGain()
		{
			// InitializeComponent must run first, because it creates the text box fields that the
			// handlers below are attached to.
			InitializeComponent();

			// All six editable boxes share the same three handlers, and the changed component is
			// identified from the sender's Name and Tag.
			this.text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
			this.text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
			this.text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
			this.text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
			this.text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
			this.text_MidbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

			this.text_C1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
			this.text_C2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
			this.text_R1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
			this.text_R2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
			this.text_R3.KeyUp += new KeyEventHandler(text_Component_KeyUp);
			this.text_MidbandGain.KeyUp += new KeyEventHandler(text_Component_KeyUp);

			this.text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
			this.text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
			this.text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
			this.text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
			this.text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
			this.text_MidbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);

		}

		#region ITwoPoleSK Members

		public string R2 { get { return this.text_R2.Text; } set { this.text_R2.Text = value; } }

		public string C2 { get { return this.text_C2.Text; } set { this.text_C2.Text = value; } }

		public string R3 { get { return this.text_R3.Text; } set { this.text_R3.Text = value; } }

		/// <summary>
		/// This stage has no C3, R4 or R5, so every read or write of these interface members throws
		/// NotSupportedException.
		/// </summary>
		public string C3
		{
			get { throw new System.NotSupportedException(); }
			set { throw new System.NotSupportedException(); }
		}

		public string R4
		{
			get { throw new System.NotSupportedException(); }
			set { throw new System.NotSupportedException(); }
		}

		public string R5
		{
			get { throw new System.NotSupportedException(); }
			set { throw new System.NotSupportedException(); }
		}

		/// <summary>
		/// The backing delegate is handed to base.OnElementValueChanged, which raises it. The
		/// synchronized accessors lock this instance while subscribers are added or removed.
		/// </summary>
		EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;
		public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { elementChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { elementChanged -= value; }
		}

		#endregion

		#region IOnePoleUnityGain Members

		public string R1 { get { return this.text_R1.Text; } set { this.text_R1.Text = value; } }

		public string C1 { get { return this.text_C1.Text; } set { this.text_C1.Text = value; } }

		/// <summary>
		/// The label-backed getters call Content.ToString(), so reading one while its label's
		/// Content is null throws NullReferenceException.
		/// </summary>
		public string FilterStage { get { return this.label_FilterStage.Content.ToString(); } set { this.label_FilterStage.Content = value; } }

		public string PassbandGain { get { return this.text_MidbandGain.Text; } set { this.text_MidbandGain.Text = value; } }

		public string NaturalFrequency { get { return this.label_CenterFrequency.Content.ToString(); } set { this.label_CenterFrequency.Content = value; } }

		public string FilterResponse { get { return this.label_FilterResponse.Content.ToString(); } set { this.label_FilterResponse.Content = value; } }

		public string FilterTopology { get { return this.label_FilterTopology.Content.ToString(); } set { this.label_FilterTopology.Content = value; } }

		public string Q { get { return this.label_Q.Content.ToString(); } set { this.label_Q.Content = value; } }

		public string GainBandwidthProduct { get { return this.label_GBW.Content.ToString(); } set { this.label_GBW.Content = value; } }

		/// <summary>
		/// These flags are write-only, and Hidden keeps the label's layout space where Collapsed
		/// would not.
		/// </summary>
		public bool isVinVisible { set { this.label_Vin.Visibility = (value == true ? Visibility.Visible : Visibility.Hidden); } }

		public bool isVoutVisible { set { this.label_Vout.Visibility = (value == true ? Visibility.Visible : Visibility.Hidden); } }

        public string PassbandBandwidth { get { return this.label_PassbandBandwidth.Content.ToString(); } set { this.label_PassbandBandwidth.Content = value; } }

        #endregion

		/// <summary>
		/// This value is shared by all six boxes and holds the text of whichever box last got
		/// focus.
		/// </summary>
		public string OriginalValue
		{
			get;
			set;
		}

		#region Supporting Methods

		private void text_Component_KeyUp(object sender, KeyEventArgs e)
		{
			// Escape discards the typing by restoring the text captured on focus.
			if (e.Key == Key.Escape)
			{
				((TextBox)sender).Text = this.OriginalValue;
			}
			else
			{
				TextBox textBox = (TextBox)sender;
				// An edit to the midband gain box is reported with C1's tag and text. The new gain
				// reaches the base call only through PassbandGain.
				if (textBox.Name == this.text_MidbandGain.Name)
				{
					textBox = this.text_C1;
				}

				if (e.Key == Key.Return || e.Key == Key.Tab)
				{
					// A box's Tag must appear inside its Name. Tag R1 with Name text_R1 gives
					// index 5 and passes, while a mismatched pair throws before anything is
					// reported.
					if (textBox.Name.IndexOf(textBox.Tag.ToString()) < 0)
                        throw new Exception(MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + textBox.Tag.ToString() + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + textBox.Name + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());

					// Handled is set whether the base call returns true or false, so the key is
					// consumed either way.
					if (base.OnElementValueChanged(textBox.Tag.ToString(), textBox.Text, this.FilterStage, this.PassbandGain, this.FilterResponse, this.FilterTopology, elementChanged))
					{
						e.Handled = true;
					}
                    else
					{
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Leaving any box writes OriginalValue back into it, including right after a Return or Tab
		/// commit.
		/// </summary>
		private void text_Component_LostFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).Text = this.OriginalValue;
		}

		private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
		{
			this.OriginalValue = ((TextBox)sender).Text;
		}

		#endregion
	}

}
