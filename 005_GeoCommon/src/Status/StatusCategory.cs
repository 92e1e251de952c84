namespace Geo.Common
{
    /// <summary>
    /// Where a status value comes from. A parameter keeps one value per category and Sum adds
    /// them all; Volatile holds what one attack or one condition adds for a moment.
    /// </summary>
    public enum StatusCategory
    {
        Base = 0,
        Addition,
        BATTLE_GEAR,
        Volatile,
    }
}
