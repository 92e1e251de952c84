/*
 * Byte-sized kinds of burst trigger; Invalid is zero, so default(BurstType) reads as Invalid.
 */
namespace Geo.Common.Packet
{
    public enum BurstType : byte
    {
        Invalid,
        ChargeEat,
        ComboEat,
        PartyPlayerPass,
        OtherPlayerPass,
        Item,
        LevelUp,
        Script,
        Break
    }
}
