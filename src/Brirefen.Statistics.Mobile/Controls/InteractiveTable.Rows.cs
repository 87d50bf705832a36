/*
 * Lays out a table's groups and their characteristics as rows of this grid, below two header rows
 * that stay fixed. Setting ItemSource unsubscribes from the old view model, then Initialize
 * subscribes to the new one, clears every row after the header and rebuilds the rows from
 * templates. Each group takes a header row and a separator row, and each characteristic takes a
 * content row and a separator row; these are collapsed to zero height and hidden while the group
 * isn't selected. Changes to AllSelected or to a group's IsSelected run ShowOrHideGroup on the UI
 * thread, which walks the same row layout to collapse or expand groups. Two flags hold back
 * InvalidateLayout during these bulk edits so layout runs once at the end.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Brirefen.Statistics.Mobile.Helpers;
using Brirefen.Statistics.Mobile.ViewModels.InteractiveTable;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class InteractiveTable : Grid
    {
        /// <summary>
        /// Rows 0 and 1 belong to the header: CleanGrid keeps their definitions and views, and
        /// generated content starts at row 2.
        /// </summary>
        private const int RowStartIndex = 2;
        /// <summary>
        /// Set while ShowOrHideGroup edits rows; read by the InvalidateLayout override.
        /// </summary>
        private bool isShowingHidingRows = false;

        /// <summary>
        /// Set while CreateGrid or CleanGrid edits rows; read by the InvalidateLayout override.
        /// </summary>
        private bool isModifyingGrid = false;

        private static void OnItemSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var table = (InteractiveTable)bindable;
            // Detaching the old source stops its groups from driving this table after it is
            // replaced.
            if (oldvalue is InteractiveTableViewModel oldSource)
            {
                table.UnregisterEvents(oldSource);
            }
            // A null new value subscribes nothing and rebuilds nothing, so existing rows and views
            // stay in place.
            table.Initialize((InteractiveTableViewModel)newvalue);
        }


        public InteractiveTableViewModel ItemSource
        {
            get => (InteractiveTableViewModel)GetValue(ItemSourceProperty);
            set => SetValue(ItemSourceProperty, value);
        }

        private void Initialize(InteractiveTableViewModel data)
        {
            ItemSource = data;
            if (data != null)
            {
                RegisterEvents();
                // Cleaning first leaves exactly RowStartIndex row definitions, so each row
                // CreateGrid appends gets the index it places its views at.
                CleanGrid();
                CreateGrid();
                // Runs after CreateGrid has cleared isModifyingGrid, so the layout actually
                // happens.
                this.InvalidateLayout();
            }
        }

        private void CreateGrid()
        {
            isModifyingGrid = true;
            // Templates come from this grid's resources; a missing key throws here.
            var groupTemplate = (DataTemplate)base.Resources["GroupTemplate"];
            var groupUspTemplate = (DataTemplate)base.Resources["GroupUspTemplate"];
            var separatorTemplate = (DataTemplate)base.Resources["SeparatorTemplate"];
            var characteristicTitleTemplate = (DataTemplate)base.Resources["CharacteristicTitleTemplate"];
            var characteristicValueTemplate = (DataTemplate)base.Resources["CharacteristicValueTemplate"];
            var characteristicUnitTemplate = (DataTemplate)base.Resources["CharacteristicUnitTemplate"];
            var characteristicUspTemplate = (DataTemplate)base.Resources["CharacteristicUspTemplate"];

            // Example: a group with two characteristics gets header row 2 and separator row 3,
            // then content rows 4 and 6 with separators 5 and 7; the next group's header lands on
            // row 8.
            int rowIndex = RowStartIndex;
            foreach (var group in ItemSource.Groups)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var groupView = (View)groupTemplate.CreateContent();
                groupView.BindingContext = group;
                base.Children.Add(groupView, 0, rowIndex);
                // The header spans columns 0 to 2, and its USP view sits in column 3, for four
                // columns in all.
                Grid.SetColumnSpan(groupView, 3);
                var groupUspView = (View)groupUspTemplate.CreateContent();
                groupUspView.BindingContext = group;
                base.Children.Add(groupUspView, 3, rowIndex);
                rowIndex++;

                AddSeparator(separatorTemplate, ref rowIndex, true);
                foreach (var characteristic in group.Characteristics)
                {
                    // ShowOrHideGroup later reads the first view's IsVisible in this row as the
                    // group's current state, so height and visibility must be set together.
                    var rowHeight = group.IsSelected ? GridLength.Auto : new GridLength(0);
                    RowDefinitions.Add(new RowDefinition { Height = rowHeight });
                    var titleView = (View)characteristicTitleTemplate.CreateContent();
                    titleView.BindingContext = characteristic;
                    titleView.IsVisible = group.IsSelected;
                    base.Children.Add(titleView, 0, rowIndex);
                    var valueView = (View)characteristicValueTemplate.CreateContent();
                    valueView.BindingContext = characteristic;
                    valueView.IsVisible = group.IsSelected;
                    base.Children.Add(valueView, 1, rowIndex);
                    var unitView = (View)characteristicUnitTemplate.CreateContent();
                    unitView.BindingContext = characteristic;
                    unitView.IsVisible = group.IsSelected;
                    base.Children.Add(unitView, 2, rowIndex);
                    var uspView = (View)characteristicUspTemplate.CreateContent();
                    uspView.BindingContext = characteristic;
                    uspView.IsVisible = group.IsSelected;
                    base.Children.Add(uspView, 3, rowIndex);
                    
                    rowIndex++;
                    //second row of characteristic representes separator
                    AddSeparator(separatorTemplate, ref rowIndex, group.IsSelected);
                }
            }
            isModifyingGrid = false;
        }
        
        private void CleanGrid()
        {
            isModifyingGrid = true;
            //remove rows without the header
            var rows = RowDefinitions.Skip(RowStartIndex).ToList();
            foreach (var row in rows)
            {
                RowDefinitions.Remove(row);
            }
            //remove individual views without header views
            var views = Children.ToList();
            foreach (var view in views)
            {
                // Views in header rows survive; every other view is removed.
                if (Grid.GetRow(view) < RowStartIndex)
                {
                    continue;
                }
                Children.Remove(view);
            }
            isModifyingGrid = false;
        }

        private void AddSeparator(DataTemplate separatorTemplate, ref int rowIndex, bool isVisible)
        {
            // A visible separator is one unit tall and a hidden one collapses to zero.
            var rowHeight = isVisible ? new GridLength(1) : new GridLength(0);
            RowDefinitions.Add(new RowDefinition { Height = rowHeight });
            var separator = (View)separatorTemplate.CreateContent();
            separator.IsVisible = isVisible;
            base.Children.Add(separator, 0, rowIndex);
            // Spans all four columns of the table.
            Grid.SetColumnSpan(separator, 4);
            // Advancing through ref lets the caller carry on from the row after the separator.
            rowIndex++;
        }

        private void RegisterEvents()
        {
            ItemSource.PropertyChanged += InteractiveTableOnPropertyChanged;
            foreach (var group in ItemSource.Groups)
            {
                // Only groups present at this point are subscribed.
                group.PropertyChanged += GroupOnPropertyChanged;
            }
        }

        private void UnregisterEvents(InteractiveTableViewModel source)
        {
            source.PropertyChanged -= InteractiveTableOnPropertyChanged;
            foreach (var group in source.Groups)
            {
                group.PropertyChanged -= GroupOnPropertyChanged;
            }
        }
        
        private void InteractiveTableOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // A change to AllSelected re-checks every group in one pass.
            if (string.Equals(propertyChangedEventArgs.PropertyName, nameof(InteractiveTableViewModel.AllSelected), StringComparison.Ordinal))
            {
                ThreadHelper.InvokeOnUiThread(ShowOrHideGroup);
            }
        }

        private void GroupOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // While the table is selecting, single group changes are ignored and only the
            // AllSelected notification starts a pass.
            if (string.Equals(propertyChangedEventArgs.PropertyName, nameof(InteractiveTableGroupViewModel.IsSelected), StringComparison.Ordinal) && !ItemSource.IsSelecting)
            {
                ThreadHelper.InvokeOnUiThread(ShowOrHideGroup);
            }
        }

        private void ShowOrHideGroup()
        {
            isShowingHidingRows = true;
            int rowIndex = RowStartIndex;
            foreach (var group in ItemSource.Groups)
            {
                // Skips the group header and its separator to reach the group's first
                // characteristic row.
                rowIndex += 2;
                // For a group without characteristics the loops below do nothing, so the value
                // read here doesn't matter.
                var isVisible = GetElementsInRow(rowIndex).FirstOrDefault()?.IsVisible ?? false;
                if (isVisible && !group.IsSelected)
                {
                    // Each characteristic owns two rows, its content row and its separator, so
                    // rowIndex moves by two per iteration.
                    for (var i = 0; i < group.Characteristics.Count; ++i)
                    {
                        RowDefinitions[rowIndex].Height = new GridLength(0);
                        ChangeRowVisibility(rowIndex++, false);
                        RowDefinitions[rowIndex].Height = new GridLength(0);
                        ChangeRowVisibility(rowIndex++, false);
                    }
                }
                else if (!isVisible && group.IsSelected)
                {
                    for (var i = 0; i < group.Characteristics.Count; ++i)
                    {
                        // Restores the same heights CreateGrid uses: Auto for content, one unit
                        // for the separator.
                        RowDefinitions[rowIndex].Height = GridLength.Auto;
                        ChangeRowVisibility(rowIndex++, true);
                        RowDefinitions[rowIndex].Height = new GridLength(1);
                        ChangeRowVisibility(rowIndex++, true);
                    }
                }
                else
                {
                    // Groups whose shown state already matches IsSelected are skipped, two rows
                    // per characteristic.
                    rowIndex += group.Characteristics.Count * 2;
                }
            }

            isShowingHidingRows = false;
            // Called after the flag is cleared, so one layout pass covers every change made above.
            InvalidateLayout();
        }

        private void ChangeRowVisibility(int row, bool isVisible)
        {
            foreach (var element in GetElementsInRow(row))
            {
                element.IsVisible = isVisible;
            }
        }

        private System.Collections.Generic.IEnumerable<View> GetElementsInRow(int row)
        {
            // Scans all children on each call, and ShowOrHideGroup calls this for each row it
            // changes.
            return Children.Where(c => Grid.GetRow(c) == row);
        }

        protected override void InvalidateLayout()
        {
            // Requests made during a bulk edit are dropped; the edit itself calls InvalidateLayout
            // when it ends.
            if (isModifyingGrid || isShowingHidingRows)
            {
                return;
            }
            base.InvalidateLayout();
        }
    }
}
