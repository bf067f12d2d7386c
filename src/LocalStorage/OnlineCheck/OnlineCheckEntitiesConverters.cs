/*
 * Converts stored online- and local-check entities to their result models and back, as extension
 * methods. Reading builds an OnlineCheckResultModel from an OnlineCheckEntity either without codes
 * or with each code entity mapped through the per-code converter. Writing flattens models into
 * entities, storing enums as ints that the read side casts back. Child entities (groups, OGV
 * values, variable expirations, code checks) take a parent id from the caller, so that id must
 * exist before children are built. The directions are not symmetric: some fields are written but
 * never read back, and the reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
	internal static class OnlineCheckEntitiesConverters
	{
		/// <summary>
		/// Codes is set to null, not an empty list, so callers of this overload must handle a null
		/// collection.
		/// </summary>
		public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity)
		{
			return new OnlineCheckResultModel
			{
				CheckDateTime = entity.CheckDateTime,
				ReqId = entity.ReqId,
				ReqTimestamp = entity.ReqTimestamp,
				GisMtRequestToken = entity.GisMtRequestToken,
				Codes = null
			};
		}

		public static OnlineCheckResultModel CreateModel(this OnlineCheckEntity entity, IEnumerable<OnlineCodeCheckEntity> codes)
		{
			// A null sequence leaves Codes null, while an empty one yields an empty list; ToList
			// enumerates the source once so the model holds a fixed snapshot.
			var codesModels = codes?.Select(c => c.CreateModel()).ToList();
			return new OnlineCheckResultModel
			{
				CheckDateTime = entity.CheckDateTime,
				ReqId = entity.ReqId,
				ReqTimestamp = entity.ReqTimestamp,
				GisMtRequestToken = entity.GisMtRequestToken,
				Codes = codesModels
			};
		}

		/// <summary>
		/// ErrorCode and EliminationState are cast from nullable ints with no range check, so an
		/// unnamed stored value becomes an unnamed enum value instead of failing. IsSoldLocalInfo
		/// is read here, but the matching ToEntity does not write it.
		/// </summary>
		public static OnlineCodeCheckResultModel CreateModel(this OnlineCodeCheckEntity entity)
		{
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
				ErrorCode = (CodesCheckErrorCode?)entity.ErrorCode,
				IsTracking = entity.IsTracking,
				Sold = entity.Sold,
				ExpireDate = entity.ExpireDate,
				ProductionDate = entity.ProductionDate,
				ProductWeight = entity.ProductWeight,
				PrVetDocument = entity.PrVetDocument,
				IsOwner = entity.IsOwner,
				IsBlocked = entity.IsBlocked,
				Message = entity.Message,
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
		/// Status ints are cast straight to their enums, mirroring the int casts in the ToEntity
		/// overload for local checks.
		/// </summary>
		public static LocalCodeCheckResultModel CreateModel(this LocalCodeCheckEntity entity)
		{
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
		/// This is the only converter that accepts null: a null model yields a null entity.
		/// HttpCode, Description and BodyCode are stored here but are not copied back by either
		/// CreateModel overload.
		/// </summary>
		public static OnlineCheckEntity ToEntity(this OnlineCheckResultModel model)
		{
			if (model == null)
			{
				return null;
			}
			return new OnlineCheckEntity
			{
				HttpCode = (int)model.HttpCode,
				Description = model.Description,
				BodyCode = (int?)model.BodyCode,
				CheckDateTime = model.CheckDateTime,
				ReqId = model.ReqId,
				ReqTimestamp = model.ReqTimestamp,
				GisMtRequestToken = model.GisMtRequestToken
			};
		}

		/// <summary>
		/// Extends int, so any group number pairs with the code check id; one entity per group.
		/// </summary>
		public static GroupIdEntity ToEntity(this int groupId, Guid onlineCodeCheckId)
		{
			return new GroupIdEntity
			{
				CodeCheckId = onlineCodeCheckId,
				GroupId = groupId
			};
		}

		public static OgvEntity ToEntity(this Ogv ogv, Guid onlineCodeCheckId)
		{
			return new OgvEntity
			{
				CodeCheckId = onlineCodeCheckId,
				Ogv = (int)ogv
			};
		}

		/// <summary>
		/// Each dictionary pair becomes one row: the key goes to Number and the date to
		/// ExpirationDate.
		/// </summary>
		public static VariableExpirationEntity ToEntity(this KeyValuePair<string, DateTime> variableExpiration, Guid onlineCodeCheckId)
		{
			return new VariableExpirationEntity
			{
				CodeCheckId = onlineCodeCheckId,
				Number = variableExpiration.Key,
				ExpirationDate = variableExpiration.Value
			};
		}

		/// <summary>
		/// IsSellAllowed is true only when CodeCheckStatus equals IsAllowed; every other status,
		/// for example a blocked one, stores false, and the status itself is not kept.
		/// </summary>
		public static OnlineCodeCheckEntity ToEntity(this OnlineCodeCheckResultModel model, Guid onlineCheckId)
		{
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
				ErrorCode = (int?)model.ErrorCode,
				IsTracking = model.IsTracking,
				Sold = model.Sold,
				ExpireDate = model.ExpireDate,
				ProductionDate = model.ProductionDate,
				ProductWeight = model.ProductWeight,
				PrVetDocument = model.PrVetDocument,
				IsOwner = model.IsOwner,
				IsBlocked = model.IsBlocked,
				Message = model.Message,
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
		/// Enum statuses are stored as their underlying int values, which the CreateModel overload
		/// for LocalCodeCheckEntity casts back.
		/// </summary>
		public static LocalCodeCheckEntity ToEntity(this LocalCodeCheckResultModel model)
		{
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
