/*
 * Carries the server's answer to an item use as a keyed parameter dictionary and rebuilds it on
 * the receiving side. GetPacket always writes the result, the used UID and the current amount, and
 * writes the script-type and effect-value arrays only when they are non-null. SetValue reads the
 * result unconditionally and each other code only if it is present, so a property whose code is
 * absent keeps whatever value it already had. ScriptIDs and ActualValues are parallel arrays:
 * SetActualEffects fills them together, GetActualEffectPair reads them by a shared index, and
 * Count is taken from the script array alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Item;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// アイテム使用のレスポンスクラス
    /// </summary>
    [PacketAutoSerialize]
    public class UseItemRes : ResponsePacketBase
    {
        // paramater code
        private enum ParameterCode : byte
        {
            /// <summary>
            /// 使ったアイテムの結果
            /// </summary>
            UseResultParamter = 0,

            /// <summary>
            /// 使ったアイテムからの実行機能
            /// </summary>
            ScriptIDsParameter = 1,

            /// <summary>
            /// 使った機能からの現在の値
            /// </summary>
            ActualValuesParamter = 2,

            /// <summary>
            /// 使用したアイテムのUID
            /// </summary>
            UsedUid = 3,

            /// <summary>アイテムを使用したあとに所持しているアイテムの数 [USED_UID==0の場合はUIDが未作成のアイテムの数]</summary>
            CurrentAmount = 4,
        }

        /// <summary>
        /// アイテムを実行した結果
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success,
            /// <summary>
            /// 失敗
            /// </summary>
            Fail,
            /// <summary>
            /// データがない
            /// </summary>
            NoData,
            /// <summary>
            /// パラメータが不正
            /// </summary>
            InvalidParameter,
            /// <summary>
            /// 使用禁止エリア内で使用された
            /// </summary>
            ProhibitArea,
            /// <summary>
            /// まだ効果が残っているのに使用された
            /// </summary>
            StillHasEffect,

            /// <summary>
            /// インベントリが満杯
            /// </summary>
            InventoryIsFull,
            // The same values under the names the client uses.
            Error_CooldownTime = StillHasEffect,
        }


        #region Property

        /// <summary>
        /// アイテム使用結果
        /// </summary>
        [PacketParameter( Code = ( byte )ParameterCode.UseResultParamter, IsOptional = false )]
        public ResultType Result
        {
            get { return result; }
            set { result = value; }
        }
        /// <summary>
        /// Backing field for Result; an instance that never sets it holds 0, which is Success.
        /// </summary>
        private ResultType result;

        /// <summary>
        /// アイテムから実行された機能番号
        /// </summary>
        [PacketParameter( Code = ( byte )ParameterCode.ScriptIDsParameter, IsOptional = true )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public ScriptType[] ScriptIDs
        {
            get { return scriptIDs; }
            set { scriptIDs = value; }
        }
        /// <summary>
        /// Stays null until it is assigned or filled by SetActualEffects, and GetPacket omits code
        /// 1 while it is null.
        /// </summary>
        private ScriptType[] scriptIDs;

        /// <summary>
        /// スキル、アイテムなどの効果値。
        /// ScriptIDs と同じ添字で対応する。
        /// </summary>
        [PacketParameter( Code = ( byte )ParameterCode.ActualValuesParamter, IsOptional = true )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int[] ActualValues
        {
            get { return actualValues; }
            set { actualValues = value; }
        }
        /// <summary>
        /// Indexed in step with scriptIDs; nothing here forces the two lengths to match unless
        /// SetActualEffects is used.
        /// </summary>
        private int[] actualValues;

        /// <summary>
        /// 使ったIDを返す
        /// </summary>
        [PacketParameter( Code = (byte) ParameterCode.UsedUid, IsOptional = true)]
        public long UsedItemUniqueId
        {
            get { return usedItemUniqueId; }
            set { usedItemUniqueId = value; }
        }
        private long usedItemUniqueId;

        /// <summary>アイテムを使用したあとに所持しているアイテムの数 [USED_UID==0の場合はUIDが未作成のアイテムの数]</summary>
        [PacketParameter(Code = (byte)ParameterCode.CurrentAmount, IsOptional = true)]
        public int CurrentAmount
        {
            get { return currentAmount; }
            set { currentAmount = value; }
        }
        /// <summary>
        /// Travels next to UsedItemUniqueId and is written by GetPacket even when it is 0.
        /// </summary>
        private int currentAmount;

        #endregion


        //  constructor

        public UseItemRes()
            : base()
        {
        }

        public UseItemRes( Dictionary<byte, object> _parameters )
            : base( _parameters )
        {
        }

        /// <summary>
        /// Sets only the result, so the arrays stay null and GetPacket leaves codes 1 and 2 out,
        /// while the UID and amount are still sent as 0.
        /// </summary>
        public UseItemRes( ResultType _result )
        {
            this.Result = _result;
        }


        //  method

        /// <summary>
        /// Set Value syori
        /// 
        /// Read the return value of "GetPacket"
        /// GarnorexPhotonMMOClient.dll OK return true;
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            // The result code is mandatory here: a dictionary without it makes the indexer throw
            // KeyNotFoundException, and a boxed value that cannot unbox to ResultType's underlying
            // int throws InvalidCastException.
            this.Result = ( ResultType )parameters[ ( byte )ParameterCode.UseResultParamter ];

            // Each optional code is copied only when present, so a missing array leaves the
            // current one, null on a fresh instance, untouched.
            if ( parameters.ContainsKey( ( byte )ParameterCode.ScriptIDsParameter ) )
            {
                this.ScriptIDs = ( ScriptType[] )parameters[ ( byte )ParameterCode.ScriptIDsParameter ];

            }

            if ( parameters.ContainsKey( ( byte )ParameterCode.ActualValuesParamter ) )
            {
                this.ActualValues = ( int[] )parameters[ ( byte )ParameterCode.ActualValuesParamter ];
            }

            if( parameters.ContainsKey( (byte)ParameterCode.UsedUid) )
            {
                // The unboxing cast needs a boxed long exactly; a boxed int under this code would
                // throw InvalidCastException.
                this.UsedItemUniqueId = (long)parameters[ (byte)ParameterCode.UsedUid];
            }

            if (parameters.ContainsKey((byte) ParameterCode.CurrentAmount))
            {
                this.CurrentAmount = (int)parameters[(byte)ParameterCode.CurrentAmount];
            }

            // Always reports success; malformed input surfaces as an exception from one of the
            // casts or lookups above instead of a false return.
            return true;
        }

        /// <summary>
        /// Get Packate syori
        /// 
        /// passes the packate (Dictionary<byte,object>)
        /// and make parameters.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[ ( byte )ParameterCode.UseResultParamter ] = result;

            // Null arrays are left out of the dictionary, so the receiver's ContainsKey checks
            // skip them and its own arrays stay as they were.
            if ( scriptIDs != null )
            {
                _parameters[ ( byte )ParameterCode.ScriptIDsParameter ] = scriptIDs;
            }

            if ( ActualValues != null )
            {
                _parameters[ ( byte )ParameterCode.ActualValuesParamter ] = ActualValues;
            }


            // Both values are sent unconditionally, so a receiver decoding a packet built here
            // always finds codes 3 and 4 even though they are declared optional.
            _parameters[(byte)ParameterCode.UsedUid] = this.UsedItemUniqueId;
            _parameters[(byte) ParameterCode.CurrentAmount] = this.CurrentAmount;

            return _parameters;
        }


        /// <summary>
        /// Responseで送られるパケットコード
        /// </summary>
        public override ResponseCode PacketCode
        {
            get
            {
                return ResponseCode.UseItem;
            }
        }

        /// <summary>
        /// スクリプトの数。
        /// </summary>
        public int Count
        {
            get
            {
                // Counts only the script array; the length of ActualValues is not consulted.
                return scriptIDs == null ? 0 : scriptIDs.Length;
            }
        }

        /// <summary>
        /// Keyで GameParameter.ScriptType を、Value で　ActualValues　を直接返す。
        /// 無効なindex の時は default 値を返す
        /// シンプルに結果を返すので、エラーチェック等行わない点に注意。
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public KeyValuePair<ScriptType, int> GetActualEffectPair( int _index )
        {
            // An index at or past Count yields the default pair, a default ScriptType with value
            // 0; for example, with two scripts, index 2 returns that default.
            if ( Count <= _index )
                return default(KeyValuePair<ScriptType,int>);

            // Reads both arrays at the same position, which relies on ActualValues being at least
            // as long as scriptIDs, as SetActualEffects guarantees.
            return new KeyValuePair<ScriptType, int>( scriptIDs[ _index ], ActualValues[ _index ] );
        }

        /// <summary>
        /// Keyで GameParameter.ScriptType を、Value で　ActualValues　を直接登録する
        /// このメソッドを通すことで、　ActualValues等を初期化するので、使用を推奨する。
        /// </summary>
        /// <param name="_effects"></param>
        public void SetActualEffects( KeyValuePair<ScriptType, int>[] _effects )
        {
            // Null or empty input returns early and leaves any arrays already set exactly as they
            // were, rather than clearing them.
            if( _effects == null )
                return;

            if ( _effects.Length == 0 )
                return;

            // Both arrays get the same length, so every index of one has a partner in the other;
            // three effects give two arrays of three.
            scriptIDs = new ScriptType[ _effects.Length ];
            ActualValues = new int[ _effects.Length ];

            // The ScriptIDs property returns the scriptIDs field just allocated, so the loop runs
            // once per entry in _effects.
            for ( int i = 0; i < ScriptIDs.Length; i++ )
            {
                scriptIDs[i] = _effects[ i ].Key;
                ActualValues[ i ] = _effects[ i ].Value;
            }
        }

    }
}
