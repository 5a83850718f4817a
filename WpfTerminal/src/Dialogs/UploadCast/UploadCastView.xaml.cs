/*
 * Code-behind for an upload view. It loads the XAML, detaches the interaction behaviors from the
 * browse button and the status list box when the view unloads, and asks for confirmation when the
 * check box wired to HSCheckBox_Checked becomes checked. A No answer unchecks that check box
 * again.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.UploadCast
{
   using WpfTerminal.Properties;

   public partial class UploadCastView : UserControl
   {
      public UploadCastView()
      {
         this.InitializeComponent();
      }

      /// <summary>
      /// Detaches every behavior attached to the two named elements once the view is unloaded.
      /// </summary>
      private void UploadCastView_Unloaded(object sender, RoutedEventArgs e)
      {
         foreach (var behavior in System.Windows.Interactivity.Interaction.GetBehaviors(browseButton))
         {
            behavior.Detach();
         }

         foreach (var behavior in System.Windows.Interactivity.Interaction.GetBehaviors(memoryCastStatusListBox))
         {
            behavior.Detach();
         }
      }

      private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
      {

      }

      private void MemoryCastStatusListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {

      }

      private void HSCheckBox_Checked(object sender, RoutedEventArgs e)
      {
         // Assumes the sender is a CheckBox; any other sender makes the cast null and the access
         // throws.
         if ((sender as CheckBox).IsChecked == true)
         {
            MessageBoxResult result = MessageBox.Show(WpfTerminal.Properties.Resources.UPLOADCASTVIEW_HSWARNING,
                                          WpfTerminal.Properties.Resources.UPLOADCASTVIEW_HSTITLE,
                                                MessageBoxButton.YesNo,
                                                      MessageBoxImage.Warning);
            // The Yes branch assigns true, which is already the value, so Checked is not raised
            // again. The No branch raises Unchecked instead.
            if (result == MessageBoxResult.No)
            {
               (sender as CheckBox).IsChecked = false;
            }
            else
            {
               (sender as CheckBox).IsChecked = true;
            }
         }
      }

      private void HSCheckBox_Unchecked(object sender, RoutedEventArgs e)
      {

      }
   }
}
