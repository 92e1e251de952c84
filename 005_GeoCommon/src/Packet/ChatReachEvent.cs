/*
 * Carries an arriving chat message as an event packet: the sender's ID, the chat kind, the name,
 * the text and an administrator flag. GetPacket puts the five properties into a new byte-keyed
 * dictionary under the explicit ParameterCode values, and SetValue reads the same keys back,
 * casting each one to its property type. The class also implements IChatPacket. A packet can be
 * created empty, from the five values, or from a received dictionary handed to the base
 * constructor.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    /// <summary>
    /// チャット到着
    /// </summary>
    [PacketAutoSerialize]
    public class ChatReachEvent : EventPacketBase, IChatPacket
    {
        /// <summary>
        /// Each member has a fixed wire code (Id 11, Type 16, Name 91, Text 10, IsAdmin 1), so
        /// members can be reordered freely, but changing a number breaks agreement with peers. The
        /// enum is public, so other code can address these keys directly.
        /// </summary>
        public enum ParameterCode : byte
        {
            Id = 11, 
            Type = 16, 
            Name = 91, 
            Text = 10,
            IsAdmin = 1
        }

        #region variable

        /// <summary>キャラクタID</summary>
        private int playerId = 0;

        /// <summary>種類</summary>
        private ChatType chatType;

        /// <summary>名前</summary>
        private string name;

        /// <summary>テキスト</summary>
        private string text;

        /// <summary>管理者</summary>
        private bool isAdmin;

        #endregion


        #region property

        public override EventCode PacketCode
        {
            get { return EventCode.ChatRearch; }
        }

        /// <summary>キャラクタID</summary>
        [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = false)]
        public int PlayerId
        {
            get { return playerId; }

            set { playerId = value; }
        }

        /// <summary>種類</summary>
        [PacketParameter(Code = (byte)ParameterCode.Type, IsOptional = false)]
        public ChatType ChatType
        {
            get { return chatType; }

            set { chatType = value; }
        }

        /// <summary>名前</summary>
        [PacketParameter(Code = (byte)ParameterCode.Name, IsOptional = false)]
        public string Name
        {
            get { return name; }

            set { name = value; }
        }

        /// <summary>テキスト</summary>
        [PacketParameter(Code = (byte)ParameterCode.Text, IsOptional = false)]
        public string Text
        {
            get { return text; }

            set { text = value; }
        }

        /// <summary>管理者</summary>
        [PacketParameter(Code = (byte)ParameterCode.IsAdmin, IsOptional = false)]
        public bool IsAdmin
        {
            get { return isAdmin; }

            set { isAdmin = value; }
        }


        #endregion


        #region constructor

        public ChatReachEvent()
            : base()
        {
        }

        /// <summary>
        /// Parameter order differs from property order: the chat type comes first, then the player
        /// ID.
        /// </summary>
        public ChatReachEvent(ChatType _chatType, int _playerId, string _name, string _text, bool isAdmin)
            : base()
        {
            ChatType = _chatType;
            PlayerId = _playerId;
            Name = _name;
            Text = _text;
            IsAdmin = isAdmin;
        }

        public ChatReachEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        #endregion


        /// <summary>パラメータからデータセット</summary>
        /// <param name="parameters">パラメータ</param>
        /// <returns>成功 true / 失敗 false</returns>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            // Each key must be present and must hold the exact type it is cast to. Otherwise
            // indexing throws KeyNotFoundException or the cast throws InvalidCastException, and
            // earlier properties stay overwritten. A null stored under Name or Text passes the
            // string cast.
            PlayerId = (int)parameters[(byte)ParameterCode.Id];
            ChatType = (ChatType)parameters[(byte)ParameterCode.Type];
            Name = (string)parameters[(byte)ParameterCode.Name];
            Text = (string)parameters[(byte)ParameterCode.Text];
            IsAdmin = (bool)parameters[(byte)ParameterCode.IsAdmin];

            return true;
        }

        /// <summary>パラメータ配列の取得</summary>
        /// <returns>パラメータ配列</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.Id] = PlayerId;
            parameters[(byte)ParameterCode.Type] = ChatType;
            // Name and Text are stored as they are, so a null string goes into the dictionary as a
            // null value.
            parameters[(byte)ParameterCode.Name] = Name;
            parameters[(byte)ParameterCode.Text] = Text;
            parameters[(byte)ParameterCode.IsAdmin] = IsAdmin;

            return parameters;
        }
    }
}
