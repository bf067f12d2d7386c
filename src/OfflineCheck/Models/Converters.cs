/*
 * Builds offline-check result models from HTTP response entities. Each CreateModel overload
 * rejects a null entity, creates the matching empty model and hands it to FillBaseModelData, which
 * copies the HTTP code, body code and description and stamps the check time and token passed in by
 * the caller. CreateCodeCheckResultModel copies the four fields of a single code entry into its
 * model.
 */
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    internal static partial class Converters
    {
        /// <summary>
        /// Shared by each CreateModel here; OfflineCheckStatus is not set, so the returned model
        /// keeps its default value until the caller assigns it.
        /// </summary>
        private static void FillBaseModelData(OfflineCheckResultBaseModel model, OfflineCheckBaseResponse entity, DateTime dateTime, string gisMtToken)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            model.HttpCode = entity.HttpCode;
            // BodyCode on the response is not nullable, so the model's nullable BodyCode always
            // gets a value here, never null.
            model.BodyCode = entity.BodyCode;
            model.Description = entity.Description;
            model.CheckDateTime = dateTime;
            model.GisMtRequestToken = gisMtToken;
        }

        /// <summary>
        /// Only the four response fields are copied; CodeCheckStatus is left at its default.
        /// </summary>
        public static OfflineCodeCheckResultModel CreateCodeCheckResultModel(this OfflineCodeCheckResponse entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            return new OfflineCodeCheckResultModel
            {
                Cis = entity.Cis,
                Gtin = entity.Gtin,
                PrintView = entity.PrintView,
                IsBlocked = entity.IsBlocked,
            };
        }

        /// <summary>
        /// The init, sell, return and change-password conversions share one shape; only the model
        /// type differs.
        /// </summary>
        public static OfflineCheckInitResultModel CreateModel(this OfflineCheckInitResponse entity, DateTime dateTime, string gisMtToken)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var model = new OfflineCheckInitResultModel();

            // The check time and token come from the caller's arguments, not from the response
            // body.
            FillBaseModelData(model, entity, dateTime, gisMtToken);
            return model;
        }

        public static OfflineCheckSellResultModel CreateModel(this OfflineCheckSellResponse entity, DateTime dateTime, string gisMtToken)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var model = new OfflineCheckSellResultModel();

            FillBaseModelData(model, entity, dateTime, gisMtToken);
            return model;
        }

        public static OfflineCheckReturnResultModel CreateModel(this OfflineCheckReturnResponse entity,
            DateTime dateTime, string gisMtToken)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var model = new OfflineCheckReturnResultModel();

            FillBaseModelData(model, entity, dateTime, gisMtToken);
            return model;
        }

        public static OfflineCheckChangePasswordResultModel CreateModel(this OfflineCheckChangePasswordResponse entity,
            DateTime dateTime, string gisMtToken)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var model = new OfflineCheckChangePasswordResultModel();

            FillBaseModelData(model, entity, dateTime, gisMtToken);
            return model;
        }
    }
}
