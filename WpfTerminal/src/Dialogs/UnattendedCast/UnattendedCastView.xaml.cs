/*
 * Code-behind for a WPF dialog view whose LostFocus handlers rewrite an input box's text once the
 * user leaves it. Time fields are split as hh:mm:ss: out-of-range parts are replaced by their top
 * value, single digits are zero-padded, and any parse failure replaces the text with a fixed
 * default. Count fields reset when they hold a non-digit, and decimal fields are parsed in the
 * invariant culture, range-checked and rewritten with two decimals. Some handlers read the view
 * model from DataContext for limits or to keep the timed and linear rosette flags from both
 * staying on.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.UnattendedCast
{
    public partial class UnattendedCastView
    {
        public UnattendedCastView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects the tab that raised the click.
        /// </summary>
        private void TabItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TabItem).IsSelected = true;
            // Marking the event handled stops it from reaching further handlers along its route.
            e.Handled = true;
        }

        #region MeasureTimed
        /// <summary>
        /// Normalises an hh:mm:ss start time, falling back to "13:30:00"; for example "9:5:7"
        /// becomes "09:05:07" and "25:70:80" becomes "23:59:59".
        /// </summary>
        private void StartTime_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // A valid hh:mm:ss entry has exactly 8 characters, so anything longer is replaced
                // at once without parsing.
                if ((sender as TextBox).Text.Length > 8)
                {
                    (sender as TextBox).Text = "13:30:00";
                    return;
                }
                // Text with fewer than three parts, such as "1:30", makes the time[2] access
                // throw, so the catch sets the default.
                string[] time = (sender as TextBox).Text.Split(':');

                //Hours
                int val = Convert.ToInt32(time[0], CultureInfo.InvariantCulture);
                // Values above the top and negative values both become the top value rather than
                // wrapping, so "-1" also gives "23".
                if (val > 23 || val < 0)
                    time[0] = "23";

                //Minutes
                val = Convert.ToInt32(time[1], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[1] = "59";

                //Seconds
                val = Convert.ToInt32(time[2], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[2] = "59";

                // Padding runs after clamping, so only parts the user typed as one digit are
                // changed.
                for (int i = 0; i <= 2; i++)
                    if (time[i].Length == 1)
                        time[i] = "0" + time[i];
                (sender as TextBox).Text = string.Join(":", time);
            }
            catch
            {
                (sender as TextBox).Text = "13:30:00";
            }
        }

        /// <summary>
        /// Follows the same rules as StartTime_LostFocus, with "00:10:00" as the fallback for
        /// over-long or unparsable text.
        /// </summary>
        private void IntervalTime_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if ((sender as TextBox).Text.Length > 8)
                {
                    (sender as TextBox).Text = "00:10:00";
                    return;
                }
                string[] time = (sender as TextBox).Text.Split(':');

                //hr
                int val = Convert.ToInt32(time[0], CultureInfo.InvariantCulture);
                if (val > 23 || val < 0)
                    time[0] = "23";

                //min 
                val = Convert.ToInt32(time[1], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[1] = "59";

                //Seconds
                val = Convert.ToInt32(time[2], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[2] = "59";

                for (int i = 0; i <= 2; i++)
                    if (time[i].Length == 1)
                        time[i] = "0" + time[i];
                (sender as TextBox).Text = string.Join(":", time);
            }
            catch
            {
                (sender as TextBox).Text = "00:10:00";
            }
        }

        /// <summary>
        /// Any non-digit, including a sign, decimal point or space, resets the text to "1".
        /// Digit-only text, and empty text, is left as typed with no range check.
        /// </summary>
        private void NumSamples_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, "[^0-9]"))
            {
                textBox.Text = "1";
            }

        }

        /// <summary>
        /// Same digit-only check as NumSamples_LostFocus, resetting to "2000" instead.
        /// </summary>
        private void NumAcquisitions_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, "[^0-9]"))
            {
                textBox.Text = "2000";
            }
        }

        #endregion

        #region MeasureLinear

        /// <summary>
        /// Same digit-only check, resetting to "1".
        /// </summary>
        private void LinearNumSamples_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, "[^0-9]"))
            {
                textBox.Text = "1";
            }
        }

        private void PressureStep_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            double d = default(double);
            // The check, the conversion and the formatting all use the invariant culture, which
            // the text is shown in. Invalid input resets to the default. Valid
            // input is stored as its absolute value with two decimals, so "-2.5" becomes "2.50".
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                // The reset value has one decimal, while valid input is rewritten with two.
                textBox.Text = "1.0";
                return;
            }
            textBox.Text = Math.Abs(Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Accepts a decimal from 0.1 up to the view model's MaxSampleRate and rewrites it with two
        /// decimals; anything unparsable or outside that range becomes "10".
        /// </summary>
        private void MeasureForSec_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            double d = default(double);

            // The view model is used only for the upper bound below.
            var VM = this.DataContext as UnattendedCastViewModel;
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                textBox.Text = "10";
                return;
            }
            // If MaxSampleRate were 16, then "20" and "0.05" would both reset to "10", while "2.5"
            // would become "2.50".
            if (Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture) < 0.1 || Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture) > VM.MaxSampleRate)
            {
                textBox.Text = "10";
                return;
            }
            textBox.Text = Math.Abs(Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Normalises the time like the other hh:mm:ss handlers, with "00:10:00" as the fallback,
        /// then also rejects very short timeouts.
        /// </summary>
        private void MoniutoringTimeout_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if ((sender as TextBox).Text.Length > 8)
                {
                    (sender as TextBox).Text = "00:10:00";
                    return;
                }
                string[] time = (sender as TextBox).Text.Split(':');

                //hr
                int val = Convert.ToInt32(time[0], CultureInfo.InvariantCulture);
                if (val > 23 || val < 0)
                    time[0] = "23";

                //min 
                val = Convert.ToInt32(time[1], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[1] = "59";

                //Seconds
                val = Convert.ToInt32(time[2], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[2] = "59";

                for (int i = 0; i <= 2; i++)
                    if (time[i].Length == 1)
                        time[i] = "0" + time[i];
                // After padding, a result of 00:00:00 through 00:00:04 is replaced by "00:10:00",
                // so "0:0:3" gives "00:10:00" while "0:0:7" gives "00:00:07".
                if (time[0] == "00" && time[1] == "00" && Convert.ToInt32(time[2], CultureInfo.InvariantCulture) < 5)
                    (sender as TextBox).Text = "00:10:00";
                else
                    (sender as TextBox).Text = string.Join(":", time);
            }
            catch
            {
                (sender as TextBox).Text = "00:10:00";
            }
        }

        /// <summary>
        /// Unlike PressureStep_LostFocus, the sign is kept, so "-2.5" becomes "-2.50"; unparsable
        /// text becomes "1.0".
        /// </summary>
        private void Trigger_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            double d = default(double);
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                textBox.Text = "1.0";
                return;
            }
            textBox.Text = Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture).ToString("0.00", CultureInfo.InvariantCulture);
        }
        #endregion MeasureLinear

        #region MeasureBurst

        /// <summary>
        /// Same rules and "13:30:00" fallback as StartTime_LostFocus.
        /// </summary>
        private void BurstStartTime_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if ((sender as TextBox).Text.Length > 8)
                {
                    (sender as TextBox).Text = "13:30:00";
                    return;
                }
                string[] time = (sender as TextBox).Text.Split(':');

                //Hours
                int val = Convert.ToInt32(time[0], CultureInfo.InvariantCulture);
                if (val > 23 || val < 0)
                    time[0] = "23";

                //Minutes
                val = Convert.ToInt32(time[1], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[1] = "59";

                //Seconds
                val = Convert.ToInt32(time[2], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[2] = "59";

                for (int i = 0; i <= 2; i++)
                    if (time[i].Length == 1)
                        time[i] = "0" + time[i];
                (sender as TextBox).Text = string.Join(":", time);
            }
            catch
            {
                (sender as TextBox).Text = "13:30:00";
            }
        }
        /// <summary>
        /// Normalises an hh:mm:ss interval and rejects any interval shorter than the time one burst
        /// needs, based on the view model's current burst settings.
        /// </summary>
        private void BurstTimeInterval_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if ((sender as TextBox).Text.Length > 8)
                {
                    (sender as TextBox).Text = "00:10:00";
                    return;
                }
                var VM = this.DataContext as UnattendedCastViewModel;
                // The minimum is BurstNumSamples divided by MeasureForSec, rounded up; 100 samples
                // at 10 gives 10 seconds. Any exception here, including from the division, lands
                // in the catch and gives "00:10:00".
                var minIntervalSeconds = Convert.ToInt32(Math.Ceiling(VM.BurstNumSamples / VM.MeasureForSec), CultureInfo.InvariantCulture);

                string[] time = (sender as TextBox).Text.Split(':');

                //Hours
                int val = Convert.ToInt32(time[0], CultureInfo.InvariantCulture);
                if (val > 23 || val < 0)
                    time[0] = "23";

                //Minutes
                val = Convert.ToInt32(time[1], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[1] = "59";

                //Seconds
                val = Convert.ToInt32(time[2], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[2] = "59";

                for (int i = 0; i <= 2; i++)
                    if (time[i].Length == 1)
                        time[i] = "0" + time[i];
                // Converts the padded parts to total seconds; "0:1:5" is 65 seconds, and with a
                // 10-second minimum, "0:0:8" (8 seconds) resets to "00:10:00".
                if ((Convert.ToInt32(time[0], CultureInfo.InvariantCulture) * 60 * 60 + Convert.ToInt32(time[1], CultureInfo.InvariantCulture) * 60 + Convert.ToInt32(time[2], CultureInfo.InvariantCulture)) < minIntervalSeconds)
                    (sender as TextBox).Text = "00:10:00";
                else
                    (sender as TextBox).Text = string.Join(":", time);
            }
            catch
            {
                (sender as TextBox).Text = "00:10:00";
            }
        }
        /// <summary>
        /// Same digit-only check, resetting to "10".
        /// </summary>
        private void BurstNumCycles_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, "[^0-9]"))
            {
                textBox.Text = "10";
            }
        }
        private void BurstNumSamples_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, "[^0-9]"))
            {
                // Returning here keeps non-digit text away from the range check below.
                textBox.Text = "1";
                return;
            }
            // Samples per burst must be between 1 and 1024. An empty field or a number too large
            // for an int also resets to 1.
            int samples;
            if (!int.TryParse(textBox.Text, NumberStyles.None, CultureInfo.InvariantCulture, out samples) || samples < 1 || samples > 1024)
            {
                textBox.Text = "1";
            }
        }
        #endregion

        #region MeasureTimedRosette

        /// <summary>
        /// Clears the linear rosette flag on the view model when it is set, so this handler never
        /// leaves both rosette modes on.
        /// </summary>
        private void EnableRosetteTimed(object sender, System.Windows.RoutedEventArgs e)
        {
            var VM = this.DataContext as UnattendedCastViewModel;
            if (VM.EnableRosetteLinear)
            {
                VM.EnableRosetteLinear = false;
            }
        }

        /// <summary>
        /// Mirror of EnableRosetteTimed: clears the timed rosette flag when it is set.
        /// </summary>
        private void EnableRosetteLinear(object sender, System.Windows.RoutedEventArgs e)
        {
            var VM = this.DataContext as UnattendedCastViewModel;
            if (VM.EnableRosetteTimed)
            {
                VM.EnableRosetteTimed = false;
            }
        }

        /// <summary>
        /// Same hh:mm:ss rules as the other time handlers, with "00:10:00" as the fallback.
        /// </summary>
        private void RosetteTimeStep_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if ((sender as TextBox).Text.Length > 8)
                {
                    (sender as TextBox).Text = "00:10:00";
                    return;
                }
                string[] time = (sender as TextBox).Text.Split(':');

                //hr
                int val = Convert.ToInt32(time[0], CultureInfo.InvariantCulture);
                if (val > 23 || val < 0)
                    time[0] = "23";

                //min 
                val = Convert.ToInt32(time[1], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[1] = "59";

                //Seconds
                val = Convert.ToInt32(time[2], CultureInfo.InvariantCulture);
                if (val > 59 || val < 0)
                    time[2] = "59";

                for (int i = 0; i <= 2; i++)
                    if (time[i].Length == 1)
                        time[i] = "0" + time[i];
                (sender as TextBox).Text = string.Join(":", time);
            }
            catch
            {
                (sender as TextBox).Text = "00:10:00";
            }
        }

        /// <summary>
        /// Accepts a bottle count from 1 to 36 and otherwise writes "12".
        /// </summary>
        private void RosetteNumBottles_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, "[^0-9]"))
                {
                    textBox.Text = "12";
                }
                // After a reset to "12" this check passes. Empty text or a number too large for an
                // int makes Convert.ToInt32 throw, and the catch writes "12".
                if(Convert.ToInt32(textBox.Text)>36 || Convert.ToInt32(textBox.Text) < 1)
                {
                    textBox.Text = "12";
                }
            }
            catch
            {
                (sender as TextBox).Text = "12";
            }
        }
        /// <summary>
        /// Accepts a bottle number from 1 up to the view model's current RosetteNumBottles; with 12
        /// bottles, "15" and "0" both become "1".
        /// </summary>
        private void RosetteBottleFire_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var VM = this.DataContext as UnattendedCastViewModel;
                TextBox textBox = sender as TextBox;
                if (System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, "[^0-9]"))
                {
                    textBox.Text = "1";
                }

                // Empty or oversized text throws here and is reset to "1" by the catch, as is any
                // failure reading the view model.
                if (Convert.ToInt32(textBox.Text) > VM.RosetteNumBottles || Convert.ToInt32(textBox.Text) < 1)
                {
                    textBox.Text = "1";
                }
            }
            catch
            {
                (sender as TextBox).Text = "1";
            }
        }

        #endregion

        #region MeasureLinearRosette

        /// <summary>
        /// Accepts a depth from 1 to 10000 and writes it with two decimals, so "250" becomes
        /// "250.00"; unparsable or out-of-range text becomes "1".
        /// </summary>
        private void RosetteReverseDepth_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            double d = default(double);
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                textBox.Text = "1";
                return;
            }
            // The lower bound of 1.0 already excludes negatives, so the Math.Abs below leaves
            // valid values unchanged.
            if (Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture) < 1.0 || Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture) > 10000.0)
            {
                textBox.Text = "1";
                return;
            }
            textBox.Text = Math.Abs(Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same as RosetteReverseDepth_LostFocus, but with an upper bound of 1000; for example
        /// "1500" becomes "1" and "2.5" becomes "2.50".
        /// </summary>
        private void RosetteDepthStep_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            double d = default(double);
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                textBox.Text = "1";
                return;
            }
            if (Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture) < 1.0 || Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture) > 1000.0)
            {
                textBox.Text = "1";
                return;
            }
            textBox.Text = Math.Abs(Convert.ToDouble(textBox.Text, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture);
        }

        #endregion MeasureLinearRosette

    }
}
