/*
 * Three WPF value converters turn view-model values into what bindings show: a boolean compared
 * against the binding parameter, a brush chosen from a data-source status, and status text read
 * from the project's resources. None of them keeps state between calls, so one instance can serve
 * any number of bindings.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.ViewModel;

namespace WpfTerminal.Helpers
{
    /// <summary>
    /// Reports whether the bound value and the binding parameter mean the same boolean. Together
    /// with ConvertBack, this lets several radio buttons bind one bool, each with its own
    /// parameter.
    /// </summary>
    [ValueConversion(typeof(DATASOURCESTATUS), typeof(String))]
    public class EqualsConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A missing value or parameter reads as no match, so an unset source leaves every such
            // button unchecked.
            if (value == null || parameter == null)
            {
                return false;
            }
            // Both sides go through System.Convert.ToBoolean, so the parameter may be the XAML
            // string "True" or "False" in any letter case, and a string that is neither throws
            // FormatException. Example: value true with parameter "False" gives false.
            bool valBool = System.Convert.ToBoolean(value);
            bool paramBool = System.Convert.ToBoolean(parameter);
            return valBool == paramBool;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a control that has become checked writes back, and it stores its parameter's
            // boolean, so checking the button whose parameter is "False" sets the source to false.
            if (value is Boolean && (bool)value && parameter != null)
                return System.Convert.ToBoolean(parameter);
            // Binding.DoNothing leaves the source untouched, so the button being unchecked does
            // not overwrite what the newly checked button wrote.
            return Binding.DoNothing;
        }
    }

    [ValueConversion(typeof(DATASOURCESTATUS), typeof(Brush))]
    public class PortStatusColorConverter : System.Windows.Data.IValueConverter
    {
        //FROM SOURCE TO TARGETTYPE
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Green is the fallback for any value that is not a DATASOURCESTATUS or is a member
            // other than OPEN and CLOSED.
            Brush color = Brushes.Green;
            if (value is DATASOURCESTATUS)
            {
                switch ((DATASOURCESTATUS)value)
                {
                    case DATASOURCESTATUS.OPEN: color = Brushes.Red; break;
                    case DATASOURCESTATUS.CLOSED: color = Brushes.Green; break;
                }
            }
            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(APPLICATIONSTATUS), typeof(String))]
    public class ApplicationStatusConverter : System.Windows.Data.IValueConverter
    {
        //FROM SOURCE TO TARGETTYPE
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The result stays an empty string when the value is not an APPLICATIONSTATUS or is a
            // member with no case below.
            string result = String.Empty;
            if (value is APPLICATIONSTATUS)
            {
                switch ((APPLICATIONSTATUS)value)
                {
                    case APPLICATIONSTATUS.UNDEFINED:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_UNDEFINED;
                        break;
                    case APPLICATIONSTATUS.SUBSCRIBING:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_SUBSCRIBING;
                        break;
                    case APPLICATIONSTATUS.SUBSCRIBED:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_SUBSCRIBED;
                        break;
                    case APPLICATIONSTATUS.SUBSCRIBE_ERROR:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_SUBSCRIBEERROR;
                        break;
                    case APPLICATIONSTATUS.UNSUBSCRIBING:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_USUBSCRIBING;
                        break;
                    case APPLICATIONSTATUS.UNSUBSCRIBED:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_USUBSCRIBED;
                        break;
                    case APPLICATIONSTATUS.CONNECTING:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_CONNECTING;
                        break;
                    // Requesting data counts as connected, so both states show the same text.
                    case APPLICATIONSTATUS.CONNECTED:
                    case APPLICATIONSTATUS.DATAREQUESTING:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_CONNECTED;
                        break;
                    case APPLICATIONSTATUS.CONNECTION_ERROR:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_CONNECTIONERROR;
                        break;
                    case APPLICATIONSTATUS.DATAEXCHANGE_ERROR:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_DATAEXCHANGEERROR;
                        break;
                    case APPLICATIONSTATUS.DISCONNECTED:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_DISCONNECTED;
                        break;
                    case APPLICATIONSTATUS.DISCONNECTING:
                        result = Properties.Resources.APPLICATIONSTATUSCONVERTER_DISCONNECTING;
                        break;
}
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
