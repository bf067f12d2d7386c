/*
 * Makes Json.NET emit properties sorted by their explicit Order, with unordered properties placed
 * last through int.MaxValue and ties broken by property name.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Упорядочивающий разрешитель типа объектов для сохранения в <see cref="Newtonsoft.Json"/>.
    /// </summary>
    public class OrderedContractResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            // Example: properties B with Order 1, then A and C with no order, come out as B, A, C.
            return base.CreateProperties(type, memberSerialization)
                .OrderBy(p => p.Order ?? int.MaxValue)
                .ThenBy(p => p.PropertyName)
                .ToList();
        }
    }
}
