/*
 * Turns HTTP response entities from the TsPiot service into flat result models for display and
 * status checks. Every overload first copies the transport outcome (HTTP code and captured
 * exception) through FillBaseInfo, then copies payload fields. For code checks only the first
 * response and, inside it, the first code are read. Whenever a level is missing the method returns
 * early, so the model keeps only what was filled so far. The KKT info overloads for the V1 and V2
 * entities map the same five fields.
 */
using System;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models {
    /// <summary>
    /// Extensions to create result models from
    /// http request results.
    /// </summary>
    static internal class Converters {
        /// <summary>
        /// Copies the HTTP status and any captured exception. Each CreateModel overload does this
        /// first, so a response with no payload still carries enough for TsPiotService to classify
        /// the outcome.
        /// </summary>
        private static void FillBaseInfo(BaseResponse response, TsPiotResultModelBase model) {
            model.HttpCode = response.HttpCode;
            model.Exception = response.Exception;
        }

        /// <summary>
        /// Create model for display.
        /// </summary>
        /// <param name="checkArrayResponse">Http response to convert.</param>
        /// <param name="dateTime">Date and time of the check.</param>
        /// <returns>Completed model.</returns>
        public static TsPiotCheckResultModel CreateModel(
            this TsPiotCheckArrayResponse checkArrayResponse, DateTime dateTime) {
            var model = new TsPiotCheckResultModel();
            FillBaseInfo(checkArrayResponse, model);

            // Only the first element of CodesResponse is used and any later responses are ignored;
            // a null list and an empty list both give null here.
            var firstResponse = checkArrayResponse.CodesResponse?.FirstOrDefault();
            // Returning here leaves CheckDateTime and every code field at its default, so the
            // caller sees only HttpCode and Exception.
            if (firstResponse == null) {
                return model;
            }

            // The check time is recorded only once a response body exists.
            model.CheckDateTime = dateTime;
            model.Description = firstResponse.Description;
            model.ReqId = firstResponse.ReqId;
            model.ReqTimestamp = firstResponse.ReqTimestamp;
            model.Inst = firstResponse.Inst;
            model.Version = firstResponse.Version;

            model.IsCheckedOffline = firstResponse.IsCheckedOffline;
            // BodyCode is copied before the Codes test below, so it survives an empty Codes list;
            // TsPiotService reads it together with HttpCode when deciding the result status.
            model.BodyCode = firstResponse.BodyCode;

            // Again only the first code is taken, so a reply carrying several codes reports just
            // one of them.
            var firstCode = firstResponse.Codes?.FirstOrDefault();
            // With no code, Cis stays null, and TsPiotService.CodeCheckAsync turns that into
            // InternalError even when the base status is a success.
            if (firstCode == null) {
                return model;
            }

            // A field added to the code entity has to be added both here and in the wrapper
            // overload, since each overload keeps its own copy of this mapping.
            model.Cis = firstCode.Cis;
            model.Found = firstCode.Found;
            model.Valid = firstCode.Valid;
            model.PrintView = firstCode.PrintView;
            model.Gtin = firstCode.Gtin;
            model.GroupIds = firstCode.GroupIds;
            model.Verified = firstCode.Verified;
            model.Realizable = firstCode.Realizable;
            model.Utilised = firstCode.Utilised;
            model.ExpireDate = firstCode.ExpireDate;
            model.VariableExpirations = firstCode.VariableExpirations;
            model.ProductionDate = firstCode.ProductionDate;
            model.ProductWeight = firstCode.ProductWeight;
            model.PrVetDocument = firstCode.PrVetDocument;
            model.IsOwner = firstCode.IsOwner;
            model.IsBlocked = firstCode.IsBlocked;
            model.Ogvs = firstCode.Ogvs;
            model.Message = firstCode.Message;
            model.ErrorCode = firstCode.ErrorCode;
            model.IsTracking = firstCode.IsTracking;
            model.Sold = firstCode.Sold;
            model.EliminationState = firstCode.EliminationState;
            model.Mrp = firstCode.Mrp;
            model.Smp = firstCode.Smp;
            model.GrayZone = firstCode.GrayZone;
            model.InnerUnitCount = firstCode.InnerUnitCount;
            model.SoldUnitCount = firstCode.SoldUnitCount;
            model.PackageType = firstCode.PackageType;
            model.Parent = firstCode.Parent;
            model.ProducerInn = firstCode.ProducerInn;
            model.ProductionSerialNumber = firstCode.ProductionSerialNumber;
            model.ProductionBatchNumber = firstCode.ProductionBatchNumber;
            model.FactorySerialNumber = firstCode.FactorySerialNumber;
            model.PackageQuantity = firstCode.PackageQuantity;

            return model;
        }
         /// <summary>
         /// Create model for display.
         /// </summary>
         /// <param name="checkWrapperResponse">Http response to convert.</param>
         /// <param name="dateTime">Date and time of the check.</param>
         /// <returns>Completed model.</returns>
        public static TsPiotCheckResultModel CreateModel(
            this TsPiotCheckWrapperResponse checkWrapperResponse, DateTime dateTime) {
            // A null wrapper is rejected with ArgumentNullException instead of producing an empty
            // model.
            if (checkWrapperResponse == null) {
                throw new ArgumentNullException(nameof(checkWrapperResponse));
            }

            var model = new TsPiotCheckResultModel();
            FillBaseInfo(checkWrapperResponse, model);

            // The wrapper adds one nesting level: its CodesResponse holds an object whose own
            // CodesResponse is the list. Both levels are null-checked, and each early return
            // yields a model with only the base info.
            var codesResponse = checkWrapperResponse.CodesResponse;
            if (codesResponse == null) {
                return model;
            }

            var firstResponse = codesResponse.CodesResponse?.FirstOrDefault();
            if (firstResponse == null) {
                return model;
            }
            
            // From here the mapping matches the array overload step for step, including the
            // first-response and first-code rule.
            model.CheckDateTime = dateTime;
            model.Description = firstResponse.Description;
            model.ReqId = firstResponse.ReqId;
            model.ReqTimestamp = firstResponse.ReqTimestamp;
            model.Inst = firstResponse.Inst;
            model.Version = firstResponse.Version;

            model.IsCheckedOffline = firstResponse.IsCheckedOffline;
            model.BodyCode = firstResponse.BodyCode;

            var firstCode = firstResponse.Codes?.FirstOrDefault();
            if (firstCode == null) {
                return model;
            }

            model.Cis = firstCode.Cis;
            model.Found = firstCode.Found;
            model.Valid = firstCode.Valid;
            model.PrintView = firstCode.PrintView;
            model.Gtin = firstCode.Gtin;
            model.GroupIds = firstCode.GroupIds;
            model.Verified = firstCode.Verified;
            model.Realizable = firstCode.Realizable;
            model.Utilised = firstCode.Utilised;
            model.ExpireDate = firstCode.ExpireDate;
            model.VariableExpirations = firstCode.VariableExpirations;
            model.ProductionDate = firstCode.ProductionDate;
            model.ProductWeight = firstCode.ProductWeight;
            model.PrVetDocument = firstCode.PrVetDocument;
            model.IsOwner = firstCode.IsOwner;
            model.IsBlocked = firstCode.IsBlocked;
            model.Ogvs = firstCode.Ogvs;
            model.Message = firstCode.Message;
            model.ErrorCode = firstCode.ErrorCode;
            model.IsTracking = firstCode.IsTracking;
            model.Sold = firstCode.Sold;
            model.EliminationState = firstCode.EliminationState;
            model.Mrp = firstCode.Mrp;
            model.Smp = firstCode.Smp;
            model.GrayZone = firstCode.GrayZone;
            model.InnerUnitCount = firstCode.InnerUnitCount;
            model.SoldUnitCount = firstCode.SoldUnitCount;
            model.PackageType = firstCode.PackageType;
            model.Parent = firstCode.Parent;
            model.ProducerInn = firstCode.ProducerInn;
            model.ProductionSerialNumber = firstCode.ProductionSerialNumber;
            model.ProductionBatchNumber = firstCode.ProductionBatchNumber;
            model.FactorySerialNumber = firstCode.FactorySerialNumber;
            model.PackageQuantity = firstCode.PackageQuantity;

            return model;
        }

        /// <summary>
        /// Create model for display.
        /// </summary>
        /// <param name="kktInfoResponse">Http response to convert.</param>
        /// <returns>Completed model.</returns>
        public static TsPiotKktInfoResultModel CreateModel(
            this TsPiotKktInfoResponseV1 kktInfoResponse) {
            // A null response is rejected rather than mapped.
            if (kktInfoResponse == null) {
                throw new ArgumentNullException(nameof(kktInfoResponse));
            }

            var model = new TsPiotKktInfoResultModel();
            FillBaseInfo(kktInfoResponse, model);
            
            // The V1 and V2 overloads copy the same five fields; they are separate only because
            // the entity types differ, so a change to the mapping must be made in both.
            model.TspiotId = kktInfoResponse.TspiotId;
            model.KktSerial = kktInfoResponse.KktSerial;
            model.FnSerial = kktInfoResponse.FnSerial;
            model.KktInn = kktInfoResponse.KktInn;
            // The timeout is copied as received, with no unit conversion or range check here.
            model.CodesCheckTimeout = kktInfoResponse.CodesCheckTimeout;

            return model;
        }

        /// <summary>
        /// Create model for display.
        /// </summary>
        /// <param name="kktInfoResponse">Http response to convert.</param>
        /// <returns>Completed model.</returns>
        public static TsPiotKktInfoResultModel CreateModel(
            this TsPiotKktInfoResponseV2 kktInfoResponse) {
            if (kktInfoResponse == null) {
                throw new ArgumentNullException(nameof(kktInfoResponse));
            }

            var model = new TsPiotKktInfoResultModel();
            // Same mapping as the V1 overload.
            FillBaseInfo(kktInfoResponse, model);

            model.TspiotId = kktInfoResponse.TspiotId;
            model.KktSerial = kktInfoResponse.KktSerial;
            model.FnSerial = kktInfoResponse.FnSerial;
            model.KktInn = kktInfoResponse.KktInn;
            model.CodesCheckTimeout = kktInfoResponse.CodesCheckTimeout;

            return model;
        }
    }
}
