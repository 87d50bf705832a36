/*
 * Picks the configured unit for a material state group by exact, case-sensitive name. "Fiber" maps
 * to the fiber length setting. Any other value, including null or "fiber", throws
 * ArgumentException.
 */
using System;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class UnitSettingsExtensions
    {
        public static Unit GetUnitByMaterialStateGroup(this UnitSettings unitSettings, string materialStateGroup)
        {
            switch (materialStateGroup)
            {
                case "Fiber":
                    return unitSettings.UnitSettingFiberLength;
                case "Sliver":
                    return unitSettings.UnitSettingSliver;
                case "Roving":
                    return unitSettings.UnitSettingRoving;
                case "Yarn":
                    return unitSettings.UnitSettingYarn;
            }

            throw new ArgumentException("For the material state group '" + materialStateGroup + "' no unit is defined");
        }
    }
}
