using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage {
    /// <summary>
    /// Maps between the stored entities and the check result models, in both directions.
    /// </summary>
    internal static class CheckEntitiesConverters {
        /// <summary>
        /// Header-only model: Codes is left null, not empty, so callers can tell that no codes were
        /// loaded.
        /// </summary>
        public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity) {
            return new OnlineCheckResultModel {
                CheckDateTime = entity.CheckDateTime,
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                GisMtRequestToken = entity.GisMtRequestToken,
                Codes = null
            };
        }

        public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity,
                                                         IEnumerable<OnlineCodeCheckEntity> codes) {
            // A null codes sequence yields Codes = null rather than an empty list.
            var checkCodes = codes?.Select(c => CreateModel(c)).ToList();
            return new OnlineCheckResultModel {
                CheckDateTime = entity.CheckDateTime,
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                GisMtRequestToken = entity.GisMtRequestToken,
                Codes = checkCodes
            };
        }

        /// <summary>
        /// Copies every stored field back to the model. The int columns are cast back to their
        /// enums without range checks.
        /// </summary>
        public static OnlineCodeCheckResultModel CreateModel(this OnlineCodeCheckEntity entity) {
            return new OnlineCodeCheckResultModel {
                Cis = entity.Cis,
                Found = entity.Found,
                Valid = entity.Valid,
                PrintView = entity.PrintView,
                Gtin = entity.Gtin,
                Verified = entity.Verified,
                Realizable = entity.Realizable,
                Utilised = entity.Utilised,
                ExpireDate = entity.ExpireDate,
                ProductionDate = entity.ProductionDate,
                ProductWeight = entity.ProductWeight,
                PrVetDocument = entity.PrVetDocument,
                IsOwner = entity.IsOwner,
                IsBlocked = entity.IsBlocked,
                Message = entity.Message,
                ErrorCode = (CodesCheckErrorCode?) entity.ErrorCode,
                IsTracking = entity.IsTracking,
                Sold = entity.Sold,
                EliminationState = (EliminationState?) entity.EliminationState,
                Mrp = entity.Mrp,
                Smp = entity.Smp,
                GrayZone = entity.GrayZone,
                InnerUnitCount = entity.InnerUnitCount,
                SoldUnitCount = entity.SoldUnitCount,
                PackageType = entity.PackageType,
                Parent = entity.Parent,
                ProducerInn = entity.ProducerInn,
                IsSoldLocalInfo = entity.IsSoldLocalInfo,
            };
        }

        /// <summary>
        /// Stored ints are cast straight to the status enums; any value unknown to the enum passes
        /// through unchanged.
        /// </summary>
        public static LocalCodeCheckResultModel CreateModel(this LocalCodeCheckEntity entity) {
            return new LocalCodeCheckResultModel(entity.Code) {
                DatabaseStatus = (LocalDatabaseCheckStatus) entity.DatabaseStatus,
                DatabaseCodeCheckStatus = (LocalDatabaseCodeCheckStatus) entity.DatabaseCodeCheckStatus,
                PriceCodeCheckStatus = (LocalPriceCodeCheckStatus) entity.PriceCodeCheckStatus,
                ActualPrice = entity.ActualPrice,
                DecodedPrice = entity.DecodedPrice,
            };
        }

        /// <summary>
        /// Null passes through as null. HttpCode and BodyCode are stored as ints, and a missing
        /// BodyCode stays null.
        /// </summary>
        public static OnlineCheckEntity ToEntity(this OnlineCheckResultModel model) {
            if (model == null)
                return null;

            return new OnlineCheckEntity {
                HttpCode = (int) model.HttpCode,
                Description = model.Description,
                CheckDateTime = model.CheckDateTime,
                BodyCode = model.BodyCode == null ? (int?) null : (int)model.BodyCode,
                ReqId = model.ReqId,
                ReqTimestamp = model.ReqTimestamp,
                GisMtRequestToken = model.GisMtRequestToken,
            };
        }

        /// <summary>
        /// Stores one group id as a row linked to its code check.
        /// </summary>
        public static GroupIdEntity ToEntity(this int groupId, System.Guid onlineCodeCheckId) {
            return new GroupIdEntity {
                CodeCheckId = onlineCodeCheckId,
                GroupId = groupId
            };
        }

        /// <summary>
        /// Stores the enum as its int value in a row linked to the code check.
        /// </summary>
        public static OgvEntity ToEntity(this Ogv ogv, System.Guid onlineCodeCheckId) {
            return new OgvEntity {
                CodeCheckId = onlineCodeCheckId,
                Ogv = (int)ogv
            };
        }

        /// <summary>
        /// Each dictionary entry becomes its own row, keyed by the entry's number.
        /// </summary>
        public static VariableExpirationEntity ToEntity(this KeyValuePair<string, System.DateTime> variableExpiration, System.Guid onlineCodeCheckId) {
            return new VariableExpirationEntity {
                CodeCheckId = onlineCodeCheckId,
                Number = variableExpiration.Key,
                ExpirationDate = variableExpiration.Value
            };
        }

        /// <summary>
        /// Only CodeCheckStatus is reduced to a flag: IsSellAllowed is true only for IsAllowed.
        /// IsSoldLocalInfo is not written, so it is never saved from here.
        /// </summary>
        public static OnlineCodeCheckEntity ToEntity(this OnlineCodeCheckResultModel model, System.Guid onlineCheckId) {
            return new OnlineCodeCheckEntity {
                OnlineCheckId = onlineCheckId,
                Cis = model.Cis,
                Found = model.Found,
                Valid = model.Valid,
                PrintView = model.PrintView,
                Gtin = model.Gtin,
                Verified = model.Verified,
                Realizable = model.Realizable,
                Utilised = model.Utilised,
                ExpireDate = model.ExpireDate,
                ProductionDate = model.ProductionDate,
                ProductWeight = model.ProductWeight,
                PrVetDocument = model.PrVetDocument,
                IsOwner = model.IsOwner,
                IsBlocked = model.IsBlocked,
                Message = model.Message,
                ErrorCode = (int?)model.ErrorCode,
                IsTracking = model.IsTracking,
                Sold = model.Sold,
                EliminationState = (int?)model.EliminationState,
                Mrp = model.Mrp,
                Smp = model.Smp,
                GrayZone = model.GrayZone,
                InnerUnitCount = model.InnerUnitCount,
                SoldUnitCount = model.SoldUnitCount,
                PackageType = model.PackageType,
                Parent = model.Parent,
                ProducerInn = model.ProducerInn,
                IsSellAllowed = model.CodeCheckStatus == OnlineCodeCheckStatus.IsAllowed
            };
        }

        /// <summary>
        /// Enums are stored as ints; converting back uses the casts in the model CreateModel above.
        /// </summary>
        public static LocalCodeCheckEntity ToEntity(this LocalCodeCheckResultModel model) {
            return new LocalCodeCheckEntity {
                Code = model.Code,
                DatabaseStatus = (int) model.DatabaseStatus,
                PriceCodeCheckStatus = (int) model.PriceCodeCheckStatus,
                DatabaseCodeCheckStatus = (int) model.DatabaseCodeCheckStatus,
                ActualPrice = model.ActualPrice,
                DecodedPrice = model.DecodedPrice
            };
        }
    }
}
