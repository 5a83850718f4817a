using System.Windows;

namespace WpfTerminal.Dialogs.DialogService
{
    /// <summary>
    /// Presents the dialog view model it is given as DataContext through the view its DataTemplate
    /// names; its title is the dialog caption.
    /// </summary>
    public partial class DialogWindow : Window
    {
        public DialogWindow()
        {
            InitializeComponent();
        }
    }
}
