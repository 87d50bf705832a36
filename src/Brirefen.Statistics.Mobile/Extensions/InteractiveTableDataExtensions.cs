/*
 * Converts between the interactive table's data object and its filter, and reads groups and
 * characteristics back out of that data. ToFilter flattens the table into a filter tree of table,
 * group and characteristic levels, keeping each translated item only as its OriginalText.
 * MergeFilter walks that tree back onto an existing data object and matches entries by those same
 * OriginalText keys, so a filter can only be merged into data that already holds the matching
 * groups, characteristics and units. GetGroup and GetCharacteristic locate entries for a view
 * model and throw unless exactly one entry matches.
 */
using System.Linq;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Mobile.ViewModels.InteractiveTable;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class InteractiveTableDataExtensions
    {
        /// <summary>
        /// Builds the table-level filter first, then adds one group filter per group and one
        /// characteristic filter per characteristic, keeping the source order; a table with no
        /// groups yields a filter with an empty Groups collection.
        /// </summary>
        public static InteractiveTableFilter ToFilter(this InteractiveTableData interactiveTableData)
        {
            var filter = CreateTableFilter(interactiveTableData);
            foreach (var interactiveTableGroup in interactiveTableData.Groups)
            {
                var groupFilter = CreateGroupFilter(interactiveTableGroup);
                foreach (var characteristic in interactiveTableGroup.Characteristics)
                {
                    var characteristicFilter = CreateCharacteristicFilter(characteristic);
                    groupFilter.Characteristics.Add(characteristicFilter);
                }

                filter.Groups.Add(groupFilter);
            }

            return filter;
        }

        private static InteractiveTableFilter CreateTableFilter(InteractiveTableData interactiveTableData)
        {
            return new InteractiveTableFilter
            {
                Count = interactiveTableData.Count,
                Unit = interactiveTableData.Unit?.OriginalText,
                Usp = interactiveTableData.Usp
            };
        }

        private static InteractiveTableGroupFilter CreateGroupFilter(InteractiveTableGroup group)
        {
            return new InteractiveTableGroupFilter
            {
                BrirefenProduct = group.BrirefenProduct.OriginalText,
                GroupName = group.GroupName.OriginalText,
                Usp = group.Usp
            };
        }

        private static InteractiveTableCharacteristicFilter CreateCharacteristicFilter(InteractiveTableCharacteristic characteristic)
        {
            return new InteractiveTableCharacteristicFilter
            {
                Name = characteristic.Name.OriginalText,
                Value = characteristic.Value,
                Unit = characteristic.Unit?.OriginalText,
                Usp = characteristic.Usp.Value,
                UspRange = characteristic.Usp.Range
            };
        }

        public static void MergeFilter(this InteractiveTableData interactiveTableData, InteractiveTableFilter filter)
        {
            //Unit, Count, Usp
            interactiveTableData.Count = filter.Count;
            // If no unit has the filter's key, Unit becomes null, and if several units share it
            // SingleOrDefault throws InvalidOperationException.
            interactiveTableData.Unit = interactiveTableData.Units.SingleOrDefault(c => string.Equals(c.OriginalText, filter.Unit));
            interactiveTableData.Usp = filter.Usp;

            foreach (var groupFilter in filter.Groups)
            {
                // A group is identified by the pair of GroupName and BrirefenProduct text, and
                // filter groups with no match in the data are skipped silently.
                var group = interactiveTableData.Groups.SingleOrDefault(c => string.Equals(c.GroupName.OriginalText, groupFilter.GroupName) && string.Equals(c.BrirefenProduct.OriginalText, groupFilter.BrirefenProduct));
                if (group == null)
                {
                    continue;
                }

                group.Usp = groupFilter.Usp;
                foreach (var characteristic in groupFilter.Characteristics)
                {
                    // Characteristics are matched by name text only inside the matched group, and
                    // unknown names are ignored.
                    var characteristicDto = group.Characteristics.SingleOrDefault(c => string.Equals(c.Name.OriginalText, characteristic.Name));
                    if (characteristicDto == null)
                    {
                        continue;
                    }
                    characteristicDto.Value = characteristic.Value;

                    characteristicDto.Usp = new InteractiveTableUspValue(characteristic.Usp, characteristic.UspRange);

                    // Unlike the table unit, an unknown characteristic unit leaves the current
                    // unit as it was instead of clearing it.
                    var unit = characteristicDto.Units.SingleOrDefault(c => string.Equals(c.OriginalText, characteristic.Unit));
                    if (unit != null)
                    {
                        characteristicDto.Unit = unit;
                    }
                }

                // Runs after every filter characteristic of the group has been applied, so it sees
                // the merged values, and it also covers characteristics the filter did not
                // mention.
                foreach (var characteristicDto in group.Characteristics)
                {
                    //Correct Characteristic USP to Group USP where necessary.
                    if (characteristicDto.Value.HasValue)
                    {
                        continue;
                    }

                    if (characteristicDto.Usp.Value.HasValue)
                    {
                        continue;
                    }

                    // Only characteristics with neither a value nor a USP value reach this line:
                    // for example, with a group USP of 5, such a characteristic ends up with a USP
                    // of 5 and range Less.
                    characteristicDto.Usp = new InteractiveTableUspValue(groupFilter.Usp, EuspRange.Less);
                }
            }
        }

        public static InteractiveTableCharacteristic GetCharacteristic(this InteractiveTableData interactiveTableData, InteractiveTableGroupViewModel interactiveTableGroupViewModel, InteractiveTableCharacteristicViewModel interactiveTableCharacteristicViewModel)
        {
            // Goes through GetGroup, so it throws if the group is missing, and Single throws again
            // unless exactly one characteristic has the view model's name.
            return interactiveTableData.GetGroup(interactiveTableGroupViewModel).Characteristics.Single(c => c.Name == interactiveTableCharacteristicViewModel.Name);
        }

        public static InteractiveTableGroup GetGroup(this InteractiveTableData interactiveTableData, InteractiveTableGroupViewModel interactiveTableGroupViewModel)
        {
            // Compares GroupName with ==, not by OriginalText as MergeFilter does, and Single
            // throws on zero or several matches.
            return interactiveTableData.Groups.Single(c => c.GroupName == interactiveTableGroupViewModel.GroupName);
        }
    }
}
