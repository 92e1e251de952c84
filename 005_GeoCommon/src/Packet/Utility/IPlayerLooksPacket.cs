using Geo.Common.GameParameter;
using static Geo.Common.Player.LooksParameters;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// Writable look data for character creation and transfer; it mirrors IPlayerLooks with
    /// setters.
    /// </summary>
    public interface IPlayerLooksPacket
    {
        /// <summary>
        /// Name travels with the look data so a created character arrives in one packet.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 性別
        /// </summary>
        SexTypeCode SexType { get; set; }
        /// <summary>
        /// 身長
        /// </summary>
        byte Height { get; set; }
        /// <summary>
        /// 体型
        /// </summary>
        byte Body { get; set; }
        /// <summary>
        /// 肌の色
        /// </summary>
        byte SkinColor { get; set; }
        /// <summary>
        /// 髪型
        /// </summary>
        byte HairStyle { get; set; }
        /// <summary>
        /// 髪の色
        /// </summary>
        byte HairColor { get; set; }
        /// <summary>
        /// 髪の量
        /// </summary>
        byte HairMesh { get; set; }
        /// <summary>
        /// 輪郭
        /// </summary>
        byte FaceOutline { get; set; }
        /// <summary>
        /// 目の形
        /// </summary>
        byte EyeType { get; set; }
        /// <summary>
        /// 目の色
        /// </summary>
        byte EyeColor { get; set; }
        /// <summary>
        /// 声種別
        /// </summary>
        PersonalityType VoiceType { get; set; }


    }

    /// <summary>
    /// Callback for one equipped slot, given its parts type and equip packet.
    /// </summary>
    public delegate void PlayerEquipPacketDelegate(EquipPartsType _parts_type, EquipPacket _equip_packet);

}
