using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace WpfTerminal.Dialogs.TelemetryTest
{
    /// <summary>
    /// Logica di interazione per TelemetryTestView.xaml
    /// </summary>
    public partial class TelemetryTestView : UserControl
    {
        public TelemetryTestView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gestisce l'evento di click di una TabItem della lista dei test
        /// Rende di nuovo attiva la tabItem cliccata
        /// </summary>
        private void TabItem_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the clicked tab and marking the event handled keeps the tab selected and
            // stops the click from bubbling to outer handlers.
            TabItem tabItem = (TabItem)sender;
            tabItem.IsSelected = true;

            // The handler is attached both by the style and on each TabItem, so marking the event
            // handled here matters. The style setter, like a normal AddHandler call, does not
            // receive handled events.
            e.Handled = true;
        }
    }
}
