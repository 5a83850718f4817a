/*
 * Normalizes the pressure start, stop and step text boxes when they lose focus. It also detaches
 * interactivity behaviors from the browse button and the memory cast list when the control
 * unloads. Each pressure handler works on whichever TextBox raised the event, so the three behave
 * identically.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WpfTerminal.Dialogs.SVPProfiler
{
    public partial class SVPProfilerView : UserControl
    {
        public SVPProfilerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Detaches every behavior in each element's behavior collection, so none of them keeps
        /// acting on these elements after the control unloads.
        /// </summary>
        private void SVPProfilerView_Unloaded(object sender, RoutedEventArgs e)
        {
            // --- remove behavior ------------------------------------------------------
            foreach (var item in System.Windows.Interactivity.Interaction.GetBehaviors(browseButton))
            {
                item.Detach();
            }
            foreach (var item in System.Windows.Interactivity.Interaction.GetBehaviors(memoryCastStatusListBox))
            {
                item.Detach();
            }
            // --------------------------------------------------------------------------
        }

        /// <summary>
        /// Parsing uses the invariant culture with NumberStyles.Float, so a dot is the decimal
        /// sign, a leading sign and an exponent are accepted, and thousands separators are not.
        /// Invalid text becomes "1". Valid text becomes its absolute value with one decimal:
        /// "-2.37" gives "2.4", "1e2" gives "100.0" and "1,5" falls back to "1".
        /// </summary>
        private void PressureStart_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tBox = sender as TextBox;
            double val = 0;

            if (!double.TryParse(tBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
            {
                // The fallback is written without a decimal, unlike the formatted path.
                tBox.Text = "1";
                return;
            }

            tBox.Text = Math.Abs(Convert.ToDouble(tBox.Text, CultureInfo.InvariantCulture)).ToString("0.0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same rule as the start box: unparsable text becomes "1", and anything else becomes its
        /// absolute value to one decimal.
        /// </summary>
        private void PressureStop_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tBox = sender as TextBox;
            double val = 0;

            if (!double.TryParse(tBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
            {
                tBox.Text = "1";
                return;
            }

            tBox.Text = Math.Abs(Convert.ToDouble(tBox.Text, CultureInfo.InvariantCulture)).ToString("0.0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same normalization. A negative step such as "-0.5" becomes "0.5", while a zero step
        /// stays as "0.0".
        /// </summary>
        private void PressureStep_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tBox = sender as TextBox;
            double val = 0;

            if (!double.TryParse(tBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
            {
                tBox.Text = "1";
                return;
            }

            tBox.Text = Math.Abs(Convert.ToDouble(tBox.Text, CultureInfo.InvariantCulture)).ToString("0.0", CultureInfo.InvariantCulture);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
        }

    }
}
