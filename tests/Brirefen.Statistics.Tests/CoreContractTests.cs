/*
 * Tests small core contract pieces: converting enums by member name, the translation provider's
 * lookups through a refreshed translation cache, and the text and alignment of chart table values.
 * Fake<T> builds interface objects through DispatchProxy that answer every call with a function of
 * the called method's name, which is how the repository, the settings and the localizer are
 * supplied.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Caching;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Core.Providers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    public class CoreContractTests
    {
        [Fact]
        public void CastEnumMapsByNameBothWaysAndNamesWithoutTwinToUndefined()
        {
            // The two enums number their members differently, so only a mapping by name passes.
            Assert.Equal(EDomainFilterType.BrirefenProductCharacteristic, EFilterType.BrirefenProductCharacteristic.CastEnum<EFilterType, EDomainFilterType>());
            Assert.Equal(EFilterType.MaterialState, EDomainFilterType.MaterialState.CastEnum<EDomainFilterType, EFilterType>());
            Assert.Equal(EDomainOperator.GreaterThan, ECoreOperator.GreaterThan.CastEnum<ECoreOperator, EDomainOperator>());
            // YarnCount has no member of the same name in the target enum, so it maps to
            // Undefined; AverageAxis does the same in the other direction.
            Assert.Equal(EDomainFilterType.Undefined, EFilterType.YarnCount.CastEnum<EFilterType, EDomainFilterType>());
            Assert.Equal(EFilterType.Undefined, EDomainFilterType.AverageAxis.CastEnum<EDomainFilterType, EFilterType>());
        }

        [Fact]
        public async Task TranslationExtensionsReadKindKeysAndMarkMisses()
        {
            // Two entries belong to the application id "data" and the operator entry to "app";
            // each key is a kind prefix followed by the item's name.
            var entries = new List<TranslationEntry>
            {
                new TranslationEntry("data", "Unit-Ne", "en", "Ne (English count)"),
                new TranslationEntry("data", "BrirefenProductCharacteristic-CVm", "en", "CVm %"),
                new TranslationEntry("app", "Operator_LessThanOrEqual", "en", "≤"),
            };
            // The repository answers every call with this list, and the cache has to be refreshed
            // for "en" before the provider reads from it.
            var cache = new TranslationCache(Fake<ITranslationRepository>.Of(_ => Task.FromResult<IList<TranslationEntry>>(entries)));
            await cache.RefreshCacheAsync("en");
            // get_ApplicationId is the method name of the property getter, so ApplicationId is
            // "app" and every other setting reads "data".
            var settings = Fake<IApplicationSettings>.Of(name => name == "get_ApplicationId" ? "app" : "data");
            ITranslationProvider provider = new TranslationProvider(null, null, Fake<ITranslationRepository>.Of(_ => null), cache, settings, Fake<ILocalizer>.Of(_ => null));

            Assert.Equal("Ne (English count)", provider.GetUnitTranslation("Ne"));
            Assert.Equal(new TranslatedItem("CVm", "CVm %"), provider.GetCharacteristicTranslationItem("CVm"));
            Assert.Equal("≤", provider.GetOperatorTranslation(ECoreOperator.LessThanOrEqual));
            // A key that is not in the cache comes back wrapped in dollar signs.
            Assert.Equal("$MaterialStateType-Ring$", provider.GetMaterialStateTypeTranslation("Ring"));
            Assert.Equal("$Operator_GreaterThan$", provider.GetOperatorTranslation(ECoreOperator.GreaterThan));
        }

        [Fact]
        public void ChartTableValuesGiveTextInCultureAndAlignment()
        {
            // German culture uses a decimal comma, so the "0.00" format gives 1234,50.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var number = 1234.5.ToDoubleChartTableValue("0.00", ECellAlignment.Right);
            var text = "Ring".ToStringChartTableValue(ECellAlignment.Left);

            Assert.Equal(("1234,50", ECellAlignment.Right), (number.ToString(), number.Alignment));
            Assert.Equal(("Ring", ECellAlignment.Left), (text.FormattedValue, text.Alignment));

            var table = new ChartTable();
            var row = new ChartTableRow();
            row.AddColumns(new[] { 20d.ToDoubleChartTableValue("0", ECellAlignment.Center), text });
            table.AddRow(row);
            Assert.True(table.FirstColumnContainsOnlyNumbers());
            var textRow = new ChartTableRow();
            textRow.AddColumn(text);
            table.AddRow(textRow);
            // Once a row starts with text, the first column no longer holds only numbers.
            Assert.False(table.FirstColumnContainsOnlyNumbers());
        }

        public class Fake<T> : DispatchProxy
            where T : class
        {
            private Func<string, object> answer;

            public static T Of(Func<string, object> answer)
            {
                // The proxy is created typed as T, so it is cast through object to reach the
                // private field.
                var fake = Create<T, Fake<T>>();
                ((Fake<T>)(object)fake).answer = answer;
                return fake;
            }

            /// <summary>
            /// Arguments are ignored; property getters arrive as get_ followed by the property
            /// name.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args) => answer(targetMethod.Name);
        }
    }
}
