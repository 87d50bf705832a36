/*
 * Ties a characteristic group name to a product name, a sort position and the list of
 * characteristic names it contains, all as strings; every property is public and mapped to a
 * camelCase JSON name with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Brirefen.Statistics.Domain.Util;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    public class BrirefenProductCharacteristicGrouping
    {
        public BrirefenProductCharacteristicGrouping()
        {
        }

        /// <summary>
        /// A call to new with no arguments picks the parameterless constructor in overload
        /// resolution, so this one runs only when at least one argument is passed; the list is
        /// stored as given.
        /// </summary>
        public BrirefenProductCharacteristicGrouping(string brirefenProductCharacteristicGroup = default(string), string brirefenProduct = default(string), int? order = default(int?), IList<string> brirefenProductCharacteristics = default(IList<string>))
        {
            BrirefenProductCharacteristicGroup = brirefenProductCharacteristicGroup;
            BrirefenProduct = brirefenProduct;
            Order = order;
            BrirefenProductCharacteristics = brirefenProductCharacteristics;
        }

        [JsonProperty(PropertyName = "brirefenProductCharacteristicGroup")]
        public string BrirefenProductCharacteristicGroup { get; set; }

        [JsonProperty(PropertyName = "brirefenProduct")]
        public string BrirefenProduct { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "brirefenProductCharacteristics")]
        public IList<string> BrirefenProductCharacteristics { get; set; }
    }
}
