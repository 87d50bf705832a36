/*
 * Passes requests for the display order of filter types straight through to the ordering service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Providers
{
    /// <summary>
    /// Provides ordering information
    /// </summary>
    public class OrderProvider : IOrderProvider
    {
        private readonly IOrderingService orderingService;

        public OrderProvider(IOrderingService orderingService)
        {
            Guard.ArgumentNotNull(orderingService, nameof(orderingService));
            this.orderingService = orderingService;
        }

        /// <inheritdoc />
        public Task<IList<EFilterType>> GetFilterTypeOrderAsync()
        {
            // The service's task is returned without awaiting, so its result and any fault reach
            // the caller unchanged.
            return this.orderingService.GetFilterTypeOrderAsync();
        }
    }
}
