/*
 * Abbreviation codes numbered 0 to 8 in declared order, with RAR as the zero value.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public enum Ogv
    {
        RAR = 0,
        FTS = 1,
        FNS = 2,
        RSHN = 3,
        RPN = 4,
        MVD = 5,
        RZN = 6,
        VETRF = 7,
        RD = 8
    }
}
