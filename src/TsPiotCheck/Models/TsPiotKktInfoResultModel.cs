/*
 * Outcome of an info call: the fields of the v1 and v2 info replies, with the same names and
 * types, on top of the shared base.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    public class TsPiotKktInfoResultModel : TsPiotResultModelBase
    {
        public string TspiotId { get; set; }
        public string KktSerial { get; set; }
        public string FnSerial { get; set; }
        public string KktInn { get; set; }
        public int? CodesCheckTimeout { get; set; }
    }
}
