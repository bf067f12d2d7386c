/*
 * Input for one code check: the marking code string to send.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    public class TsPiotCheckInputModel
    {
        public string CommodityMark { get; set; }
    }
}
