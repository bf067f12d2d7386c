/*
 * Seven codes numbered 0 to 6 in declaration order, so RAR is the type's default value.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    public enum Ogv
    {
        RAR = 0,
        FTS = 1,
        FNS = 2,
        RSHN = 3,
        RPN = 4,
        MVD = 5,
        RZN = 6
    }
}
