/*
 * Handles UI events for the chart-cast view, reaching the ChartCastViewModel through each sender's
 * DataContext and acting on its Chart and SeriesCast. Picking a series in the list shows only that
 * series and clears the zoom. The Print button sends the chart visual to a printer. A right-click
 * on a chart copies a bitmap of it to the clipboard. A file name box that loses focus while blank
 * gets a default name. On unload, the behaviors on the memory cast status list are detached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using LiveCharts.Geared;
using System.Windows.Input;
using WpfTerminal.Utils;
using Microsoft.Win32;

namespace WpfTerminal.Dialogs.ChartCast
{
    public partial class ChartCastView : UserControl
    {
        public ChartCastView()
        {
            InitializeComponent();
        }

        private void ChartCastView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Each behavior attached to the status list box is detached when the view unloads, so
            // none of them stays hooked to that list after the view leaves the tree.
            foreach (var item in Interaction.GetBehaviors(memoryCastStatusListBox))
            {
                item.Detach();
            }
        }

        private void TabItem_Click(object sender, RoutedEventArgs e)
        {
            // The direct cast requires this handler to be wired only to TabItem elements; any
            // other sender throws here.
            var tab = (TabItem)sender;
            tab.IsSelected = true;
            // Marking the event handled stops it from bubbling on to parent elements after the tab
            // has been selected.
            e.Handled = true;
        }

        /// <summary>
        /// Shows only the series whose Title equals the selected one, puts that title on the Y axis
        /// and resets zoom. Titles act as the key, so series that share a title are shown together.
        /// A cleared selection leaves selectedSeries null, the first comparison throws, and the
        /// catch leaves every series as it was.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            { 
                ListView lv = sender as ListView;
                ChartCastViewModel chartModel = lv.DataContext as ChartCastViewModel;
                GLineSeries selectedSeries = lv.SelectedItem as GLineSeries;
                foreach (GLineSeries item in chartModel.SeriesCast)
                {
                    
                    if (item.Title == selectedSeries.Title)
                    {
                        item.Visibility = System.Windows.Visibility.Visible;
                        // AxisY[0] exists only after CreateChart has added a Y axis; before that
                        // the index throws and the empty catch swallows it.
                        chartModel.Chart.AxisY[0].Title = item.Title;
                        chartModel.Chart.Series.Chart.ClearZoom();
                        item.OnSeriesUpdatedFinish();
                    }
                    else
                        item.Visibility = System.Windows.Visibility.Hidden;
                }
                // This line runs only if the loop finished without throwing; CreateChart is the
                // place that sets this flag back to true.
                chartModel.TabChartEnabled = false;
            }
            catch
            {
               
            }
        }

        private void Print_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            Button btn = sender as Button;
            ChartCastViewModel chartModel = btn.DataContext as ChartCastViewModel;
            // ShowDialog returns a nullable bool, so comparing with true treats both a cancel and
            // a null result as "do not print".
            if (printDialog.ShowDialog() == true)
            {
                printDialog.PrintVisual(chartModel.Chart, "Chart");
            }
        }
        private void CartesianChart_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                LiveCharts.Wpf.CartesianChart cart = sender as LiveCharts.Wpf.CartesianChart;

                var actualWidth = cart.ActualWidth;
                var actualHeight = cart.ActualHeight;

                // The bitmap matches the chart's on-screen size, rounded to whole pixels, at 96
                // DPI so one pixel equals one device-independent unit; for example, 800.4 by 450.6
                // becomes 800 by 451.
                RenderTargetBitmap bmp =
                    new RenderTargetBitmap((int)Math.Round(actualWidth),
                        (int)Math.Round(actualHeight), 96, 96, PixelFormats.Pbgra32);

                var cartBrush = new VisualBrush(cart);
                DrawingVisual visual = new DrawingVisual();
                DrawingContext drawingContext = visual.RenderOpen();
                using (drawingContext)
                {
                    // A WhiteSmoke rectangle is drawn first, and the chart is then painted over it
                    // through a VisualBrush, so transparent parts of the chart are not transparent
                    // in the copied image.
                    drawingContext.DrawRectangle(Brushes.WhiteSmoke, null,
                            new Rect(new System.Windows.Point(0, 0),
                                new System.Windows.Point(cart.RenderSize.Width, cart.RenderSize.Height)));
                    drawingContext.DrawRectangle(cartBrush, null,
                        new Rect(new System.Windows.Point(0, 0),
                            new System.Windows.Point(cart.RenderSize.Width, cart.RenderSize.Height)));
                }

                bmp.Render(visual);

                // The message appears only after the clipboard accepts the image; any failure on
                // the way lands in the empty catch, and no message is shown.
                Clipboard.SetImage(bmp);
                System.Windows.MessageBox.Show(Properties.Resources.CHARTCAST_CLIPBOARD, Properties.Resources.CHARTCAST_TITLE, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch { }
        }

        private void TxtFileName_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox txtBox = sender as TextBox;
                // Empty or whitespace-only text is replaced with "ChartData"; if anything in this
                // check throws, the catch writes the same default.
                if (string.IsNullOrWhiteSpace(txtBox.Text))
                {
                    txtBox.Text = "ChartData";
                }
            }
            catch
            {
                (sender as TextBox).Text = "ChartData";
            }
        }
    }
}
