namespace Geo.Common
{
    /// <summary>
    /// Kind of a field object. FieldObjectId keeps it in its top byte, so every value stays below
    /// 64.
    /// </summary>
    public enum FieldObjectType : byte
    {
        Player = 0,
        Enemy = 1,
        Trap = 2,
        Apc = 3,
        OWN_PLAYER = 4,
        OTHER_PLAYER = 5,
        OwnCharacter = 6,
        ControlPlayer = 7,
        OtherPlayer = 8,
        OtherControlPlayer = 9,
        SEARCH = 10,
        BASE = 11,
        PLAYER = Player,
        ENEMY = Enemy,
    }
}
