/*
 * Extension methods that turn deserialized GIS MT responses into result models, one for the whole
 * request and one for each code entry. Both throw ArgumentNullException on a null receiver instead
 * of returning null. The request-level overload does not map the Codes list, so callers convert
 * each OnlineCodeCheckResponse separately with the second overload.
 */
using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models
{
    internal static class Converters
    {
        /// <summary>
        /// Copies the request id, timestamp, HTTP and body codes and description from the response.
        /// The check time and token come from the caller because the response carries neither, and
        /// the Exception property is not carried over.
        /// </summary>
        public static OnlineCheckResultModel CreateModel(this OnlineCheckResponse entity, DateTime dateTime, string gisMtToken)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return new OnlineCheckResultModel
            {
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                HttpCode = entity.HttpCode,
                BodyCode = entity.BodyCode,
                Description = entity.Description,
                CheckDateTime = dateTime,
                GisMtRequestToken = gisMtToken,
            };
        }

        /// <summary>
        /// Copies every per-code field one to one with no transformation, so absent nullable values
        /// stay null in the model.
        /// </summary>
        public static OnlineCodeCheckResultModel CreateModel(this OnlineCodeCheckResponse entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return new OnlineCodeCheckResultModel
            {
                Cis = entity.Cis,
                Found = entity.Found,
                Valid = entity.Valid,
                PrintView = entity.PrintView,
                Gtin = entity.Gtin,
                GroupIds = entity.GroupIds,
                Verified = entity.Verified,
                Realizable = entity.Realizable,
                Utilised = entity.Utilised,
                ExpireDate = entity.ExpireDate,
                VariableExpirations = entity.VariableExpirations,
                ProductionDate = entity.ProductionDate,
                ProductWeight = entity.ProductWeight,
                PrVetDocument = entity.PrVetDocument,
                IsOwner = entity.IsOwner,
                IsBlocked = entity.IsBlocked,
                Ogvs = entity.Ogvs,
                Message = entity.Message,
                ErrorCode = entity.ErrorCode,
                IsTracking = entity.IsTracking,
                Sold = entity.Sold,
                EliminationState = entity.EliminationState,
                Mrp = entity.Mrp,
                Smp = entity.Smp,
                GrayZone = entity.GrayZone,
                InnerUnitCount = entity.InnerUnitCount,
                SoldUnitCount = entity.SoldUnitCount,
                PackageType = entity.PackageType,
                Parent = entity.Parent,
                ProducerInn = entity.ProducerInn,
            };
        }
    }
}
