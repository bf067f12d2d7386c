/*
 * Returns every order item whose non-empty commodity mark occurs on more than one item. Only items
 * whose product containers all have amount 1 are considered, and a product with no containers
 * qualifies.
 */
using Brarovo.Front.Api.Data.Orders;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static class DuplicatesExtensions
    {
        public static IEnumerable<IOrderProductItem> GetDuplicates(this IEnumerable<IOrderProductItem> items)
        {
            return items
                  .Where(c => !string.IsNullOrEmpty(c.CommodityMark) && c.Product.PackageContainers.All(container => container.Amount == 1))
                  .GroupBy(c => c.CommodityMark)
                  .Where(c => c.Count() > 1)
                  .SelectMany(c => c);
        }
    }
}
