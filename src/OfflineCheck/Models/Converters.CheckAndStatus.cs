/*
 * Converts offline-check HTTP responses into result models, with one variant per response shape.
 * Each converter rejects a null entity, copies the fields specific to its response and passes the
 * model, entity, time and token to FillBaseModelData for the shared part. Per-code entries come
 * from the separate CreateCodeCheckResultModel overloads, while the whole-response converters
 * start Codes as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    internal static partial class Converters
    {
        // Устаревший метод
        public static OfflineCheckResultModel CreateModel(this OfflineCheckObsoleteResponse entity, DateTime dateTime, string gisMtToken)
        {
            // Extension methods can be invoked on a null reference, so this guard turns that case
            // into an explicit ArgumentNullException naming the parameter.
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            
            // Codes begins empty and entity.Codes is not read here; per-code models come from
            // CreateCodeCheckResultModel.
            var model = new OfflineCheckResultModel
            {
                ReqId = entity.ReqId,
                ReqTimestamp = entity.ReqTimestamp,
                Inst = entity.Inst,
                Codes = new List<OfflineCodeCheckResultModel>()
            };

            FillBaseModelData(model, entity, dateTime, gisMtToken);

            return model;
        }
        
        public static OfflineCodeCheckResultModel CreateCodeCheckResultModel(this OfflineCodeCheckObsoleteResponse entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            
            return new OfflineCodeCheckResultModel
            {
                Cis = entity.Cis,
                Gtin = entity.Gtin,
                PrintView = entity.PrintView,
                IsBlocked = entity.IsBlocked,
            };
        }

        //Актуальные методы
        public static OfflineCheckResultModel CreateModel(this OfflineCheckResponse entity, DateTime dateTime, string gisMtToken)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            
            var model = new OfflineCheckResultModel
            {
                Codes = new List<OfflineCodeCheckResultModel>()
            };

            // Only the first result block is used. With two blocks, the second one's ReqId, Inst
            // and Version never reach the model, and a null or empty Results leaves those fields
            // null.
            var result = entity.Results?.FirstOrDefault();
            
            FillBaseModelData(model, entity, dateTime, gisMtToken);
            
            // These assignments run after FillBaseModelData, so for these four properties they
            // override anything it wrote.
            if (result != null)
            {
                model.ReqId = result.ReqId;
                model.ReqTimestamp = result.ReqTimestamp;
                model.Inst = result.Inst;
                model.Version = result.Version;
            }

            return model;
        }
        
        public static OfflineCodeCheckResultModel CreateCodeCheckResultModel(this CodeCheckResult entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            
            // Also copies the two flags the obsolete shape lacks, and nulls pass through
            // unchanged.
            return new OfflineCodeCheckResultModel
            {
                Cis = entity.Cis,
                Gtin = entity.Gtin,
                PrintView = entity.PrintView,
                IsBlocked = entity.IsBlocked,
                Sold = entity.Sold,
                IsGreyGtin = entity.IsGreyGtin
            };
        }

        public static OfflineCheckStatusResultModel CreateModel(this OfflineCheckStatusResponse entity, DateTime dateTime, string gisMtToken)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            
            // ExtraInfo is flattened to its message text. A missing info object gives null instead
            // of throwing, and NewVersion is not carried over.
            var model = new OfflineCheckStatusResultModel
            {
                LastSync = entity.LastSync,
                Version = entity.Version,
                Inst = entity.Inst,
                Name = entity.Name,
                Status = entity.Status,
                OperationMode = entity.OperationMode,
                RequiresDownload = entity.RequiresDownload,
                DbVersion = entity.DbVersion,
                ServiceUrl = entity.ServiceUrl,
                LastUpdate = entity.LastUpdate,
                Inn = entity.Inn,
                ExtraInfo = entity.ExtraInfo?.Message
            };

            FillBaseModelData(model, entity, dateTime, gisMtToken);

            return model;
        }
    }
}
