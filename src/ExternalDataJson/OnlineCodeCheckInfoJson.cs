/*
 * Holds one order item and its product with its mark code, plus the request id, timestamp, Inst
 * and Version that go with that code.
 */
using System;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson
{
    internal class OnlineCodeCheckInfoJson
    {
        /// <summary>
        /// The public parameterless constructor lets Json.NET create the object and then fill in
        /// its properties.
        /// </summary>
        public OnlineCodeCheckInfoJson()
        {
        }

        public OnlineCodeCheckInfoJson(
            Guid orderItemId, 
            Guid productId, 
            string commodityMark,
            string reqId, 
            string reqTimestamp,
            string inst, 
            string version)
        {
            OrderItemId = orderItemId;
            ProductId = productId;
            CommodityMark = commodityMark;
            ReqId = reqId;
            ReqTimestamp = reqTimestamp;
            Inst = inst;
            Version = version;
        }
        
        /// <summary>
        /// Leaves ReqId, ReqTimestamp, Inst and Version null, giving a record of only the item,
        /// product and mark code.
        /// </summary>
        public OnlineCodeCheckInfoJson(
            Guid orderItemId, 
            Guid productId, 
            string commodityMark)
        {
            OrderItemId = orderItemId;
            ProductId = productId;
            CommodityMark = commodityMark;
        }
        
        public Guid OrderItemId { get; set; }
        
        public Guid ProductId { get; set; }
        
        public string CommodityMark { get; set; }
        
        public string ReqId { get; set; }
        
        public string ReqTimestamp { get; set; }

        public string Inst { get; set; }

        public string Version { get; set; }
    }
}
