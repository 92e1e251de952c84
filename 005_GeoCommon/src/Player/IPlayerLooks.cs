using Geo.Common.GameParameter;
using static Geo.Common.Player.LooksParameters;

namespace Geo.Common.Player
{
    /// <summary>
    /// Read-only look data of a player.
    /// </summary>
    public interface IPlayerLooks
    {
        /// <summary>
        /// Name is part of the look so one object describes how a player shows to others.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// 性別
        /// </summary>
        SexTypeCode SexType { get; }
        /// <summary>
        /// 身長
        /// </summary>
        byte Height { get; }
        /// <summary>
        /// 体型
        /// </summary>
        byte Body { get; }
        /// <summary>
        /// 肌の色
        /// </summary>
        byte SkinColor { get; }
        /// <summary>
        /// 髪型
        /// </summary>
        byte HairStyle { get; }
        /// <summary>
        /// 髪の色
        /// </summary>
        byte HairColor { get; }
        /// <summary>
        /// 髪の量
        /// </summary>
        byte HairMesh { get; }
        /// <summary>
        /// 輪郭
        /// </summary>
        byte FaceOutline { get; }
        /// <summary>
        /// 目の形
        /// </summary>
        byte EyeType { get; }
        /// <summary>
        /// 目の色
        /// </summary>
        byte EyeColor { get; }
        /// <summary>
        /// 声種別
        /// </summary>
        PersonalityType VoiceType { get; }


    }

}
