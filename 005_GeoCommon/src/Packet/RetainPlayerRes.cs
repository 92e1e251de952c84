/*
 * Carries the server's reply to a player-retain request: a result, the player ID, level, money,
 * mission points, looks, equipment, two abyss-factor blocks, a paid death-penalty flag and an
 * optional friend list. Nested data travels as raw byte-keyed dictionaries or arrays, and the
 * typed getters build a fresh wrapper from them on every read. SetValue unpacks a received
 * dictionary into these fields, and GetPacket packs them back under the same codes. The
 * result-taking constructors fill the required fields with empty defaults, and SetMissionPoint can
 * then write into the mission-point pair.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;
using System.Collections.Generic;
using System.ComponentModel;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class RetainPlayerRes : ResponsePacketBase, IErrorDispatch
    {
        /// <summary>
        /// Wire keys for each field. The PacketParameter attributes below repeat these as literal
        /// bytes 0 to 10, so any renumbering here must be mirrored there and in SetValue and
        /// GetPacket.
        /// </summary>
        private enum ParameterCode
        {
            Result = 0, 
            PlayerId = 1, 
            Looks = 2, 
            Equip = 3, 
            LearnAbyssFactor = 4, 
            EquipAbyssFactor = 5, 
            PlayerLevel = 6, 
            Money = 7, 
            MissionPoint = 8, 
            IsPaidDeathPenalty = 9, 
            FriendList = 10, 
        }

        #region メンバ
        /// <summary>成否</summary>
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public RequestResult Result { get; set; }

        /// <summary>プレイヤーID</summary>
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public int PlayerId { get; set; }

        /// <summary>容姿情報</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public Dictionary<byte, object> LooksParametersPacket { get; set; }

        /// <summary>装備情報</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public Dictionary<byte, object> EquipParameterPacket { get; set; }

        /// <summary>ゲーマーズ情報</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)4, IsOptional = true)]
        public Dictionary<byte, object> LearnAbyssFactorPacket { get; set; }

        /// <summary>装備品情報</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)5, IsOptional = true)]
        public Dictionary<byte, object> EquipAbyssFactorPacket { get; set; }

        /// <summary>プレイヤーのレベル</summary>
        [PacketParameter(Code = (byte)6, IsOptional = false)]
        public int PlayerLevel { get; set; }

        /// <summary>プレイヤーの所持金</summary>
        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public int Money { get; set; }

        /// <summary>ミッションポイント情報</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)8, IsOptional = false)]
        public int[] MissionPointPacket { get; set; }

        /// <summary>有償地ペナ救済期間.true なら払う</summary>
        [PacketParameter(Code = (byte)9, IsOptional = true)]
        public bool IsPaidDeathPenalty { get; set; }

        /// <summary>フレンドリスト</summary>
        [PacketParameter(Code = (byte)10, IsOptional = true)]
        public FriendStatusPacket[] FriendList { get; set; }
        #endregion

        #region プロパティ
        /// <summary>容姿情報</summary>
        public PlayerLooksPacketParameter Looks
        {
            get
            {
                var _prm = new PlayerLooksPacketParameter();
                // An empty dictionary yields a default wrapper without calling SetValue. Unlike
                // the abyss-factor getters there is no null test, so this relies on
                // LooksParametersPacket being assigned, as SetValue and both result constructors
                // do.
                if (0 == LooksParametersPacket.Count)
                {
                    return _prm;
                }

                _prm.SetValue(LooksParametersPacket);
                return _prm;
            }
        }

        /// <summary>装備情報</summary>
        public PlayerEquipPacketParameter Equip
        {
            get
            {
                var _prm = new PlayerEquipPacketParameter();
                // Same pattern as Looks: an empty equipment dictionary gives a blank
                // PlayerEquipPacketParameter; otherwise its contents are loaded into a new one on
                // each read.
                if (0 == EquipParameterPacket.Count)
                {
                    return _prm;
                }

                _prm.SetValue(EquipParameterPacket);
                return _prm;
            }
        }

        /// <summary>ゲーマーズ情報</summary>
        public LearnAbyssFactorPacket LearnAbyssFactor
        {
            get
            {
                var _prm = new LearnAbyssFactorPacket();
                // Code 4 is optional, so this dictionary can be null when SetValue found no key
                // for it. Null and empty both give a blank wrapper.
                if (null == LearnAbyssFactorPacket || 0 == LearnAbyssFactorPacket.Count)
                {
                    return _prm;
                }

                _prm.SetValue(LearnAbyssFactorPacket);
                return _prm;
            }
        }

        /// <summary>装備品情報</summary>
        public EquipAbyssFactorPacket EquipAbyssFactor
        {
            get
            {
                var _prm = new EquipAbyssFactorPacket();
                // Code 5 is optional as well. The result-only constructor leaves this dictionary
                // null, so that case lands in this branch.
                if (null == EquipAbyssFactorPacket || 0 == EquipAbyssFactorPacket.Count)
                {
                    return _prm;
                }

                _prm.SetValue(EquipAbyssFactorPacket);
                return _prm;
            }
        }

        /// <summary>ミッションポイントの現在値と最大値</summary>
        public CurrentAndMaxValue MissionPoint
        {
            get
            {
                // A new object is built on each access, reading index 0 as Current and index 1 as
                // Max from the two-element array.
                return new CurrentAndMaxValue(MissionPointPacket);
            }
        }
        #endregion

        #region 公開メソッドのオーバーライド

        /// <summary>
        /// Dictionaryからパラメータをセットする事で値を設定します
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Required codes are read with the indexer. A dictionary lacking code 0, 1, 2, 3, 6, 7
            // or 8 makes Dictionary throw KeyNotFoundException, and a value of another type fails
            // the cast.
            Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            LooksParametersPacket = (Dictionary<byte, object>)parameters[(byte)ParameterCode.Looks];
            EquipParameterPacket = (Dictionary<byte, object>)parameters[(byte)ParameterCode.Equip];

            // Optional codes are assigned only when present. When a code is absent, the property
            // keeps whatever it held before, which is null on a freshly built object.
            if (parameters.ContainsKey((byte)ParameterCode.LearnAbyssFactor))
            {
                LearnAbyssFactorPacket = (Dictionary<byte, object>)parameters[(byte)ParameterCode.LearnAbyssFactor];
            }

            if (parameters.ContainsKey((byte)ParameterCode.EquipAbyssFactor))
            {
                EquipAbyssFactorPacket = (Dictionary<byte, object>)parameters[(byte)ParameterCode.EquipAbyssFactor];
            }

            PlayerLevel = (int)parameters[(byte)ParameterCode.PlayerLevel];
            Money = (int)parameters[(byte)ParameterCode.Money];
            MissionPointPacket = (int[])parameters[(byte)ParameterCode.MissionPoint];

            // When code 9 is absent, the flag keeps its prior value, which is false by default.
            if (parameters.ContainsKey((byte)ParameterCode.IsPaidDeathPenalty))
            {
                IsPaidDeathPenalty = (bool)parameters[(byte)ParameterCode.IsPaidDeathPenalty];
            }

            if (parameters.ContainsKey((byte)ParameterCode.FriendList))
            {
                // Friends arrive as an array of dictionaries, one per friend. Each becomes a
                // FriendStatusPacket at the same index; for example, three entries give a
                // three-element FriendList.
                var _packet = parameters[(byte)ParameterCode.FriendList] as Dictionary<byte, object>[];
                var _list = new FriendStatusPacket[_packet.Length];
                for (int _i = 0; _i < _packet.Length; ++_i)
                {
                    _list[_i] = new FriendStatusPacket(_packet[_i]);
                }
                FriendList = _list;
            }
            return true;
        }

        /// <summary>
        /// Dictionaryでパケットを返します
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            // The four required entries are stored as they are, even when a dictionary is empty,
            // so the receiver's indexer always finds codes 0 to 3.
            Dictionary<byte, object> _dic = new Dictionary<byte, object>();
            _dic[(byte)ParameterCode.Result] = this.Result;
            _dic[(byte)ParameterCode.PlayerId] = this.PlayerId;
            _dic[(byte)ParameterCode.Looks] = this.LooksParametersPacket;
            _dic[(byte)ParameterCode.Equip] = this.EquipParameterPacket;

            // The optional abyss-factor dictionaries are written only when non-null, which pairs
            // with SetValue's ContainsKey checks on the receiving side.
            if (LearnAbyssFactorPacket != null)
            {
                _dic[(byte)ParameterCode.LearnAbyssFactor] = this.LearnAbyssFactorPacket;
            }

            if (EquipAbyssFactorPacket != null)
            {
                _dic[(byte)ParameterCode.EquipAbyssFactor] = EquipAbyssFactorPacket;
            }

            _dic[(byte)ParameterCode.PlayerLevel] = PlayerLevel;
            _dic[(byte)ParameterCode.Money] = Money;
            _dic[(byte)ParameterCode.MissionPoint] = MissionPointPacket;
            // Code 9 is written every time, even though SetValue treats it as optional, so a
            // packed reply always carries the flag.
            _dic[(byte)ParameterCode.IsPaidDeathPenalty] = IsPaidDeathPenalty;

            if (this.FriendList != null)
            {
                // Each friend is packed into its own dictionary, giving the array-of-dictionaries
                // shape that SetValue expects back.
                var _packet = new Dictionary<byte, object>[FriendList.Length];
                for (int _i = 0; _i < FriendList.Length; ++_i)
                {
                    _packet[_i] = FriendList[_i].GetPacket();
                }
                _dic[(byte)ParameterCode.FriendList] = _packet;
            }
            return _dic;
        }

        /// <summary>
        /// レスポンスコードを返します
        /// </summary>
        public override PacketCode.ResponseCode PacketCode
        {
            get { return Geo.Common.PacketCode.ResponseCode.RetainPlayer; }
        }
        #endregion

        #region 内包クラス・列挙型

        /// <summary>
        /// ミッションポイントの現在値と最大値
        /// </summary>
        public class CurrentAndMaxValue
        {
            /// <summary>
            /// ミッションポイントの現在値と最大値の型
            /// </summary>
            internal enum Type : int
            {
                Current = 0,
                Max = 1,
            }

            ///<summary>型の数</summary>
            internal static readonly int TypeLength = System.Enum.GetNames(typeof(Type)).Length;

            /// <summary>
            /// ミッションポイントの現在値
            /// </summary>
            public int Current { get; private set; }

            /// <summary>
            /// ミッションポイントの最大値
            /// </summary>
            public int Max { get; private set; }

            /// <summary>
            /// 現在値と最大値を格納した配列を作成する
            /// </summary>
            internal static int[] CreatePairArray()
            {
                // TypeLength counts the names in Type, which is 2, so this returns a zeroed {0, 0}
                // array whose indices match Current and Max.
                return new int[TypeLength];
            }

            /// <summary>
            /// 現在値と最大値を格納した配列から作成する
            /// </summary>
            internal CurrentAndMaxValue(int[] _pair)
            {
                // The array must hold at least two entries; a shorter one throws
                // IndexOutOfRangeException. For example, {5, 20} gives Current 5 and Max 20.
                Current = _pair[(int)Type.Current];
                Max = _pair[(int)Type.Max];
            }

            /// <summary>
            /// パラメータから作成する
            /// </summary>
            internal CurrentAndMaxValue(int _current, int _max)
            {
                Current = _current;
                Max = _max;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// パラメータ無しのコンストラクタ
        /// </summary>
        public RetainPlayerRes()
            : base()
        {
        }

        /// <summary>
        /// Dictionaryのコンストラクタ
        /// </summary>
        public RetainPlayerRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Builds a reply that carries only a result. The required dictionaries are empty, the
        /// numbers are zero and mission points are {0, 0}. LearnAbyssFactorPacket gets an empty
        /// dictionary but EquipAbyssFactorPacket stays null, so GetPacket sends code 4 empty and
        /// omits code 5. FriendList also stays null and is omitted.
        /// </summary>
        public RetainPlayerRes(RequestResult _result)
        {
            this.PlayerId = 0;
            this.Result = _result;
            this.LooksParametersPacket = new Dictionary<byte, object>();
            this.EquipParameterPacket = new Dictionary<byte, object>();
            this.LearnAbyssFactorPacket = new Dictionary<byte, object>();
            this.PlayerLevel = 0;
            this.Money = 0;
            this.MissionPointPacket = CurrentAndMaxValue.CreatePairArray();
        }

        /// <summary>
        /// Packs each supplied wrapper into its dictionary form, and a null argument becomes an
        /// empty dictionary. All four dictionaries are therefore non-null afterwards, and GetPacket
        /// writes codes 2 to 5.
        /// </summary>
        public RetainPlayerRes(RequestResult _result, int _player_id,
                 PlayerLooksPacketParameter _looks, PlayerEquipPacketParameter _equip, LearnAbyssFactorPacket _learnAbyssFactor, EquipAbyssFactorPacket _equipAbyssFactor
             )
        {
            this.Result = _result;
            this.PlayerId = _player_id;

            if (_looks == null)
            {
                this.LooksParametersPacket = new Dictionary<byte, object>();
            }
            else
            {
                this.LooksParametersPacket = _looks.GetPacket();
            }

            if (_equip == null)
            {
                this.EquipParameterPacket = new Dictionary<byte, object>();
            }
            else
            {
                this.EquipParameterPacket = _equip.GetPacket();
            }

            if (_learnAbyssFactor == null)
            {
                this.LearnAbyssFactorPacket = new Dictionary<byte, object>();
            }
            else
            {
                this.LearnAbyssFactorPacket = _learnAbyssFactor.GetPacket();
            }
            if (_equipAbyssFactor == null)
            {
                this.EquipAbyssFactorPacket = new Dictionary<byte, object>();
            }
            else
            {
                this.EquipAbyssFactorPacket = _equipAbyssFactor.GetPacket();
            }
            // Level, money and mission points are not parameters here. They start at zero and are
            // set afterwards through the setters and SetMissionPoint.
            this.PlayerLevel = 0;
            this.Money = 0;
            this.MissionPointPacket = CurrentAndMaxValue.CreatePairArray();
        }
        #endregion

        /// <summary>
        /// ミッションポイントの現在値と最大値をセットする
        /// </summary>
        public void SetMissionPoint(int _current, int _max)
        {
            // Writes into the existing two-element array rather than replacing it, so
            // MissionPointPacket must already be set, as both result constructors and SetValue do.
            // For example, (3, 10) leaves {3, 10}, which MissionPoint reads back as Current 3 and
            // Max 10.
            MissionPointPacket[(int)CurrentAndMaxValue.Type.Current] = _current;
            MissionPointPacket[(int)CurrentAndMaxValue.Type.Max] = _max;
        }
    }
}
