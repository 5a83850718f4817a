/*
 * Works in one direction only: ListBox selection changes are copied into the bound list, while
 * changes made to the list select nothing in the ListBox.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace WpfTerminal.Utils
{
    /// <summary>
    /// Keeps a bound list (the view model's SelectedItems) in step with the selection of the
    /// ListBox it is attached to.
    /// </summary>
    public class ListBoxSelectionBehavior : Behavior<ListBox>
    {
        // SELECTED ITEMS DEPENDENCY PROPERTY
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(ListBoxSelectionBehavior));

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Subscribed on attach and removed on detach, so a detached behavior no longer edits
            // the list.
            AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no list bound, selection changes are dropped, and they are not replayed once a
            // list is bound.
            if (SelectedItems == null)
            {
                return;
            }
            // Removals go first: switching a single selection from A to B removes A, then adds B,
            // leaving the list holding only B.
            foreach (var item in e.RemovedItems)
            {
                SelectedItems.Remove(item);
            }
            foreach (var item in e.AddedItems)
            {
                SelectedItems.Add(item);
            }
        }
    }
}
