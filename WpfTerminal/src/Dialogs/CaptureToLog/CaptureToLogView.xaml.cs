/*
 * Code-behind that only loads the view's XAML-defined content when constructed.
 */
namespace WpfTerminal.Dialogs.CaptureToLog
{
   using System.Windows.Controls;

   public partial class CaptureToLogView : UserControl
   {
      public CaptureToLogView()
      {
         this.InitializeComponent();
      }
   }
}
