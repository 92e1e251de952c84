/*
 * Defines the party packets for invites, leaving, invite answers, member lists, kicks and quick
 * matching; each one turns its typed properties into a byte-keyed dictionary and reads them back
 * from one. GetPacket fills a new dictionary under keys from the class's own private ParameterCode
 * enum, and SetValue reads the same keys back with direct casts, so the two must use matching
 * codes and value types. The Command property reports a fixed PartyCommandType per class, and the
 * member list packet also nests one status dictionary per member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 招待初期化
    /// </summary>
    [PacketAutoSerialize]
    public class PartyInviteRes : PartyPacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// Enum members count up from 0, so PlayerId is sent under key 0 and Result under key
            /// 1; the codes belong to this class alone, and the same byte means a different field
            /// in another packet.
            /// </summary>
            PlayerId,
            Result
        }
        
        /// <summary>
        /// プレイヤーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get; set; }

        /// <summary>
        /// 招待初期化結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }
        
        /// <summary>データをセットする</summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Each value is unboxed by a direct cast, so a missing key throws KeyNotFoundException
            // and a value boxed as an unrelated type throws InvalidCastException; SetValue returns
            // true whenever it gets past these casts.
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];
            return true;
        }

        /// <summary>パケットデータを返す</summary>
        public override Dictionary<byte, object> GetPacket()
        {
            // A fresh dictionary is built on every call, so changing the returned one does not
            // change this packet, and two calls give two separate dictionaries.
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.PlayerId] = PlayerId;
            parameters[(byte)ParameterCode.Result] = Result;
            return  parameters;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public override PartyCommandType Command { get { return PartyCommandType.Invite; } }


        /// <summary>
        /// 招待初期化
        /// </summary>
        public PartyInviteRes()
        {
        }

        /// <summary>
        /// 招待初期化
        /// </summary>
        /// <param name="_playerid"></param>
        /// <param name="_result"></param>
        public PartyInviteRes(int _playerid, RequestPartyResultCode _result)
        {
            // The PlayerId and Result passed here are written by GetPacket under keys 0 and 1.
            PlayerId = _playerid;
            Result = _result;
        }

        /// <summary>
        /// The dictionary is handed to the PartyPacketBase constructor; nothing in this class
        /// handles it directly.
        /// </summary>
        public PartyInviteRes(System.Collections.Generic.Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }

    /// <summary>
    /// パーティ退団
    /// </summary>
    [PacketAutoSerialize]
    public class PartyLeaveRes : PartyPacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// Result is the only code here, so it is sent under key 0, unlike the invite packets
            /// where key 0 is the player ID.
            /// </summary>
            Result
        }

        /// <summary>
        /// パーティ退団処理結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }

        /// <summary>データをセットする</summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The only key read is 0; any other keys in the dictionary are ignored.
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];
            return true;
        }

        /// <summary>パケットデータを返す</summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.Result] = Result;
            return parameters;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public override PartyCommandType Command { get { return PartyCommandType.Leave; } }


        /// <summary>
        /// パーティ退団
        /// </summary>
        public PartyLeaveRes()
        {
        }

        /// <summary>
        /// パーティ退団
        /// </summary>
        /// <param name="_result">パーティ退団処理結果</param>
        public PartyLeaveRes(RequestPartyResultCode _result)
        {
            Result = _result;
        }

        /// <summary>
        /// As with the other packets, the parameters go straight to the base constructor.
        /// </summary>
        public PartyLeaveRes(System.Collections.Generic.Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }

    /// <summary>
    /// 招待返答
    /// </summary>
    [PacketAutoSerialize]
    public class PartyInviteAnswerRes : PartyPacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// Same layout as PartyInviteRes, with PlayerId under 0 and Result under 1; only the
            /// Command value tells the two apart.
            /// </summary>
            PlayerId,
            Result
        }

        /// <summary>
        /// プレイヤーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get; set; }

        /// <summary>
        /// 招待返答結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }

        /// <summary>データをセットする</summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The casts require PlayerId to be a boxed int and Result a value that unboxes to
            // RequestPartyResultCode; a missing key throws before either property is set.
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];
            return true;
        }

        /// <summary>パケットデータを返す</summary>
        public override Dictionary<byte, object> GetPacket()
        {
            // The output has the same two keys that SetValue reads, so passing GetPacket's result
            // to SetValue gives the same PlayerId and Result back.
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.PlayerId] = PlayerId;
            parameters[(byte)ParameterCode.Result] = Result;
            return parameters;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public override PartyCommandType Command { get { return PartyCommandType.InviteAnswer; } }


        /// <summary>
        /// 招待返答
        /// </summary>
        public PartyInviteAnswerRes()
        {
        }

        /// <summary>
        /// 招待返答
        /// </summary>
        /// <param name="_playerid"></param>
        /// <param name="_result"></param>
        public PartyInviteAnswerRes(int _playerid, RequestPartyResultCode _result)
        {
            PlayerId = _playerid;
            Result = _result;
        }

        /// <summary>
        /// Handed to the base constructor like the other packet types.
        /// </summary>
        public PartyInviteAnswerRes(System.Collections.Generic.Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }


    /// <summary>
    /// パーティメンバー一覧
    /// </summary>
    [PacketAutoSerialize]
    public class PartyMemberListRes : PartyPacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// PartyParameters is key 0 and Password is key 1; key 0 holds an array of nested
            /// dictionaries, one for each member.
            /// </summary>
            PartyParameters,
            Password
        }

        /// <summary>
        /// パーティメンバー一覧
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PartyParameters, IsOptional = false)]
        public Dictionary<byte, object>[] PartyParameters { get; set; }

        /// <summary>
        /// 合言葉
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }

        /// <summary>データをセットする</summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The cast needs the value to be an array of Dictionary<byte, object>; an array of any
            // other type, or a missing key, throws instead of returning false.
            PartyParameters = (System.Collections.Generic.Dictionary<byte, object>[])parameters[(byte)ParameterCode.PartyParameters];
            Password = (string)parameters[(byte)ParameterCode.Password];
            return true;
        }

        /// <summary>パケットデータを返す</summary>
        public override Dictionary<byte, object> GetPacket()
        {
            // The array and the string are stored as references, and no null check is made, so a
            // null Password or PartyParameters goes into the dictionary as null.
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.PartyParameters] = PartyParameters;
            parameters[(byte)ParameterCode.Password] = Password;
            return parameters;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public override PartyCommandType Command { get { return PartyCommandType.MemberList; } }


        /// <summary>
        /// パーティメンバー一覧
        /// </summary>
        public PartyMemberListRes()
        { 
        }

        /// <summary>
        /// パーティメンバー一覧
        /// </summary>
        /// <param name="_members"></param>
        /// <param name="_password"></param>
        public PartyMemberListRes(IEnumerable<IPartyMember> _members, string _password)
        {
            // メンバーリスト作成
            PartyParameters = new Dictionary<byte, object>[_members.Count()];
            // The array is sized from Count() first and then filled during a separate walk over
            // the same sequence, with i as the write position; for three members the array has
            // length 3 and i goes 0, 1, 2, and an empty sequence gives a zero-length array.
            int i = 0;
            foreach (var member in _members)
            {
                // パーティメンバーのステータスでのパーティ情報
                PartyParameters[i] = new PartyMemberStatusPacket(member).GetPacket();
                // i moves forward after each write, so the nested dictionaries keep the order in
                // which the members were listed.
                i++;
            }

            // 合言葉
            Password = _password;
        }

        /// <summary>
        /// パーティメンバー一覧
        /// </summary>
        /// <param name="_parameters"></param>
        public PartyMemberListRes(System.Collections.Generic.Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Turns each nested dictionary back into a PartyMemberStatusPacket, so the sending
        /// constructor and this method are inverses through PartyMemberStatusPacket;
        /// PartyParameters must be set first, or the Length access throws NullReferenceException.
        /// </summary>
        public IPartyMember[] CreatePartyList()
        {
            // The result has one entry for each nested dictionary and is in the same order; an
            // empty PartyParameters gives an empty array.
            var party = new IPartyMember[PartyParameters.Length];
            for (int i = 0; i < PartyParameters.Length; i++)
            {
                // PartyMemberStatusPacket is built from the dictionary and stored as an
                // IPartyMember, so it has to implement that interface for this line to compile.
                party[i] = new PartyMemberStatusPacket(PartyParameters[i]);
            }
            return party;
        }
    }

    /// <summary>
    /// パーティメンバー除名
    /// </summary>
    [PacketAutoSerialize]
    public class PartyKickRes : PartyPacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// As in the invite packets, PlayerId is key 0 and Result is key 1 here.
            /// </summary>
            PlayerId,
            Result
        }
        
        /// <summary>
        /// プレイヤーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get; set; }

        /// <summary>
        /// パーティ除名処理結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }

        /// <summary>
        /// データをセットする
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Reads keys 0 and 1 with direct casts; a missing key or a mismatched boxed type
            // throws rather than making SetValue return false.
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];
            return true;
        }

        /// <summary>
        /// パケットデータを返す
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.PlayerId] = PlayerId;
            parameters[(byte)ParameterCode.Result] = Result;
            return parameters;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public override PartyCommandType Command { get { return PartyCommandType.Kick; } }


        /// <summary>
        /// パーティメンバー除名
        /// </summary>
        public PartyKickRes()
        {
        }

        /// <summary>
        /// パーティメンバー除名
        /// </summary>
        /// <param name="_playerid"></param>
        /// <param name="_result"></param>
        public PartyKickRes(int _playerid, RequestPartyResultCode _result)
        {
            PlayerId = _playerid;
            Result = _result;
        }

        public PartyKickRes(System.Collections.Generic.Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }

    /// <summary>
    /// パーティクイックマッチング
    /// </summary>
    [PacketAutoSerialize]
    public class PartyQuickMatchingReq : PartyPacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// OrderId is the only code and is sent under key 0.
            /// </summary>
            OrderId
        }

        /// <summary>
        /// オーダーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.OrderId, IsOptional = false)]
        public int OrderId { get; set; }

        /// <summary>
        /// データをセットする
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The value must be a boxed int; a missing key 0 throws KeyNotFoundException.
            OrderId = (int)parameters[(byte)ParameterCode.OrderId];
            return true;
        }

        /// <summary>
        /// パケットデータを返す
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.OrderId] = OrderId;
            return parameters;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public override PartyCommandType Command { get { return PartyCommandType.QuickMatching; } }

        /// <summary>
        /// パーティクイックマッチング
        /// </summary>
        public PartyQuickMatchingReq()
        {
        }

        /// <summary>
        /// The order ID passed here is what GetPacket sends under key 0.
        /// </summary>
        public PartyQuickMatchingReq(int _orderId)
        {
            OrderId = _orderId;
        }

        public PartyQuickMatchingReq(System.Collections.Generic.Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }

    /// <summary>
    /// パーティクイックマッチング(返答)
    /// </summary>
    [PacketAutoSerialize]
    public class PartyQuickMatchingRes : PartyPacketBase
    {
        /// <summary>
        /// マッチング状態の種類
        /// </summary>
        public enum MatchingStatus
        {
            /// <summary>
            /// None is 0, Leader is 1 and Member is 2; None is also the constructor's default when
            /// no status is given.
            /// </summary>
            None,
            Leader,
            Member
        }

        /// <summary>
        /// パラメータコード
        /// </summary>
        enum ParameterCode
        {
            /// <summary>
            /// Result is key 0 and Status is key 1; the response uses the same QuickMatching
            /// command as the request, so the packet type, not the command, tells request and
            /// response apart.
            /// </summary>
            Result,
            Status,
        }

        /// <summary>
        /// 処理結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestPartyResultCode Result { get; set; }

        /// <summary>
        /// マッチング状態
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Status, IsOptional = false)]
        public MatchingStatus Status { get; set; }

        /// <summary>
        /// データをセットする
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Status is unboxed to MatchingStatus by the same direct cast pattern as Result, so
            // both keys must be present.
            Result = (RequestPartyResultCode)parameters[(byte)ParameterCode.Result];
            Status = (MatchingStatus)parameters[(byte)ParameterCode.Status];
            return true;
        }
        
        /// <summary>
        /// パケットデータを返す
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.Result] = Result;
            parameters[(byte)ParameterCode.Status] = Status;
            return parameters;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public override PartyCommandType Command { get { return PartyCommandType.QuickMatching; } }

        /// <summary>
        /// パーティクイックマッチング(返答)
        /// </summary>
        public PartyQuickMatchingRes()
        {
        }

        /// <summary>
        /// パーティクイックマッチング(返答)
        /// </summary>
        /// <param name="_result">処理結果</param>
        /// <param name="_status">マッチング状態</param>
        public PartyQuickMatchingRes(RequestPartyResultCode _result, MatchingStatus _status = MatchingStatus.None)
        {
            // When only a result is passed, Status stays MatchingStatus.None, which is sent as 0.
            Result = _result;
            Status = _status;
        }

        /// <summary>
        /// Handed to the base constructor, as in the other packet types.
        /// </summary>
        public PartyQuickMatchingRes(System.Collections.Generic.Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
