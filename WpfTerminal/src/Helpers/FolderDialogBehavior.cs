/*
 * When attached to a button, a click opens the Windows Forms folder picker seeded with FolderName
 * and writes the chosen path back to that dependency property, where a binding can pick it up. The
 * click handler is hooked in OnAttached and unhooked in OnDetaching, so a detached button no
 * longer opens the dialog.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interactivity;
namespace WpfTerminal.Helpers
{
    class FolderDialogBehavior : Behavior<System.Windows.Controls.Button>
    {
        // FOLDER NAME DEPENDENCY PROPERTY
        public static readonly DependencyProperty FolderNameProperty =
            DependencyProperty.RegisterAttached("FolderName", typeof(String), typeof(FolderDialogBehavior));

        public String FolderName
        {
            get { return (String)GetValue(FolderNameProperty); }
            set { SetValue(FolderNameProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Click += OnClick;
        }


        protected override void OnDetaching()
        {
            AssociatedObject.Click -= OnClick;
            base.OnDetaching();
        }
        private void OnClick(object sender, RoutedEventArgs e)
        {
            var dlg = new FolderBrowserDialog();

            String firstDir = this.FolderName;

            dlg.SelectedPath = firstDir;
            // The property is cleared before the dialog opens. After Cancel it gets the starting
            // folder back.
            this.FolderName = "";

            // Any result other than OK, such as Cancel or closing the dialog window, takes the
            // else branch.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.FolderName = dlg.SelectedPath;
            }
            else
            {
                this.FolderName = firstDir;
            }
        }
    }
}
