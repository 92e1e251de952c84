/*
 * Converts a player's appearance between typed properties and a byte-keyed dictionary used as
 * packet parameters. The appearance is twelve values, starting with the name. The private
 * ParameterCode enum supplies each key. SetValue, GetPacket and each property's
 * PacketParameterAttribute code all share those keys, so the three views of a field agree. Values
 * come in through the default constructor, a dictionary, or an IPlayerLooks source copied by
 * SetLooksParameters. GetPacket builds a dictionary from the current properties, and SetValue
 * reads one back using the same keys and types.
 */
using System.Collections.Generic;           // Dictionary

using Geo.Common.Player;
using Garnorex.Photon.Packet;
using static Geo.Common.Player.LooksParameters;
// ゲームクライアントで例外的な参照（パケットパラメータは全部この下に定義する）
using Geo.Common.GameParameter;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// Each property below carries IsOptional = false and a Code taken from ParameterCode, matching
    /// the keys that the two hand-written methods use.
    /// </summary>
    [PacketAutoSerialize]
    public class PlayerLooksPacketParameter : PacketContainerBase, Geo.Common.Player.IPlayerLooks, IPlayerLooksPacket
    {
        //*** クラスで使用する定数 *** 
        private enum ParameterCode : int
        {
            /// <summary>
            /// These numbers become the dictionary keys after a cast to byte, so each must be
            /// unique and within 0 to 255. Renumbering one entry changes its key in SetValue,
            /// GetPacket and the attribute together.
            /// </summary>
            PlayerName = 0,			// 名前
            SexType = 1,			// 性別
            Height = 2,				// 頭身
            Body = 3,				// 体形
            SkinColor = 4,			// 肌色
            HairStyle = 5,			// 髪形
            HairColor = 6,			// 髪色
            HairMesh = 7,           // 髪メッシュ
            FaceOutline = 8,		// 目鼻口
            EyeType = 9,			// 目穴
            EyeColor = 10,			// 目色
            VoiceType = 11,			// 声質
        }

        //*** 公開メソッド *** 
        /// <summary>
        /// パケット構造体のパラメータをフィールドにセットする
        /// </summary>
        /// <param name="parameters">パケット構造体のパラメータ</param>
        /// <returns>処理実行成功・失敗</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Every key from 0 to 11 must be present and must hold a value boxed as exactly the
            // target type. A missing key throws KeyNotFoundException, and a Height boxed as int
            // rather than byte throws InvalidCastException. Fields are assigned in order, so a
            // throw at Body leaves Name, SexType and Height already overwritten.
            Name = (string)parameters[ ((byte)ParameterCode.PlayerName) ];
            SexType = (SexTypeCode)parameters[ ((byte)ParameterCode.SexType) ];
            Height = (byte)parameters[ ((byte)ParameterCode.Height) ];
            Body = (byte)parameters[ ((byte)ParameterCode.Body) ];
            SkinColor = (byte)parameters[ ((byte)ParameterCode.SkinColor) ];
            HairStyle = (byte)parameters[ ((byte)ParameterCode.HairStyle) ];
            HairColor = (byte)parameters[ ((byte)ParameterCode.HairColor) ];
            HairMesh = (byte)parameters[ ((byte)ParameterCode.HairMesh) ];
            FaceOutline = (byte)parameters[ ((byte)ParameterCode.FaceOutline) ];
            EyeType = (byte)parameters[ ((byte)ParameterCode.EyeType) ];
            EyeColor = (byte)parameters[ ((byte)ParameterCode.EyeColor) ];
            VoiceType = (PersonalityType)parameters[ ((byte)ParameterCode.VoiceType) ];
            // The result is true whenever the method returns, so a failure shows up only as an
            // exception.
            return true;
        }

        /// <summary>
        /// メンバ変数からパケット用の文字列に変換
        /// </summary>
        /// <returns></returns>
        /// <remarks>　パケット文字列</remarks>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call, so later property changes do not alter a
            // dictionary that was already returned.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[ ((byte)ParameterCode.PlayerName) ] = Name;
            // SexType and VoiceType are stored boxed as their enum types, which is what the enum
            // casts in SetValue unbox. As a result, feeding GetPacket output to SetValue restores
            // the same values.
            parameters[ ((byte)ParameterCode.SexType) ] = SexType;
            parameters[ ((byte)ParameterCode.Height) ] = Height;
            parameters[ ((byte)ParameterCode.Body) ] = Body;
            parameters[ ((byte)ParameterCode.SkinColor) ] = SkinColor;
            parameters[ ((byte)ParameterCode.HairStyle) ] = HairStyle;
            parameters[ ((byte)ParameterCode.HairColor) ] = HairColor;
            parameters[ ((byte)ParameterCode.HairMesh) ] = HairMesh;
            parameters[ ((byte)ParameterCode.FaceOutline) ] = FaceOutline;
            parameters[ ((byte)ParameterCode.EyeType) ] = EyeType;
            parameters[ ((byte)ParameterCode.EyeColor) ] = EyeColor;
            parameters[ ((byte)ParameterCode.VoiceType) ] = VoiceType;
            return parameters;
        }


        #region *** メンバ変数・プロパティ ***
        /// <summary>
        /// プレイヤー名
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public string Name { get; set; }
        /// <summary>
        /// 性別
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.SexType, IsOptional = false)]
        public SexTypeCode SexType { get; set; }
        /// <summary>
        /// 頭身
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.Height, IsOptional = false)]
        public byte Height { get; set; }
        /// <summary>
        /// 体型
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.Body, IsOptional = false)]
        public byte Body { get; set; }
        /// <summary>
        /// 肌色
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.SkinColor, IsOptional = false)]
        public byte SkinColor { get; set; }
        /// <summary>
        /// 髪型
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.HairStyle, IsOptional = false)]
        public byte HairStyle { get; set; }
        /// <summary>
        /// 髪色
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.HairColor, IsOptional = false)]
        public byte HairColor { get; set; }
        /// <summary>
        /// 髪メッシュ
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.HairMesh, IsOptional = false)]
        public byte HairMesh { get; set; }
        /// <summary>
        /// 目鼻口
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.FaceOutline, IsOptional = false)]
        public byte FaceOutline { get; set; }
        /// <summary>
        /// 目穴
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.EyeType, IsOptional = false)]
        public byte EyeType { get; set; }
        /// <summary>
        /// 目色
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.EyeColor, IsOptional = false)]
        public byte EyeColor { get; set; }
        /// <summary>
        /// 声質
        /// </summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.VoiceType, IsOptional = false)]
        public PersonalityType VoiceType { get; set; }
        #endregion // EOF メンバ変数・プロパティ

        #region *** コンストラクタ ***
        /// <summary>
        /// デフォルト値でインスタンスを生成
        /// </summary>
        public PlayerLooksPacketParameter()
        {
            // Name starts as an empty string rather than null, so GetPacket stores null for it
            // only if a caller sets it to null.
            Name = "";
            // SexType defaults to Male and VoiceType to None, and every byte look value defaults
            // to 0.
            SexType = SexTypeCode.Male;
            Height = 0;
            Body = 0;
            SkinColor = 0;
            HairStyle = 0;
            HairColor = 0;
            HairMesh = 0;
            FaceOutline = 0;
            EyeType = 0;
            EyeColor = 0;
            VoiceType = PersonalityType.None;
        }
        /// <summary>
        /// パケット構造体パラメータから生成
        /// </summary>
        /// <param name="_parameters">パケット構造体パラメータ</param>
        public PlayerLooksPacketParameter(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
        /// <summary>
        /// 使用するクラスから生成
        /// </summary>
        /// <param name="_looks">使用するクラス</param>
        public PlayerLooksPacketParameter(IPlayerLooks _looks)
        {
            // Passing null here throws NullReferenceException in SetLooksParameters on its first
            // member read.
            SetLooksParameters(_looks);
        }
        /// <summary>
        /// Copies all twelve values from any IPlayerLooks, which lets an existing instance be
        /// refilled without creating a new object. The copy order does not matter because no value
        /// depends on another.
        /// </summary>
        public void SetLooksParameters(IPlayerLooks _looks)
        {
            // 見た目のパラメータから生成
            Name = _looks.Name;
            SexType = _looks.SexType;
            Height = _looks.Height;
            Body = _looks.Body;
            SkinColor = _looks.SkinColor;
            HairStyle = _looks.HairStyle;
            HairColor = _looks.HairColor;
            HairMesh = _looks.HairMesh;
            FaceOutline = _looks.FaceOutline;
            EyeType = _looks.EyeType;
            EyeColor = _looks.EyeColor;
            VoiceType = _looks.VoiceType;
        }
        #endregion // EOF コンストラクタ

        #region *** プロパティ ***
        public string dbgString
        {
            get
            {
                return "";

            }
        }
        #endregion // EOF プロパティ
    }
}
