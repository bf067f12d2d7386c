/*
 * Fixing each member's number keeps serialized integer values stable even if members are
 * reordered.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// Enum доступных ОГВ
    /// </summary>
    public enum Ogv
    {
        RAR = 0,
        FTS = 1,
        FNS = 2,
        RSHN = 3,
        RPN = 4,
        MVD = 5,
        RZN = 6,
    }
}
