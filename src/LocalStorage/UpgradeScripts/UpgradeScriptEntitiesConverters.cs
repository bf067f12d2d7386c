/*
 * Turns an upgrade script into the row recorded after it is applied, copying its name and number
 * and stamping the given execution time.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    using System;

    internal static class UpgradeScriptEntitiesConverters
    {
        public static UpgradeScriptEntity ToEntity(this IUpgradeScript model, DateTime executionDate)
        {
            // A null script gives a null entity rather than an exception.
            if (model == null)
            {
                return null;
            }

            return new UpgradeScriptEntity
                   {
                       ScriptName = model.ScriptName,
                       Number = model.Number,
                       ExecutionDate = executionDate
                   };
        }
    }
}
