/*
 * Carries the server's reply to an arms craft request as a byte-keyed parameter dictionary.
 * Constructors build three reply shapes: a success carrying the created item, a reply listing the
 * master IDs of missing materials, and a bare result code. GetPacket writes each field under its
 * ParameterCode key, leaving out the item and material lists when they are null. SetValue reads
 * back only the keys it finds. ResultCode only says whether the request was handled, and
 * CraftItemResult separately gives the craft outcome, so a Success result can come with a Failure
 * craft.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    ///     武具クラフト結果
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsCraftRes : ResponsePacketBase
    {
        #region enum
        /// <summary>
        ///     結果コード
        /// </summary>
        public enum ResultCode : byte
        {
            /// <summary>成功. ※武具クラフトの成功とは違うので注意</summary>
            Success = 0x00,
            /// <summary>パラメータが不正です</summary>
            InvalidParameter,
            /// <summary>インベントリがいっぱいです</summary>
            InventoryFull,
            /// <summary>虹金が足りません</summary>
            NotEnoughTaldavexCredit,
            /// <summary>クラフトに必要な素材の数が足りません</summary>
            NotEnoughMaterial,
            /// <summary>ゲーム内通貨が足りません</summary>
            NotEnoughVirtualMoney,
            /// <summary>任務をクリアしていません</summary>
            NotClearedMission,
            /// <summary>不明なエラー</summary>
            UnknownError,
            // No answer has been read into the packet: no result code means that, so it is a
            // value of the client's own.
            WAIT_RESPONSE = 8,
        }

        /// <summary>
        ///     ゲームパラメータ用コード
        /// </summary>
        enum ParameterCode : byte
        {
            /// <summary>クラフトを行うのに使用したレシピのID. (Int)</summary>
            RecipeId = 0,
            /// <summary>作成できたアイテムのパラメータリスト. (Dictionary)</summary>
            Item = 1,
            /// <summary>素材不足時に不足した素材のマスターIdリスト. (Int[])</summary>
            LostMaterials = 2,
            /// <summary>クラフトにより生成されたアイテムが配置されたインベントリの種類 (InventoryType)</summary>
            InventoryType = 3,
            /// <summary>リクエスト結果情報. ResultCode参照.(Byte)</summary>
            Result = 4,
            /// <summary>詳細クラフト結果. CraftItemResult参照.(Byte)</summary>
            CraftItemResult = 5,
        }

        /// <summary>
        ///     作成結果コード
        /// </summary>
        public enum CraftItemResult : byte
        {
            /// <summary>失敗</summary>
            Failure = 0x00,
            /// <summary>成功</summary>
            Success = 1,
            /// <summary>大成功</summary>
            GreatSuccess = 2,
            /// <summary>大成功 + スキルをセットするためのサーバー時間制限付きユリティ武具を作る</summary>
            GreatSuccessWithSelectArmsSkill = 3,
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        ///     インスタンスの初期化を行います
        /// </summary>
        public ArmsCraftRes() : base() { }

        /// <summary>
        ///     成功時のパケットを作成します
        /// </summary>
        public ArmsCraftRes(int _recipe_id, CraftItemResult _item_result, InventoryType _dst_inventory, ItemPacketParameter _new_item)
        {
            // Result is forced to Success here whatever the craft outcome was.
            // LostMaterialItemMasterIds stays null, so GetPacket leaves the LostMaterials key out.
            this.RecipeId = _recipe_id;
            this.Result = ResultCode.Success;
            this.ItemResult = _item_result;
            this.InventoryType = _dst_inventory;
            // The item is turned into its dictionary form once, here. A null item leaves
            // NewItemParameter null, and GetPacket then leaves the Item key out.
            this.NewItemParameter = (_new_item == null ? null : _new_item.GetPacket());
        }

        /// <summary>
        ///     素材不足時に不足している素材リストを渡すパケットを作成します
        /// </summary>
        public ArmsCraftRes(int _recipe_id, ArmsCraftRes.CraftItemResult _item_result, int[] _lost_material_item_master_ids)
        {
            this.RecipeId = _recipe_id;
            // A material shortage still counts as Success at the request level. The shortage is
            // told by the non-null LostMaterialItemMasterIds, while InventoryType keeps its
            // default and NewItemParameter stays null.
            this.Result = ArmsCraftRes.ResultCode.Success;
            this.ItemResult = _item_result;
            this.LostMaterialItemMasterIds = _lost_material_item_master_ids;
        }

        /// <summary>
        ///     失敗時のパケットを作成します
        /// </summary>
        public ArmsCraftRes(ResultCode _result)
        {
            // Only the result is set. RecipeId stays 0 and ItemResult stays Failure (value 0), and
            // GetPacket still writes both alongside the error code.
            this.Result = _result;
        }

        /// <summary>
        ///     基底のコンストラクタを呼ぶだけ
        /// </summary>
        public ArmsCraftRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
        #endregion

        #region パケット変換
        /// <summary>
        ///     パケットのパラメータから値を設定します
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Every key is optional, and a missing key leaves its field unchanged. For example, a
            // dictionary holding only Result = InventoryFull leaves RecipeId at 0 on a fresh
            // instance. These are unboxing casts, so RecipeId must arrive as a boxed int: a boxed
            // long or byte throws InvalidCastException.
            if (parameters.ContainsKey((byte)ParameterCode.RecipeId))
            {
                this.RecipeId = (int)parameters[(byte)ParameterCode.RecipeId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Item))
            {
                // The nested dictionary is kept as is. NewItem wraps it into an
                // ItemPacketParameter only when it is read.
                this.NewItemParameter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.Item];
            }
            if (parameters.ContainsKey((byte)ParameterCode.LostMaterials))
            {
                this.LostMaterialItemMasterIds = (int[])parameters[(byte)ParameterCode.LostMaterials];
            }
            if (parameters.ContainsKey((byte)ParameterCode.InventoryType))
            {
                this.InventoryType = (InventoryType)parameters[(byte)ParameterCode.InventoryType];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Result))
            {
                // The enum casts accept either the boxed enum or a boxed byte, because both enums
                // have byte as their underlying type.
                this.Result = (ResultCode)parameters[(byte)ParameterCode.Result];
            }
            if (parameters.ContainsKey((byte)ParameterCode.CraftItemResult))
            {
                this.ItemResult = (CraftItemResult)parameters[(byte)ParameterCode.CraftItemResult];
            }
            // Returns true even when no keys were present.
            return true;
        }

        /// <summary>
        ///     送信用のパラメータを作成します
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            // RecipeId, InventoryType, Result and ItemResult are always written, even at their
            // default values. Only the two reference-typed fields are written conditionally.
            var packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.RecipeId] = this.RecipeId;
            if (this.NewItemParameter != null)
            {
                packet[(byte)ParameterCode.Item] = this.NewItemParameter;
            }
            if (this.LostMaterialItemMasterIds != null)
            {
                packet[(byte)ParameterCode.LostMaterials] = this.LostMaterialItemMasterIds;
            }
            // These three values are boxed as their enum types rather than as raw bytes, and
            // SetValue's casts accept that form.
            packet[(byte)ParameterCode.InventoryType] = this.InventoryType;
            packet[(byte)ParameterCode.Result] = this.Result;
            packet[(byte)ParameterCode.CraftItemResult] = this.ItemResult;
            return packet;
        }

        /// <summary>
        ///     パケットコード
        /// </summary>
        public override ResponseCode PacketCode { get { return ResponseCode.ArmsCraft; } }
        #endregion

        #region パラメータ
        /// <summary>
        /// The attribute ties the property to the same key that GetPacket and SetValue use by hand.
        /// If either side changes, both must be kept matching.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.RecipeId, IsOptional = true)]
        public int RecipeId { get { return m_RecipeId; } set { m_RecipeId = value; } }
        /// <summary>
        /// 「クラフトを行うのに使用したレシピのID」用のワーク変数
        /// </summary>
        private int m_RecipeId;

        /// <summary>
        /// The raw dictionary is hidden from editor completion. Callers are meant to read NewItem,
        /// which wraps this dictionary.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Item, IsOptional = true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Dictionary<byte, object> NewItemParameter { get { return m_NewItemParameter; } set { m_NewItemParameter = value; } }
        /// <summary>
        /// 「作成できたアイテムのパラメータリスト」用のワーク変数
        /// </summary>
        private Dictionary<byte, object> m_NewItemParameter;

        [PacketParameter(Code = (byte)ParameterCode.LostMaterials, IsOptional = true)]
        public int[] LostMaterialItemMasterIds { get { return m_LostMaterials; } set { m_LostMaterials = value; } }
        /// <summary>
        /// 「不足した素材のマスターIdリスト」用のワーク変数
        /// </summary>
        private int[] m_LostMaterials;

        [PacketParameter(Code = (byte)ParameterCode.InventoryType, IsOptional = true)]
        public InventoryType InventoryType { get { return m_InventoryType; } set { m_InventoryType = value; } }
        /// <summary>
        /// 「クラフトにより生成されたアイテムが配置されたインベントリの種類」用のワーク変数
        /// </summary>
        private InventoryType m_InventoryType;

        /// <summary>
        /// On a new instance this reads Success, because the field defaults to 0. No code here ever
        /// assigns WAIT_RESPONSE.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
        public ResultCode Result { get { return m_Result; } set { m_Result = value; } }
        /// <summary>
        /// 「リクエスト結果情報」用のワーク変数
        /// </summary>
        private ResultCode m_Result;

        /// <summary>
        /// Defaults to Failure (0) unless a constructor or SetValue sets it.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.CraftItemResult, IsOptional = true)]
        public CraftItemResult ItemResult { get { return m_ItemResult; } set { m_ItemResult = value; } }
        /// <summary>
        /// 「詳細クラフト結果」用のワーク変数
        /// </summary>
        private CraftItemResult m_ItemResult;

        /// <summary>
        /// Builds a new ItemPacketParameter on every access rather than caching one, and returns
        /// null when no item dictionary is held.
        /// </summary>
        public ItemPacketParameter NewItem { get { return (NewItemParameter == null ? null : new ItemPacketParameter(NewItemParameter)); } }
        #endregion
    }
}
