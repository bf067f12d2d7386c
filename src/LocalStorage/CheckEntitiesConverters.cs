using System;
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
    /// Класс содержащий методы расширения для конвертрации между объектами
    /// базы данных на основе linq2sql и объектами используемыми в просталнстве имен Plugin
    /// </summary>
    internal static class CheckEntitiesConverters
    {
        /// <summary>
        /// Преобрадует экземпляр <see cref="OnlineCheckEntity"/> в соответсвующи экземпляр <see cref="OnlineCheckResultModel"/>
        /// <see cref="OnlineCheckResultModel.Codes"/> будет содержать null
        /// </summary>
        /// <param name="entity">Экземпляр<see cref="OnlineCheckEntity"/> (не может = null)</param>
        public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity)
        {
            // Only the header fields are copied. Codes is null here, while the overload taking
            // codes gives an empty list for an empty sequence.
            return new OnlineCheckResultModel
            {
                CheckDateTime = entity.CheckDateTime,
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                GisMtRequestToken = entity.GisMtRequestToken,
                Codes = null,
            };
        }

        /// <summary>
        /// Преобрадует экземпляр <see cref="OnlineCheckEntity"/> и массив экземпляров <see cref="OnlineCodeCheckEntity"/>
        /// в соответсвующи экземпляр <see cref="OnlineCheckResultModel"/>
        /// </summary>
        /// <param name="entity">Экземпляр<see cref="OnlineCheckEntity"/> (не может = null)</param>
        /// <param name="codes">Массив экземпляров <see cref="OnlineCodeCheckEntity"/></param>
        public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity, IEnumerable<OnlineCodeCheckEntity> codes)
        {
            // A null sequence gives Codes = null, and an empty one gives an empty list. ToList
            // enumerates the sequence once, here. A null element throws NullReferenceException
            // inside CreateModel.
            var modelCodes = codes?.Select(c => c.CreateModel()).ToList();
            return new OnlineCheckResultModel
            {
                CheckDateTime = entity.CheckDateTime,
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                GisMtRequestToken = entity.GisMtRequestToken,
                Codes = modelCodes,
            };
        }

        /// <summary>
        /// Преобрадует экземпляр <see cref="OnlineCodeCheckEntity"/> в соответсвующи экземпляр <see cref="OnlineCodeCheckResultModel"/>
        /// </summary>
        /// <param name="entity">Экземпляр<see cref="OnlineCodeCheckEntity"/> (не может = null)</param>
        public static OnlineCodeCheckResultModel CreateModel(this OnlineCodeCheckEntity entity)
        {
            // ErrorCode and EliminationState are stored as numbers and cast back without range
            // checks. A stored number with no matching member comes back as an unnamed enum value.
            // Renumbering these enums changes the meaning of rows already saved.
            return new OnlineCodeCheckResultModel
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
                IsOwner = entity.IsOwner,
                IsBlocked = entity.IsBlocked,
                Message = entity.Message,
                ErrorCode = (CodesCheckErrorCode?)entity.ErrorCode,
                IsTracking = entity.IsTracking,
                Sold = entity.Sold,
                EliminationState = (EliminationState?)entity.EliminationState,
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
        }

        /// <summary>
        /// Преобрадует экземпляр <see cref="LocalCodeCheckEntity"/> в соответсвующи экземпляр <see cref="LocalCodeCheckResultModel"/>
        /// </summary>
        /// <param name="entity">Экземпляр<see cref="LocalCodeCheckEntity"/> (не может = null)</param>
        public static LocalCodeCheckResultModel CreateModel(this LocalCodeCheckEntity entity)
        {
            // The three statuses are cast straight from stored numbers. An unknown number yields
            // an unnamed enum value rather than an exception, and renumbering the enums changes
            // the meaning of saved rows.
            return new LocalCodeCheckResultModel(entity.Code)
            {
                DatabaseStatus = (LocalDatabaseCheckStatus)entity.DatabaseStatus,
                DatabaseCodeCheckStatus = (LocalDatabaseCodeCheckStatus)entity.DatabaseCodeCheckStatus,
                PriceCodeCheckStatus = (LocalPriceCodeCheckStatus)entity.PriceCodeCheckStatus,
                ActualPrice = entity.ActualPrice,
                DecodedPrice = entity.DecodedPrice
            };
        }

        /// <summary>
        /// Преобрадует экземпляр <see cref="OnlineCheckResultModel"/> в соответсвующи экземпляр <see cref="OnlineCheckEntity"/>
        /// </summary>
        /// <param name="model">Экземпляр<see cref="OnlineCheckResultModel"/> (не может = null)</param>
        public static OnlineCheckEntity ToEntity(this OnlineCheckResultModel model)
        {
            // A null model returns null instead of throwing.
            if (model == null) return null;

            // HttpCode is stored as its numeric status, e.g. HttpStatusCode.OK as 200. BodyCode
            // keeps null as null and otherwise stores the enum's number. Codes are not written
            // here. Each code has its own ToEntity taking the parent check id.
            return new OnlineCheckEntity
            {
                HttpCode = (int)model.HttpCode,
                BodyCode = model.BodyCode != null ? (int?)model.BodyCode.Value : null,
                Description = model.Description,
                CheckDateTime = model.CheckDateTime,
                ReqId = model.ReqId,
                ReqTimestamp = model.ReqTimestamp,
                GisMtRequestToken = model.GisMtRequestToken
            };
        }

        /// <summary>
        /// Преобрадует 'int' в соответсвующи экземпляр <see cref="GroupIdEntity"/>
        /// </summary>
        /// <param name="groupId">Значение для конвертации</param>
        /// <param name="onlineCodeCheckId">
        /// Идентификатор экземпляра <see cref="OnlineCodeCheckEntity"/> в результат проверки кода
        /// с которой ассоциируется создаваемы экземпляр <see cref="GroupIdEntity"/>
        /// </param>
        public static GroupIdEntity ToEntity(this int groupId, Guid onlineCodeCheckId)
        {
            // Links one group id to a code check row through CodeCheckId. Nothing here checks that
            // the row exists.
            return new GroupIdEntity
            {
                CodeCheckId = onlineCodeCheckId,
                GroupId = groupId,
            };
        }

        public static OgvEntity ToEntity(this Ogv ogv, Guid onlineCodeCheckId)
        {
            // Ogv is stored as its numeric enum value, so renumbering Ogv changes the meaning of
            // saved rows.
            return new OgvEntity
            {
                CodeCheckId = onlineCodeCheckId,
                Ogv = (int)ogv,
            };
        }

        /// <summary>
        /// Преобрадует <see cref="KeyValuePair{String, DateTime}"/> в соответсвующи экземпляр
        /// </summary>
        public static VariableExpirationEntity ToEntity(
            this KeyValuePair<string, DateTime> variableExpiration, Guid onlineCodeCheckId)
        {
            // The key becomes Number and the value ExpirationDate. One entity is built per
            // dictionary entry.
            return new VariableExpirationEntity
            {
                CodeCheckId = onlineCodeCheckId,
                Number = variableExpiration.Key,
                ExpirationDate = variableExpiration.Value
            };
        }

        /// <summary>
        /// Преобрадует экземпляр <see cref="OnlineCodeCheckResultModel"/> в соответсвующи экземпляр <see cref="OnlineCodeCheckEntity"/>
        /// </summary>
        /// <param name="model">Экземпляр<see cref="OnlineCodeCheckResultModel"/> (не может = null)</param>
        /// <param name="onlineCheckId">Идентификатор экземпляра <see cref="OnlineCheckEntity"/> в ассоциации с которым создаётся экземпляр</param>
        public static OnlineCodeCheckEntity ToEntity(this OnlineCodeCheckResultModel model, Guid onlineCheckId)
        {
            // IsSellAllowed is derived: true only when CodeCheckStatus is IsAllowed, false for
            // every other status. The status itself is not stored in this entity.
            return new OnlineCodeCheckEntity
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
                IsSellAllowed = model.CodeCheckStatus == OnlineCodeCheckStatus.IsAllowed,
            };
        }

        /// <summary>
        /// Преобрадует экземпляр <see cref="LocalCodeCheckResultModel"/> в соответсвующи экземпляр <see cref="LocalCodeCheckEntity"/>
        /// </summary>
        /// <param name="model">Экземпляр<see cref="LocalCodeCheckResultModel"/> (не может = null)</param>
        public static LocalCodeCheckEntity ToEntity(this LocalCodeCheckResultModel model)
        {
            // Statuses are stored as their enum numbers. CreateModel for LocalCodeCheckEntity
            // casts them back, so both sides must keep the same numbering.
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
    }
}
