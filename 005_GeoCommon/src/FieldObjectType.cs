namespace Geo.Common
{
    /// <summary>
    /// Kind of a field object. FieldObjectId keeps it in its top byte, so every value stays below
    /// 64. An id made from a player id reads as Player, the own player's as well as the others', so
    /// every name the client gives a player (OWN_PLAYER, OTHER_PLAYER, ControlPlayer, ...) is Player.
    /// </summary>
    public enum FieldObjectType : byte
    {
        Player = 0,
        Enemy = 1,
        Trap = 2,
        Apc = 3,
        // No type above means these, so they are the client's own: a search target that shares
        // the player lock-on, and the type LockonCamera answers when nothing is locked.
        SEARCH = 4,
        BASE = 5,
        PLAYER = Player,
        OTHER_PLAYER = Player,
        OtherPlayer = Player,
        OWN_PLAYER = Player,
        OwnCharacter = Player,
        ControlPlayer = Player,
        OtherControlPlayer = Player,
        ENEMY = Enemy,
    }
}
