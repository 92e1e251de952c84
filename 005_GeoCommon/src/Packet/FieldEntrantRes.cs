/*
 * Carries the server's answer to a field-entry request: a result code, a spawn position, a facing,
 * and optional batches of enemy-spawn, other-player and bullet data, with each batch kept as
 * nested byte-keyed dictionaries. The full constructor converts typed values into these wire
 * forms: event lists through their GetPacket, the position through GetFloats, and the rotation
 * through Utility.ToRoundShort. The Get methods and computed properties turn the wire forms back
 * into objects on the receiving side. GetPacket and SetValue move the stored forms to and from the
 * outer dictionary; when reading, Result, DestPos and Direction are required and the rest are
 * optional.
 */
using System.ComponentModel;

namespace Geo.Common.Packet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Garnorex.Buffers;
    using Garnorex.Photon.Packet;

    /// <summary>
    /// フィールド入場レスポンス
    /// </summary>
    [PacketAutoSerialize]
    public class FieldEntrantRes : ResponsePacketBase
    {
        /// <summary>
        /// Declared as int, but every use casts to byte, so values must stay within 0 to 255 for
        /// the keys to remain distinct.
        /// </summary>
        private enum ParameterCode : int
        {
            Result = 0, 			            // エラーコード
            DestPos = 1, 			            // 出現位置
            Direction = 2,			            // 開始方向

			FieldSetId = 3,			            // フィールドセットID Obsolete
            FieldId = 4,					    // フィールドのサーバID(GUID)Obsolete

            ReentrySuccessed = 5,              // 再入場成功？

			EnemyPopParameters = 6,				// アラガミ出現リスト
            OtherPlayerEntrantParameters = 7,    // 他プレイヤー入場情報集合
            OwnObjectId = 8,                        // 自分のオブジェクトID
            AragamiBullet = 9,                      // 神機弾取得情報
			StealthField = 10,	                     // ステルスフィールド
			HitPoint = 11,								// 現在のHP
        };

        /// <summary>
        /// 結果タイプ
        /// </summary>
        public enum RequestResult : byte
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success = 0,

            /// <summary>
            /// なんらかの理由により失敗
            /// </summary>
            /// <remarks>
            /// 
            /// 最新状態を見に行く
            /// a. ポータル番号が不正
            /// b. 日祝チェック
            /// c. ブロックチェック
            /// d. レベルチェック
            /// e. ミッションチェック
            /// f. DL規制
            /// 
            /// </remarks>
            Fail = 1,

            /// <summary>
            /// DB混雑中
            /// </summary>
            [Obsolete()]
            DbCrowded = 2,

            /// <summary>
            /// アバター個数が上限数なのでこれ以上作れない
            /// </summary>
            [Obsolete()]
            ServerFull = 3,

            /// <summary>
            /// 認証失敗
            /// </summary>
            /// <remarks>
            /// コンフィグ情報だと得体のしれないユーザーです
            /// 再ログインからログインし直してください
            /// </remarks>
            [Obsolete()]
            AuthFail = 4,

            /// <summary>
            /// サーバー人数上限越え
            /// </summary>
            [Obsolete()]
            OverPlayerCount = 5,

            /// <summary>
            /// アバター名にNGワードが含まれている
            /// </summary>
            [Obsolete()]
            NgWordError = 6,

            /// <summary>
            /// アバター名の重複
            /// </summary>
            [Obsolete()]
            DuplicateNameError = 7,

            /// <summary>
            /// ログイン前に実行
            /// </summary>
            [Obsolete()]
            BeforeLogin = 8,

            /// <summary>
            /// データが無い
            /// </summary>
            [Obsolete()]
            NoData = 9,

            /// <summary>
            /// インスタンスの生成に失敗
            /// </summary>
            [Obsolete()]
            CreateInstanceFailure = 10,

            /// <summary>
            /// 重複した処理
            /// </summary>
            [Obsolete()]
            DualEntry = 11,

            /// <summary>
            /// フィールドがない
            /// </summary>
            [Obsolete()]
            NoFields = 12,

            /// <summary>
            /// プレイヤーがいない
            /// </summary>
            NoPlayers = 13,

            /// <summary>
            /// 重複ログイン
            /// </summary>
            [Obsolete()]
            OverlapLogin = 14,

            /// <summary>
            /// 不正なパラメータが渡された
            /// </summary>
            [Obsolete()]
            UnjustParameter = 15,

            /// <summary>
            /// アバターが重複している
            /// </summary>
            [Obsolete()]
            DuplicatePlayer = 16,

            /// <summary>
            /// 無効なパラメータ
            /// </summary>
            [Obsolete()]
            InvalidParameter = 17,

            /// <summary>
            /// インベントリーが満杯
            /// </summary>
            [Obsolete()]
            InventoryFull = 18,

            /// <summary>
            /// お金が足りない
            /// </summary>
            [Obsolete()]
            NotEnoughMoney = 19,

            /// <summary>
            /// アイテムが販売不可能
            /// </summary>
            [Obsolete()]
            ItemIsNotSell = 20,

            /// <summary>
            /// お金を多く持ちすぎている
            /// </summary>
            [Obsolete()]
            OverLimitsOfMoney = 21,

            /// <summary>
            /// アイテムは既に装備しているので操作ができない
            /// </summary>
            [Obsolete()]
            EquipedItemIsNotOperation = 22,

            /// <summary>
            /// ミッションポイントが足りない
            /// </summary>
            [Obsolete()]
            NotEnoughMissionPoint = 23,

            /// <summary>
            /// クエスト能力が満たない
            /// </summary>
            [Obsolete()]
            HasNoMissionCapability = 24,

            /// <summary>
            /// すでにクエスト中
            /// </summary>
            [Obsolete()]
            MissonIsAlreadyStart = 25,

            /// <summary>
            /// 実行ミッション破棄
            /// </summary>
            [Obsolete()]
            HasNoMissionCapabilityGunsBroken = 26,

            /// <summary>
            /// フィールドに入れない( アイテム作成フィールドで外に転送した時など)
            /// </summary>
            [Obsolete()]
            ProhibitArea = 27,

            /// <summary>
            /// フィールドセットの生成に失敗
            /// </summary>
            [Obsolete()]
            FailedToGetFieldSetData = 28,

            /// <summary>
            /// フィールドの生成に失敗
            /// </summary>
            [Obsolete()]
            FailedToCreateField = 29,

            /// <summary>
            /// プレイヤーが死んでいる
            /// </summary>
            CurrentPlayerIsDead = 30,

            /// <summary>
            /// フィールド上のプレイヤー人数限界値を超えている
            /// </summary>
            FieldPlayerCountOver = 31,
            // The same values under the names the client uses.
            Successful = Success,
            /// <summary>
            /// An alias shares the underlying number of the name it aliases, so Result ==
            /// Successful and Result == Success are the same test. A switch also cannot hold case
            /// labels for two names of one value.
            /// </summary>
            NotProblem = Success,
            // The refusal FieldAccessManager reports as a full field.
            FailedRestrictedSpawnPoint = FieldPlayerCountOver,
        };

        /// <summary>
        /// 結果コード
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestResult Result { get; set; }

        /// <summary>
        /// 出現位置
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.DestPos, IsOptional = false)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public float[] PositionPacket { get; set;}

        /// <summary>
        /// 開始方向( 無効な時は 0xffff )
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Direction, IsOptional = false)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Int16 RotationPacket { get; set; }

        /// <summary>
        /// フィールドセットのIDのパケット列
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldSetId, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] FieldSetIdPacket { get; set; }

        /// <summary>
        /// 再入場しましたかフラグ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ReentrySuccessed, IsOptional = true)]
        public bool ReentrySuccessed { get; set; }

        /// <summary>
        /// アラガミ行動パラメータの集合
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EnemyPopParameters, IsOptional = true)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<byte, object>[] EnemyPopParameters { get; set; }

        /// <summary>
        /// フィールド上にいる他のプレイヤーのパケット
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.OtherPlayerEntrantParameters, IsOptional = true)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<byte, object>[] OtherPlayerEntrantParameters { get; set; }

        /// <summary>
        /// Raw int behind OwnFieldObjectId. Responses built by the shorter constructors carry the
        /// value of FieldObjectId.InvalidFieldObjectId here.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)ParameterCode.OwnObjectId, IsOptional = true)]
        public int OwnObjectId { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.AragamiBullet, IsOptional = true)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<byte, object> AragamiBulletParameter { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.StealthField, IsOptional = true)]
        public bool IsActiveStealthField { get; set; }

	    /// <summary>
	    /// Defaults to 0, which IsDead treats as dead. A response built without a hit point, or
	    /// read into a fresh instance without the HitPoint key, therefore reports IsDead as true.
	    /// </summary>
	    [PacketParameter(Code = (byte)ParameterCode.HitPoint, IsOptional = true)]
	    public int CurrentHitPoint { get; set; }

	    /// <summary>
	    /// Wraps OwnObjectId in a new FieldObjectId on each read.
	    /// </summary>
	    public FieldObjectId OwnFieldObjectId
        {
            get { return new FieldObjectId(this.OwnObjectId); }
        }

        public UInt16 FieldSetId
        {
            get
            {
                // Decodes the same way as in the request: null reads as 0, otherwise the first two
                // bytes are read in machine order. The full constructor always fills this with
                // BitConverter.GetBytes, so a value of 300 written there reads back as 300.
                if (FieldSetIdPacket == null) return 0;
                return BitConverter.ToUInt16(FieldSetIdPacket, 0);
            }
        }

        /// <summary>
        /// Each coordinate falls back to 0 through GetPositionFloat rather than throwing on a
        /// missing or short array.
        /// </summary>
        public float PositionX { get { return GetPositionFloat(0); } }
        public float PositionY { get { return GetPositionFloat(1); } }
        public float PositionZ { get { return GetPositionFloat(2); } }
        /// <summary>
        /// The constructor packs the float with Utility.ToRoundShort and this getter unpacks it
        /// with Utility.ToDeployFloat, so changing either helper changes what a round trip returns.
        /// </summary>
        public float Rotation { get { return Geo.Common.Utility.ToDeployFloat(this.RotationPacket); } }

        /// <summary>
        /// 配列を開けて取ってくる
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private float GetPositionFloat(int index)
        {
            // An array with fewer than three elements is treated as absent for every axis, not
            // only the missing ones: {1.5f, 2f} gives 0 for X and Y as well as Z. The index check
            // matters only for indexes past the end of a longer array.
            if (PositionPacket == null) return 0;
            if (PositionPacket.Length < 3) return 0;
            if (index >= PositionPacket.Length) return 0;
            return PositionPacket[index];
        }

		public bool IsDead
		{
			// Any value of zero or below counts, including negative hit points.
			get { return this.CurrentHitPoint <= 0; }
		}

		/// <summary>
        /// コンストラクタ
        /// </summary>
        [PacketContainerCtor, Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public FieldEntrantRes()
        {
            // 出力位置情報を初期化しましょう。固定長だぞ
            float[] temp = new float[3];

            // Starting with three zeros means a default-built response sends a three-element
            // DestPos and reads its position as 0, 0, 0.
            this.PositionPacket = temp;
        }

		public FieldEntrantRes(Dictionary<byte, object> _parameters)
			: base(_parameters) { }

        /// <summary>
        /// Shorthand for an error-only reply: field set 0, zero position and rotation, empty enemy
        /// and player arrays, no bullet data, an invalid object id and 0 hit points, so IsDead is
        /// true on the result.
        /// </summary>
        public FieldEntrantRes(RequestResult _result)
            : this(_result, 0, null, 0, null, null, FieldObjectId.InvalidFieldObjectId, false, null, 0, false)
        { }

        /// <summary>
        /// Supplies empty batches and an invalid object id while keeping the caller's position,
        /// rotation, hit points and re-entry flag.
        /// </summary>
        public FieldEntrantRes(RequestResult _result, UInt16 _field_set_id, Geo.Common.IVector3 _position, float _rotation, int _hp, bool _reentrySuccessed = false)
            : this(_result, _field_set_id, _position, _rotation, null, null, FieldObjectId.InvalidFieldObjectId, false, null, _hp, _reentrySuccessed) { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_result"></param>
        /// <param name="_field_set_id"></param>
        /// <param name="_spawn_position"></param>
        /// <param name="_rotation"></param>
        /// <param name="_enemies"></param>
        /// <param name="_other_players"></param>
        /// <param name="_field_object_id"></param>
        /// <param name="_hit_point"></param>
        public FieldEntrantRes(RequestResult _result, UInt16 _field_set_id, Geo.Common.IVector3 _spawn_position, float _rotation, IList<EnemyPopEvent> _enemies, IList<FieldEntrantOtherEvent> _other_players, FieldObjectId _field_object_id, bool _is_active_stealth_field, AragamiBulletGetEvent _aragami_bullet, int _current_hit_point, bool _reentrySuccessed = false)
        {
            this.Result = _result;
            // Always non-null here, so every response from this constructor sends the FieldSetId
            // key, even for the value 0.
            this.FieldSetIdPacket = BitConverter.GetBytes(_field_set_id);
            // A null position becomes three zeros, matching the default constructor.
            this.PositionPacket = _spawn_position == null ? new float[3] : _spawn_position.GetFloats();
            this.RotationPacket = Geo.Common.Utility.ToRoundShort(_rotation);
            // These setters store a shared empty array for null or empty input, so the keys are
            // still sent, with zero elements.
            this.SetEnemyPopParameters(_enemies);
            this.SetOtherPlayerEntrantPackets(_other_players);
            this.OwnObjectId = _field_object_id.Value;
            this.AragamiBulletParameter = _aragami_bullet != null ? _aragami_bullet.GetPacket() : null;
            this.IsActiveStealthField = _is_active_stealth_field;
	        this.CurrentHitPoint = _current_hit_point;
	        this.ReentrySuccessed = _reentrySuccessed;
        }

        /// <summary>
        /// Shared zero-length array used by both setters. Because it has no slots to change,
        /// sharing it between instances carries no state.
        /// </summary>
        private static readonly Dictionary<byte, object>[] EmptyParameteres = new Dictionary<byte, object>[0];

        public void SetEnemyPopParameters(IList<EnemyPopEvent> _pop_parameters)
        {
            // A null list and a list with a count of zero are handled alike. Otherwise each
            // event's GetPacket result is stored at the same index; for example, three events give
            // a three-element array in list order.
            if (_pop_parameters == null || _pop_parameters.Count <= 0)
            {
                this.EnemyPopParameters = EmptyParameteres;
            }
            else
            {
                this.EnemyPopParameters = new Dictionary<byte, Object>[_pop_parameters.Count];
                for (int i = 0; i < _pop_parameters.Count; ++i)
                {
                    this.EnemyPopParameters[i] = _pop_parameters[i].GetPacket();
                }
            }
        }

        public List<EnemyPopEvent> GetEnemyPopParameters()
        {
            // Builds a new list of EnemyPopEvent objects from the stored dictionaries on every
            // call. A null or empty array gives an empty list rather than null.
            List<EnemyPopEvent> results = new List<EnemyPopEvent>();
            if (null != this.EnemyPopParameters)
            {
                for (int i = 0; i < this.EnemyPopParameters.Length; ++i)
                {
                    EnemyPopEvent evnt = new EnemyPopEvent(this.EnemyPopParameters[i]);
                    if (null != evnt)
                    {
                        results.Add(evnt);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Mirrors SetEnemyPopParameters for other players' entry data, with the same empty-array
        /// handling.
        /// </summary>
        public void SetOtherPlayerEntrantPackets(IList<FieldEntrantOtherEvent> _other_player_entrant_parameters)
        {
            if (_other_player_entrant_parameters == null || _other_player_entrant_parameters.Count <= 0)
            {
                this.OtherPlayerEntrantParameters = EmptyParameteres;
            }
            else
            {
                this.OtherPlayerEntrantParameters = new Dictionary<byte, object>[_other_player_entrant_parameters.Count];
                for (int i = 0; i < _other_player_entrant_parameters.Count; ++i)
                {
                    this.OtherPlayerEntrantParameters[i] = _other_player_entrant_parameters[i].GetPacket();
                }
            }
        }

        public List<FieldEntrantOtherEvent> GetOtherPlayerEntrantParameters()
        {
            // Reverse of SetOtherPlayerEntrantPackets. Returns a new list in stored order, which
            // is empty when nothing was stored.
            List<FieldEntrantOtherEvent> results = new List<FieldEntrantOtherEvent>();
            if (null != this.OtherPlayerEntrantParameters)
            {
                for (int i = 0; i < this.OtherPlayerEntrantParameters.Length; ++i)
                {
                    FieldEntrantOtherEvent evnt = new FieldEntrantOtherEvent(this.OtherPlayerEntrantParameters[i]);
                    if (null != evnt)
                    {
                        results.Add(evnt);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Returns null when no bullet data was set or received; otherwise returns a fresh event
        /// built from the stored dictionary.
        /// </summary>
        public AragamiBulletGetEvent GetAragamiBulletParameter()
        {
            if (null == this.AragamiBulletParameter)
            {
                return null;
            }
            else
            {
                return new AragamiBulletGetEvent(this.AragamiBulletParameter);
            }
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Result, DestPos and Direction are read with the indexer, so a dictionary lacking any
            // of them throws KeyNotFoundException. Every later key is optional and leaves its
            // property unchanged when absent.
            this.Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            this.PositionPacket = (float[])parameters[(byte)ParameterCode.DestPos];
            this.RotationPacket = (Int16)parameters[(byte)ParameterCode.Direction];
            if (parameters.ContainsKey((byte)ParameterCode.FieldSetId))
            {
                this.FieldSetIdPacket = (byte[])parameters[(byte)ParameterCode.FieldSetId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ReentrySuccessed))
            {
                this.ReentrySuccessed = (bool)parameters[(byte)ParameterCode.ReentrySuccessed];
            }
            if (parameters.ContainsKey((byte)ParameterCode.EnemyPopParameters))
            {
                // The incoming array is stored as is; GetEnemyPopParameters converts it to events
                // later.
                this.EnemyPopParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.EnemyPopParameters];
            }
            if (parameters.ContainsKey((byte)ParameterCode.OtherPlayerEntrantParameters))
            {
                this.OtherPlayerEntrantParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.OtherPlayerEntrantParameters];
            }
            if (parameters.ContainsKey((byte)ParameterCode.OwnObjectId))
            {
                this.OwnObjectId = (int)parameters[(byte)ParameterCode.OwnObjectId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.AragamiBullet))
            {
                this.AragamiBulletParameter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.AragamiBullet];
            }
            if (parameters.ContainsKey((byte)ParameterCode.StealthField))
            {
                this.IsActiveStealthField = (bool)parameters[(byte)ParameterCode.StealthField];
            }
            if (parameters.ContainsKey((byte)ParameterCode.HitPoint))
            {
                this.CurrentHitPoint = (int)parameters[(byte)ParameterCode.HitPoint];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> results = new Dictionary<byte, object>();
            // Result, DestPos, Direction, ReentrySuccessed, OwnObjectId, StealthField and HitPoint
            // are always written, which covers the three keys SetValue requires. The array and
            // dictionary parameters are written only when non-null.
            results[(byte)ParameterCode.Result] = this.Result;
            results[(byte)ParameterCode.DestPos] = this.PositionPacket;
            results[(byte)ParameterCode.Direction] = this.RotationPacket;
            if (this.FieldSetIdPacket != null)
            {
                results[(byte)ParameterCode.FieldSetId] = this.FieldSetIdPacket;
            }
            results[(byte)ParameterCode.ReentrySuccessed] = this.ReentrySuccessed;
            if (this.EnemyPopParameters != null)
            {
                results[(byte)ParameterCode.EnemyPopParameters] = this.EnemyPopParameters;
            }
            if (this.OtherPlayerEntrantParameters != null)
            {
                results[(byte)ParameterCode.OtherPlayerEntrantParameters] = this.OtherPlayerEntrantParameters;
            }
            results[(byte)ParameterCode.OwnObjectId] = this.OwnObjectId;
            if (this.AragamiBulletParameter != null)
            {
                results[(byte)ParameterCode.AragamiBullet] = this.AragamiBulletParameter;
            }
            results[(byte)ParameterCode.StealthField] = this.IsActiveStealthField;
            results[(byte)ParameterCode.HitPoint] = this.CurrentHitPoint;
            return results;
        }

        public override Geo.Common.PacketCode.ResponseCode PacketCode
        {
            get { return Geo.Common.PacketCode.ResponseCode.FieldEntrant; }
        }
    }
}
