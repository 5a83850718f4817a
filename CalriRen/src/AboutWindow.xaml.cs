/*
 * Code-behind of a user control whose constructor just loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace CalriRen
{
    public partial class AboutWindow : UserControl
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
