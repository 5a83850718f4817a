using System.Windows;
using System.Windows.Input;
using WpfTerminal.Dialogs.MessageDialogService;
using WpfTerminal.ViewModel;

namespace WpfTerminal.View
{
    /// <summary>
    /// The terminal screen: creates the main view model, sends typed keys to the probe and keeps
    /// the last received line in view.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainViewModel _viewModel;

        public MainWindow()
        {
            InitializeComponent();
            _viewModel = new MainViewModel(action => Dispatcher.BeginInvoke(action), new MessageDialogService());
            _viewModel.DialogOwner = this;
            DataContext = _viewModel;
            _viewModel.TerminalLines.CollectionChanged += (s, e) =>
            {
                if (terminalListBox.Items.Count > 0)
                {
                    terminalListBox.ScrollIntoView(terminalListBox.Items[terminalListBox.Items.Count - 1]);
                }
            };
            keysTextBox.Focus();
        }

        private void Keys_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            _viewModel.SendKeys(e.Text);
            e.Handled = true;
        }

        /// <summary>
        /// Enter and Backspace raise no text input: they go out as CR and BS.
        /// </summary>
        private void Keys_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                _viewModel.SendKeys("\r");
                e.Handled = true;
            }
            else if (e.Key == Key.Back)
            {
                _viewModel.SendKeys("\b");
                e.Handled = true;
            }
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(_viewModel.TerminalText);
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _viewModel.Disconnect();
        }
    }
}
