/*
 * Carries the reply to a dismantle request: a result code plus two parallel arrays, where index i
 * of the master IDs matches index i of the amounts. CreateSuccessPacket builds a success reply
 * only when both arrays are present and the same length, and otherwise falls back to an
 * UnknownError reply. GetPacket always writes Result and writes each array only when it is
 * non-null. GetDismantleItems pairs the arrays back into DismantleItem objects when the reply is
 * read.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 武具分解コマンド受信パケット
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsDismantleRes : ResponsePacketBase
    {
        #region enum
        /// <summary>
        /// 結果コード
        /// </summary>
        public enum ResultCode : byte
        {
            /// <summary>成功</summary>
            Success = 0x00,
            /// <summary>アイテム解体エラー : 武具以外のアイテムは解体できません</summary>
            IsEquipItem,
            /// <summary>アイテム解体エラー : 無効な解体アイテムです</summary>
            InvalidDismantleItem,
            /// <summary>アイテム解体エラー : インベントリがいっぱいです</summary>
            InventoryFull,
            /// <summary>アイテム生成エラー : 虹金が不足しています</summary>
            NotEnoughTaldavexCredit,
            /// <summary>アイテム存在エラー : 武具が見つかりません</summary>
            CanNotFoundItem,
            /// <summary>不明なエラー</summary>
            UnknownError,
            // No answer has been read into the packet: no result code means that, so it is a
            // value of the client's own.
            WAIT_RESPONSE = 7,
        }

        /// <summary>
        /// ゲームパラメータ用コード
        /// </summary>
        enum ParameterCode : byte
        {
            /// <summary>応答結果コード．ResultCode参照．(Byte)</summary>
            Result = 0,
            /// <summary>素材として入手できるアイテムのマスタID，配列．(Int[])</summary>
            ItemMasterIds = 1,
            /// <summary>↑の入手個数，配列．(Int[])</summary>
            ItemAmounts = 2,
        }
        #endregion

        #region パケットパラメータ
        /// <summary>
        /// 応答結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
        public ResultCode Result { get { return m_Result; } set { m_Result = value; } }
        /// <summary>
        /// 応答結果用のワーク変数
        /// </summary>
        private ResultCode m_Result;

        /// <summary>
        /// 素材アイテムのマスタID配列
        /// </summary>
        [PacketParameter(Code = (Byte)ParameterCode.ItemMasterIds, IsOptional = true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int[] ItemMasterIds { get { return m_ItemMasterIds; } set { m_ItemMasterIds = value; } }
        /// <summary>
        /// 素材アイテムのマスタID配列用のワーク変数
        /// </summary>
        private int[] m_ItemMasterIds;

        /// <summary>
        /// ↑の配列のアイテムの個数
        /// </summary>
        [PacketParameter(Code = (Byte)ParameterCode.ItemAmounts, IsOptional = true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int[] Amounts { get { return m_Amounts; } set { m_Amounts = value; } }
        /// <summary>
        /// 上記個数用のワーク変数
        /// </summary>
        private int[] m_Amounts;
        #endregion

        #region パケット変換
        /// <summary>
        /// パケットのパラメータから値を設定します
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Each key is optional. A reply holding only Result leaves both arrays null, so
            // GetDismantleItems returns null.
            if (parameters.ContainsKey((byte)ParameterCode.Result))
            {
                this.Result = (ResultCode)parameters[(byte)ParameterCode.Result];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ItemMasterIds))
            {
                // The arrays must arrive as int[] exactly. Unboxing casts do not convert other
                // element types.
                this.ItemMasterIds = (int[])parameters[(byte)ParameterCode.ItemMasterIds];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ItemAmounts))
            {
                this.Amounts = (int[])parameters[(byte)ParameterCode.ItemAmounts];
            }
            return true;
        }

        /// <summary>
        /// 送信用のパラメータを作成します
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            // Result is always written, so even an error reply carries at least this one key.
            packet[(byte)ParameterCode.Result] = this.Result;
            // The two arrays are checked separately, so a packet can carry one array without the
            // other. The reading side rejects that case in GetDismantleItems.
            if (this.ItemMasterIds != null)
            {
                packet[(byte)ParameterCode.ItemMasterIds] = this.ItemMasterIds;
            }
            if (this.Amounts != null)
            {
                packet[(byte)ParameterCode.ItemAmounts] = this.Amounts;
            }
            return packet;
        }

        /// <summary>
        /// パケットコード
        /// </summary>
        public override ResponseCode PacketCode { get { return ResponseCode.ArmsDismantle; } }
        #endregion

        /// <summary>
        /// ドロップアイテム情報
        /// </summary>
        public class DismantleItem
        {
            /// <summary>アイテムマスターID</summary>
            public readonly int ItemMasterId;
            /// <summary>ドロップ数</summary>
            public readonly int Amount;

            /// <summary>
            /// インスタンスの初期化
            /// </summary>
            /// <param name="_item_master_id">ドロップアイテムのマスターID</param>
            /// <param name="_amount">ドロップ数</param>
            public DismantleItem(int _item_master_id, int _amount)
            {
                // Plain immutable pair: once built, neither value can change.
                this.ItemMasterId = _item_master_id;
                this.Amount = _amount;
            }
        }

        /// <summary>
        /// ドロップアイテムリストを返す
        /// </summary>
        public DismantleItem[] GetDismantleItems
        {
            get
            {
                // Returns null rather than an empty array when either array is missing. This
                // happens on every error reply built by the result-code constructor.
                if (null == this.ItemMasterIds || null == this.Amounts)
                {
                    return null;
                }
                else if (this.ItemMasterIds.Length != this.Amounts.Length)
                {
                    return null;
                }

                // Example: IDs {10, 20} with amounts {1, 5} give two items, (10, 1) and (20, 5).
                // Two empty arrays give an empty array, not null.
                DismantleItem[] itemList = new DismantleItem[this.ItemMasterIds.Length];
                for (int i = 0; i < itemList.Length; i++)
                {
                    itemList[i] = new DismantleItem(this.ItemMasterIds[i], this.Amounts[i]);
                }
                return itemList;
            }
        }

        #region コンストラクタ
        /// <summary>
        /// 初期化用コンストラクタ
        /// </summary>
        public ArmsDismantleRes() : base() { }

        /// <summary>
        /// 失敗時のパケットの初期化を行う
        /// </summary>
        /// <param name="_result">結果</param>
        public ArmsDismantleRes(ResultCode _result)
            : base()
        {
            // The arrays stay null, so GetPacket emits only the Result key.
            this.Result = _result;
        }

        /// <summary>
        /// パケット中のパラメータからインスタンスを初期化します
        /// </summary>
        public ArmsDismantleRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// 成功時のパケットの初期化を行う
        /// </summary>
        /// <param name="_item_master_ids">入手アイテムのマスターID配列</param>
        /// <param name="_amounts">↑に対応するアイテム個数</param>
        public static ArmsDismantleRes CreateSuccessPacket(int[] _item_master_ids, int[] _amounts)
        {
            // The same pairing rule as GetDismantleItems, checked on the sending side. For
            // example, IDs {10} with amounts {} fails here.
            if (null == _item_master_ids ||
                null == _amounts ||
                _item_master_ids.Length != _amounts.Length
                )
            {
                // Bad input is reported to the client as UnknownError with no arrays, instead of
                // being thrown.
                return new ArmsDismantleRes(ResultCode.UnknownError);
            }

            // The caller's arrays are stored by reference, so later changes to them show up in the
            // packet.
            return new ArmsDismantleRes()
            {
                Result = ResultCode.Success,
                ItemMasterIds = _item_master_ids,
                Amounts = _amounts,
            };
        }
        #endregion
    }
}
