/*
 * Converts between the storage entities of the local database and the models the plugin works
 * with, as extension methods called by the storage service. Enum fields are stored as integers and
 * cast back on reading. Child data (group ids, Ogv values, variable expirations) travels as
 * separate entities, each stamped with the owning code check id. The conversions are not exact
 * mirrors: some fields are written but not read back, and one flag is only derived on writing.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage
{
    /// <summary>
    /// Преобразования сущностей БД
    /// </summary>
    internal static class StorageEntitiesConverters
    {
        #region Online check storage layer entities converters

        /// <summary>
        /// Создание из сущности БД
        /// </summary>
        public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity)
        {
            // Maps only CheckDateTime, ReqId and ReqTimestamp. HttpCode, BodyCode and Description,
            // which ToEntity writes, are not set on the model here, and Codes is left null for the
            // caller to fill.
            return new OnlineCheckResultModel
            {
                CheckDateTime = entity.CheckDateTime,
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                Codes = null
            };
        }

        /// <summary>
        /// Создание из сущности БД
        /// </summary>
        public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity, IEnumerable<OnlineCodeCheckEntity> codes)
        {
            // Коды проверки КМ
            var codesResultModel = codes?.Select(c => c.CreateModel()).ToList();

            // A null codes sequence leaves Codes null rather than empty. Each code is converted
            // without its group ids, Ogvs or expirations, which only the storage service's
            // ReadCodeAdditionalInfo adds.
            return new OnlineCheckResultModel
            {
                CheckDateTime = entity.CheckDateTime,
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                Codes = codesResultModel
            };
        }

        /// <summary>
        /// Создание из сущности БД кода проверки КМ онлайн
        /// </summary>
        public static OnlineCodeCheckResultModel CreateModel(this OnlineCodeCheckEntity entity)
        {
            // Copies the stored columns one to one. ErrorCode and EliminationState are cast from
            // nullable ints, so null stays null and an int with no named member becomes an unnamed
            // enum value. IsSoldLocalInfo is read from the entity, while IsSellAllowed, which
            // ToEntity writes, has no counterpart here, and the child collections are not
            // assigned.
            var result = new OnlineCodeCheckResultModel
            {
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
                ErrorCode = (CodesCheckErrorCode?) entity.ErrorCode,
                IsOwner = entity.IsOwner,
                IsBlocked = entity.IsBlocked,
                IsTracking = entity.IsTracking,
                Message = entity.Message,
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
                IsSoldLocalInfo = entity.IsSoldLocalInfo
            };

            return result;
        }

        /// <summary>
        /// Создание из сущности БД информации о проверке КМ локально
        /// </summary>
        public static LocalCodeCheckResultModel CreateModel(this LocalCodeCheckEntity entity)
        {
            // The code goes through the constructor. The three status columns are cast back from
            // the ints written by ToEntity, with no range check.
            return new LocalCodeCheckResultModel(entity.Code)
            {
                DatabaseStatus = (LocalDatabaseCheckStatus)entity.DatabaseStatus,
                DatabaseCodeCheckStatus = (LocalDatabaseCodeCheckStatus)entity.DatabaseCodeCheckStatus,
                PriceCodeCheckStatus = (LocalPriceCodeCheckStatus)entity.PriceCodeCheckStatus,
                ActualPrice = entity.ActualPrice,
                DecodedPrice = entity.DecodedPrice
            };
        }

        #endregion



        #region Entity to storage layer entity converters

        /// <summary>
        /// Создание сущности онлайн проверки
        /// </summary>
        public static OnlineCheckEntity ToEntity(this OnlineCheckResultModel model)
        {
            // A null model yields a null entity instead of an exception.
            if (model == null) return null;

            // HttpCode is stored as its numeric value and BodyCode as a nullable int, so an absent
            // body code stays null.
            return new OnlineCheckEntity
            {
                HttpCode = (int)model.HttpCode,
                BodyCode = (int?)model.BodyCode,
                Description = model.Description,
                CheckDateTime = model.CheckDateTime,
                ReqId = model.ReqId,
                ReqTimestamp = model.ReqTimestamp
            };
        }

        /// <summary>
        /// Создание сущности группы проверки КМ
        /// </summary>
        public static GroupIdEntity ToEntity(this int groupId, System.Guid onlineCodeCheckId)
        {
            // One entity per group id, linked to its code check row by CodeCheckId. The storage
            // service calls this once for each element of GroupIds.
            return new GroupIdEntity
            {
                CodeCheckId = onlineCodeCheckId,
                GroupId = groupId
            };
        }

        /// <summary>
        /// Создание сущности ogv проверки КМ
        /// </summary>
        public static OgvEntity ToEntity(this Ogv ogv, System.Guid onlineCodeCheckId)
        {
            // The enum is stored as its integer value, e.g. a member with value 3 is saved as 3
            // and cast back when read.
            return new OgvEntity
            {
                CodeCheckId = onlineCodeCheckId,
                Ogv = (int) ogv
            };
        }

        /// <summary>
        /// Turns one dictionary entry into one row: the key becomes Number and the value
        /// ExpirationDate, linked to the code check by CodeCheckId. ReadCodeAdditionalInfo rebuilds
        /// the dictionary from these rows, keyed by Number.
        /// </summary>
        public static VariableExpirationEntity ToEntity(this KeyValuePair<string, System.DateTime> variableExpiration, System.Guid onlineCodeCheckId)
        {
            return new VariableExpirationEntity
            {
                CodeCheckId = onlineCodeCheckId,
                Number = variableExpiration.Key,
                ExpirationDate = variableExpiration.Value
            };
        }

        /// <summary>
        /// Создание сущности кода проверки КМ онлайн
        /// </summary>
        public static OnlineCodeCheckEntity ToEntity(this OnlineCodeCheckResultModel model, System.Guid onlineCheckId)
        {
            // There is no null check, unlike the OnlineCheckResultModel overload, so a null model
            // throws NullReferenceException. IsSellAllowed is true only when CodeCheckStatus
            // equals IsAllowed; any other status stores false. GroupIds, Ogvs and
            // VariableExpirations are not part of this entity and are written as separate rows.
            var result = new OnlineCodeCheckEntity
            {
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
                ErrorCode = (int?) model.ErrorCode,
                IsOwner = model.IsOwner,
                IsBlocked = model.IsBlocked,
                IsTracking = model.IsTracking,
                Message = model.Message,
                Sold = model.Sold,
                EliminationState = (int?) model.EliminationState,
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

            return result;
        }

        /// <summary>
        /// Создание сущности информации о проверке КМ локально
        /// </summary>
        public static LocalCodeCheckEntity ToEntity(this LocalCodeCheckResultModel model)
        {
            // Statuses are stored as ints and match the casts in the LocalCodeCheckEntity
            // CreateModel, while the code itself is kept as given.
            return new LocalCodeCheckEntity
            {
                Code = model.Code,
                DatabaseStatus = (int)model.DatabaseStatus,
                PriceCodeCheckStatus = (int)model.PriceCodeCheckStatus,
                DatabaseCodeCheckStatus = (int)model.DatabaseCodeCheckStatus,
                ActualPrice = model.ActualPrice,
                DecodedPrice = model.DecodedPrice
            };
        }

        #endregion
    }
}
