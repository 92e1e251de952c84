/*
 * Carries a character-creation request: a player name plus eleven appearance values, held as typed
 * properties and converted to and from a dictionary keyed by ParameterCode bytes. GetPacket writes
 * every property under its key, and SetValue reads the same twelve keys back with direct casts, so
 * the two methods must stay in step with the enum. A request can also be built by copying from any
 * IPlayerLooks, and PacketCode tags it as RequestCode.CreatePlayer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using Geo.Common.Player;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Because these properties implement IPlayerLooks, one request can be passed to the copying
    /// constructor below to make another request with the same looks.
    /// </summary>
    [PacketAutoSerialize()]
    public class CreatePlayerReq : RequestPacketBase, IPlayerLooks
    {

        /// <summary>
        /// These are the wire keys shared by SetValue and GetPacket. The enum has the default int
        /// type and each value is cast to byte, so values must stay within 0 to 255, and
        /// renumbering a key breaks exchange with peers that still use the old number.
        /// </summary>
        private enum ParameterCode
        {
            PlayerName = 0,
            SexType = 1,
            Height = 2,
            Body = 3,
            SkinColor = 4,
            HairStyle = 5,
            HairColor = 6,
            HairMesh = 7,
            FaceOutline = 8,
            EyeType = 9,
            EyeColor = 10,
            VoiceType = 11,
        }

        /// <summary>
        /// プレイヤー名
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 性別
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.SexType, IsOptional = false)]
        public LooksParameters.SexTypeCode SexType
        {
            get;
            set;
        }
        /// <summary>
        /// 身長
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Height, IsOptional = false)]
        public byte Height
        {
            get;
            set;
        }
        /// <summary>
        /// 体型
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Body, IsOptional = false)]
        public byte Body
        {
            get;
            set;
        }
        /// <summary>
        /// 肌色
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.SkinColor, IsOptional = false)]
        public byte SkinColor
        {
            get;
            set;
        }
        /// <summary>
        /// 髪型
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.HairStyle, IsOptional = false)]
        public byte HairStyle
        {
            get;
            set;
        }
        /// <summary>
        /// 髪色
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.HairColor, IsOptional = false)]
        public byte HairColor
        {
            get;
            set;
        }
        /// <summary>
        /// メッシュ色
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.HairMesh, IsOptional = false)]
        public byte HairMesh
        {
            get;
            set;
        }
        /// <summary>
        /// 顔の輪郭
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.FaceOutline, IsOptional = false)]
        public byte FaceOutline
        {
            get;
            set;
        }
        /// <summary>
        /// 目の種類
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EyeType, IsOptional = false)]
        public byte EyeType
        {
            get;
            set;
        }
        /// <summary>
        /// 瞳の色
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EyeColor, IsOptional = false)]
        public byte EyeColor
        {
            get;
            set;
        }
        /// <summary>
        /// 性格（声のタイプ）
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.VoiceType, IsOptional = false)]
        public PersonalityType VoiceType
        {
            get;
            set;
        }

        /// <summary>
        /// Reads all twelve keys without checking that they exist. A missing key makes the indexer
        /// throw KeyNotFoundException, and a value boxed as another type, such as an int where a
        /// byte is expected, makes the unboxing cast throw InvalidCastException. The method
        /// therefore either returns true or throws, and it never returns false.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The String cast accepts null, so a null name passes through unchanged.
            this.Name = (String)parameters[(byte)ParameterCode.PlayerName];
            this.SexType = (LooksParameters.SexTypeCode)parameters[(byte)ParameterCode.SexType];
            this.Height = (byte)parameters[(byte)ParameterCode.Height];
            this.Body = (byte)parameters[(byte)ParameterCode.Body];
            this.SkinColor = (byte)parameters[(byte)ParameterCode.SkinColor];
            this.HairStyle = (byte)parameters[(byte)ParameterCode.HairStyle];
            this.HairColor = (byte)parameters[(byte)ParameterCode.HairColor];
            this.HairMesh = (byte)parameters[(byte)ParameterCode.HairMesh];
            this.FaceOutline = (byte)parameters[(byte)ParameterCode.FaceOutline];
            this.EyeType = (byte)parameters[(byte)ParameterCode.EyeType];
            this.EyeColor = (byte)parameters[(byte)ParameterCode.EyeColor];
            this.VoiceType = (PersonalityType)parameters[(byte)ParameterCode.VoiceType];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call, so later changes to it do not reach this
            // object or earlier results.
            Dictionary<byte, object> packet = new Dictionary<byte, object>();
            // Name is stored even when it is null, so all twelve keys are always written.
            packet[(byte)ParameterCode.PlayerName] = Name;
            // Enum properties are stored as boxed enum values rather than as numbers, which is the
            // form the matching casts in SetValue unbox.
            packet[(byte)ParameterCode.SexType] = SexType;
            packet[(byte)ParameterCode.Height] = Height;
            packet[(byte)ParameterCode.Body] = Body;
            packet[(byte)ParameterCode.SkinColor] = SkinColor;
            packet[(byte)ParameterCode.HairStyle] = HairStyle;
            packet[(byte)ParameterCode.HairColor] = HairColor;
            packet[(byte)ParameterCode.HairMesh] = HairMesh;
            packet[(byte)ParameterCode.FaceOutline] = FaceOutline;
            packet[(byte)ParameterCode.EyeType] = EyeType;
            packet[(byte)ParameterCode.EyeColor] = EyeColor;
            packet[(byte)ParameterCode.VoiceType] = VoiceType;
            return packet;
        }

        /// <summary>
        /// These attributes hide the parameterless constructor from designers and code completion.
        /// An instance made with it has a null Name and default values until SetValue or the
        /// setters fill it in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public CreatePlayerReq()
            : base()
        {
        }

        public CreatePlayerReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Copies all twelve looks values from the source and implicitly runs the base
        /// parameterless constructor. A null source throws NullReferenceException on the first
        /// read.
        /// </summary>
        public CreatePlayerReq(IPlayerLooks _looks)
        {
            this.Name = _looks.Name;
            this.SexType = _looks.SexType;
            this.Height = _looks.Height;
            this.Body = _looks.Body;
            this.SkinColor = _looks.SkinColor;
            this.HairStyle = _looks.HairStyle;
            this.HairColor = _looks.HairColor;
            this.HairMesh = _looks.HairMesh;
            this.FaceOutline = _looks.FaceOutline;
            this.EyeType = _looks.EyeType;
            this.EyeColor = _looks.EyeColor;
            this.VoiceType = _looks.VoiceType;
        }

        /// <summary>
        /// Identifies the packet as the create-player request, the counterpart of
        /// ResponseCode.CreatePlayer returned by CreatePlayerRes.
        /// </summary>
        public override RequestCode PacketCode
        {
            get { return RequestCode.CreatePlayer; }
        }
    }
}
