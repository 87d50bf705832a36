/*
 * Copies interactive table data into an existing table view model and keeps the view model tree in
 * step with the data. Groups are found by BrirefenProduct and GroupName text, and characteristics
 * by name text, each with ordinal comparison. Entries that don't exist yet are created with their
 * parent view model and added. Existing view models are updated in place, and view models with no
 * counterpart in the data stay in their collections.
 */
using System;
using System.Linq;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Mobile.ViewModels.InteractiveTable;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class InteractiveTableViewModelExtensions
    {
        public static void MergeData(this InteractiveTableViewModel tableViewModel, InteractiveTableData interactiveTableData)
        {
            tableViewModel.Unit = interactiveTableData.Unit;
            tableViewModel.Units = interactiveTableData.Units;
            if (interactiveTableData.Count.HasValue)
            {
                // Count is rounded to two decimals, for example 3.14159 becomes 3.14, and a null
                // Count keeps the previous view model value.
                tableViewModel.Count = Math.Round(interactiveTableData.Count.Value, 2);
            }

            tableViewModel.CountRangeStart = interactiveTableData.CountRangeStart.Value;
            tableViewModel.CountRangeEnd = interactiveTableData.CountRangeEnd.Value;
            tableViewModel.SelectedFilterCriterias = interactiveTableData.SelectedFilterCriterias;
            tableViewModel.Usp = interactiveTableData.Usp;

            foreach (var group in interactiveTableData.Groups)
            {
                // Ordinal comparison on both keys means a group counts as the same only when the
                // product and group name texts match character for character.
                var groupViewModel = tableViewModel.Groups.SingleOrDefault(c => string.Equals(c.BrirefenProduct.OriginalText, group.BrirefenProduct.OriginalText, StringComparison.Ordinal)
                                                                                && string.Equals(c.GroupName.OriginalText, group.GroupName.OriginalText, StringComparison.Ordinal));
                if (groupViewModel == null)
                {
                    // The new group gets the table view model as its parent before it is added, so
                    // it is linked to the table.
                    groupViewModel = new InteractiveTableGroupViewModel(tableViewModel);
                    tableViewModel.Groups.Add(groupViewModel);
                }

                groupViewModel.BrirefenProduct = group.BrirefenProduct;
                groupViewModel.BrirefenProductIconKey = group.BrirefenProductIconKey;

                groupViewModel.GroupName = group.GroupName;
                groupViewModel.Usp = group.Usp;
                // The data's IsVisible flag drives the group's selection state in the view.
                groupViewModel.IsSelected = group.IsVisible;

                foreach (var characteristic in group.Characteristics)
                {
                    var characteristicViewModel = groupViewModel.Characteristics.SingleOrDefault(c => string.Equals(c.Name.OriginalText, characteristic.Name.OriginalText, StringComparison.Ordinal));
                    if (characteristicViewModel == null)
                    {
                        characteristicViewModel = new InteractiveTableCharacteristicViewModel(groupViewModel);
                        groupViewModel.Characteristics.Add(characteristicViewModel);
                    }

                    // Read from the raw unit before the display unit is built, because the
                    // MaxDecimals lookup below uses the untranslated key.
                    var selectedUnitKey = characteristic.Unit?.OriginalText;

                    characteristicViewModel.Name = characteristic.Name;
                    characteristicViewModel.NameLong = characteristic.NameLong;
                    characteristicViewModel.IsProvisional = characteristic.IsProvisional;
                    characteristicViewModel.StatisticId = characteristic.StatisticId;
                    characteristicViewModel.Value = characteristic.Value;
                    characteristicViewModel.MaxDecimals = characteristic.MaxDecimals;
                    // The extension gives null when there is no unit, and otherwise wraps the
                    // translated unit text in brackets for display.
                    characteristicViewModel.Unit = characteristic.Unit.ToUnitTanslatedItem();
                    characteristicViewModel.Units = characteristic.Units;

                    // Picks the decimal count for the selected unit: if the unit key is "kg" and
                    // MaxDecimals has 2 for "kg", the result is 2, and with no unit or no entry it
                    // falls back to 0.
                    characteristicViewModel.ActiveMaxDecimal = selectedUnitKey != null
                        && characteristic.MaxDecimals.ContainsKey(selectedUnitKey)
                        ? characteristic.MaxDecimals[selectedUnitKey]
                        : 0;

                    // A fresh USP view model replaces the old one every time, built with the
                    // characteristic view model as its owner.
                    characteristicViewModel.Usp = new InteractiveTableUspValueViewModel(characteristicViewModel)
                    {
                        Range = characteristic.Usp.Range,
                        Value = characteristic.Usp.Value
                    };
                }
            }
        }
    }
}
