/*
 * Builds the mark code string with its attributes: the mark code, a data marker, then the FoivId,
 * the foundation document date and number, and an industrial props value made from the request
 * data. Each is appended as a tag and value pair, with a separator between pairs.
 */
using System;
using System.Text;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal sealed partial class FiscalRegisterHelper
    {
        /// <summary>
        /// Placeholders in order: request id, timestamp, inst and version.
        /// </summary>
        private const string IndustrialPropsValueExtFormat = "UUID={0}&Time={1}&Inst={2}&Ver={3}";
        
        public static string GetFormattedCommodityMarkAndAttributes(
            string ffd12MarkCode, 
            string reqId, 
            string reqTimestamp,
            string inst, 
            string version)

        {
            StringBuilder resultDataMatrix = new StringBuilder();
            // A null or empty mark code is skipped, so the result then starts with
            // AttributesDataChar.
            if (!string.IsNullOrEmpty(ffd12MarkCode))
            {
                resultDataMatrix.Append(ffd12MarkCode);   
            }

            resultDataMatrix.Append(AttributesDataChar);
            
            resultDataMatrix.JoinAttributeAndValue(FoivIdTag, FoivId);
            resultDataMatrix.Append(AttributesSeparator);
            
            resultDataMatrix.JoinAttributeAndValue(FoundationDocumentDataTag, FoundationDocumentData.ToString(DataAttributeFormat));
            resultDataMatrix.Append(AttributesSeparator);
            
            resultDataMatrix.JoinAttributeAndValue(FoundationDocumentDocumentNumberTag, FoundationDocumentDocumentNumber);
            resultDataMatrix.Append(AttributesSeparator);
            
            string industrialPropsValue = null;
            // The extended format needs both inst and version; for example, reqId "a",
            // reqTimestamp "b", inst "c" and version "d" give "UUID=a&Time=b&Inst=c&Ver=d". If
            // either is null, IndustrialPropsValueFormat is used with only the id and the
            // timestamp.
            if (inst != null && version != null)
            {
                industrialPropsValue = string.Format(IndustrialPropsValueExtFormat, reqId, reqTimestamp, inst, version);
            }
            else
            {
                industrialPropsValue = string.Format(IndustrialPropsValueFormat, reqId, reqTimestamp);
            }
            // The last attribute gets no trailing separator.
            resultDataMatrix.JoinAttributeAndValue(IndustrialPropsValueTag, industrialPropsValue);
            
            return resultDataMatrix.ToString();
        }
    }
}
