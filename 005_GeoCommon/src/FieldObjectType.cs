namespace Geo.Common
{
    /// <summary>
    /// Kind of a field object. FieldObjectId keeps it in its top byte, so every value stays below
    /// 64. An id made from a player id reads as Player, which is also what the client calls the
    /// other players (OTHER_PLAYER, OtherPlayer): the server tells a client about the others.
    /// </summary>
    public enum FieldObjectType : byte
    {
        Player = 0,
        Enemy = 1,
        Trap = 2,
        Apc = 3,
        OWN_PLAYER = 4,
        OwnCharacter = 5,
        ControlPlayer = 6,
        OtherControlPlayer = 7,
        SEARCH = 8,
        BASE = 9,
        PLAYER = Player,
        OTHER_PLAYER = Player,
        OtherPlayer = Player,
        ENEMY = Enemy,
    }
}
