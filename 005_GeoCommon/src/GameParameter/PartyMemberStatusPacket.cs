/*
 * Describes one party member's status as a dictionary that maps byte codes to boxed values, either
 * copied from an IPartyMember or rebuilt from received parameters. GetPacket writes all eleven
 * codes. SetValue requires the identity, login, server, mission and order codes and reads the
 * legacy field-set, current-field, relation and online codes only when present. The field location
 * travels as a plain int under CurrentFieldId and is wrapped into a FieldId on read, while the
 * obsolete FieldSetId keeps the older FieldId code.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;
using Garnorex;
using Geo.Common;

namespace Geo.Common.GameParameter 
{
    /// <summary>
    /// パーティメンバーのステータス取得時に使用するパケットです。
    /// </summary>
    [PacketAutoSerialize]
    public class PartyMemberStatusPacket : Geo.Common.Packet.PacketContainerBase ,IPartyMember
    {
        /// <summary>
        /// パラメータに使うコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// Codes are implicit ordinals from PlayerId 0 to Online 10; FieldId (5) is the legacy
            /// code mapped to FieldSetId, and the FieldId property uses CurrentFieldId (9), so
            /// reordering members changes the wire codes.
            /// </summary>
            PlayerId
            , PlayerName
            , Server
            , LastLoginTime
            ,Status
            ,FieldId
            ,MissionId
            ,OrderId
            , Relation
            , CurrentFieldId
            , Online
        }

        /// <summary>
        /// プレイヤーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId)]
        public int PlayerId { get; set; }

        /// <summary>
        /// プレイヤー名
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerName)]
        public string PlayerName { get; set; }

        /// <summary>
        /// サーバー
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Server)]
        public int Server { get; set; }

        /// <summary>
        /// 最終ログイン時刻
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.LastLoginTime)]
        public long LastLoginTime { get; set; }

        /// <summary>
        /// ステータス
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Status)]
        public LoginCondition LoginCondition { get; set; }

        /// <summary>
        /// フィールドセットID
        /// </summary>
        [Obsolete]
        [PacketParameter(Code = (byte)ParameterCode.FieldId, IsOptional = true)]
        public Int32 FieldSetId { get; set; }

        /// <summary>
        /// フィールドID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.CurrentFieldId, IsOptional = true)]
        public FieldId FieldId { get; set; }

        /// <summary>
        /// ミッションID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.MissionId)]
        public int MissionId { get; set; }

        /// <summary>
        /// オーダーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.OrderId)]
        public int OrderId { get; set; }

        /// <summary>
        /// 距離感
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Relation, IsOptional = true)]
        public MemberRelation Relation { get; set; }

        /// <summary>
        /// オンラインかオフラインか
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Online, IsOptional = true)]
        public bool Online { get; set; }

        /// <summary>
        /// オートシリアライズのためのデフォルトコンストラクタ
        /// </summary>
        public PartyMemberStatusPacket()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_Party">パラメータに反映したいパーティメンバー</param>
        public PartyMemberStatusPacket(IPartyMember _Party)
        {
            // Copies each value the interface exposes; FieldSetId is not set by this constructor.
            this.PlayerId = _Party.PlayerId;
            this.PlayerName = _Party.PlayerName;
            this.Server = _Party.Server;
            this.LastLoginTime = _Party.LastLoginTime;
            this.LoginCondition = _Party.LoginCondition;
            this.FieldId = _Party.FieldId;
            this.MissionId = _Party.MissionId;
            this.OrderId = _Party.OrderId;
            this.Relation = _Party.Relation;
            this.Online = _Party.Online;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">パケットのパラメータ</param>
        public PartyMemberStatusPacket(Dictionary<byte, object> _parameters)
            : base(_parameters) { }

        /// <summary>
        /// パラメーターからパケットの値へ変換
        /// </summary>
        /// <param name="parameters">パケット・パラメーター</param>
        /// <returns>変換が成功したかどうか</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // These are required codes: a missing key throws KeyNotFoundException, and each value
            // is unboxed directly, so its boxed type must match the cast.
            this.PlayerId = (Int32)parameters[(byte)ParameterCode.PlayerId];
            this.PlayerName = (String)parameters[(byte)ParameterCode.PlayerName];
            this.Server = (Int32)parameters[(byte)ParameterCode.Server];
            this.LastLoginTime = (Int64)parameters[(byte)ParameterCode.LastLoginTime];
            // The login condition travels under the Status code, whose name differs from the
            // property name.
            this.LoginCondition = (LoginCondition)parameters[(byte)ParameterCode.Status];
            if (parameters.ContainsKey((byte)ParameterCode.FieldId))
            {
                // The legacy field-set code 5 is read only when it was sent.
                this.FieldSetId = (Int32)parameters[(byte)ParameterCode.FieldId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.CurrentFieldId))
            {
                // The raw int is wrapped in a FieldId; GetPacket writes FieldId.Value back, so the
                // wire form is an int in both directions.
                this.FieldId =new FieldId((Int32)parameters[(byte)ParameterCode.CurrentFieldId]);
            }
            this.MissionId = (Int32)parameters[(byte)ParameterCode.MissionId];
            this.OrderId = (Int32)parameters[(byte)ParameterCode.OrderId];
            // Relation and Online are optional; when absent, these properties keep whatever value
            // they already had.
            if (parameters.ContainsKey((byte)ParameterCode.Relation))
            {
                this.Relation = (MemberRelation)(parameters[(byte)ParameterCode.Relation]);
            }
            if (parameters.ContainsKey((byte)ParameterCode.Online))
            {
                this.Online = (bool)(parameters[(byte)ParameterCode.Online]);
            }

            // Always returns true; failures appear only as exceptions from the lookups or casts.
            return true;
        }

        /// <summary>
        /// パケットの値をバイト配列に変換
        /// </summary>
        /// <returns>変換されたパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call, and all eleven codes are written, optional
            // ones included.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.PlayerId] = this.PlayerId;
            parameters[(byte)ParameterCode.PlayerName] = this.PlayerName;
            parameters[(byte)ParameterCode.Server] = this.Server;
            parameters[(byte)ParameterCode.LastLoginTime] = this.LastLoginTime;
            // Enum values such as LoginCondition here and Relation below are stored boxed as their
            // enum types, which SetValue unboxes back to the same enums.
            parameters[(byte)ParameterCode.Status] = this.LoginCondition;
            // The obsolete FieldSetId still goes out under code 5, alongside the current field at
            // code 9.
            parameters[(byte)ParameterCode.FieldId] = this.FieldSetId;
            parameters[(byte)ParameterCode.CurrentFieldId] = this.FieldId.Value;
            parameters[(byte)ParameterCode.MissionId] = this.MissionId;
            parameters[(byte)ParameterCode.OrderId] = this.OrderId;
            parameters[(byte)ParameterCode.Relation] = this.Relation;
            parameters[(byte)ParameterCode.Online] = this.Online;

            return parameters;
        }
    }
}
