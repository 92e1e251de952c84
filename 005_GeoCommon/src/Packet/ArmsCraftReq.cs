/*
 * Craft request naming a recipe by int id and a flag for paying with virtual money, both sent as
 * required keys 0 and 1; the two-argument constructor sets both.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 武具製作リクエスト: レシピと、仮想通貨で支払うかどうか。
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsCraftReq : RequestPacketBase
    {
        /// <summary>
        /// RecipeId is pinned to 0 and IsUseVirtualMoney follows as 1. The receiving side reads the
        /// same numbers, so keep this order.
        /// </summary>
        private enum ParameterCode : byte
        {
            RecipeId = 0,
            IsUseVirtualMoney,
        }

        public override RequestCode PacketCode { get { return RequestCode.ArmsCraft; } }

        [PacketParameter(Code = (byte)ParameterCode.RecipeId, IsOptional = false)]
        public int RecipeId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.IsUseVirtualMoney, IsOptional = false)]
        public bool IsUseVirtualMoney { get; set; }

        public ArmsCraftReq() : base()
        {
        }

        public ArmsCraftReq(int _recipe_id, bool _is_use_virtual_money) : base()
        {
            this.RecipeId = _recipe_id;
            this.IsUseVirtualMoney = _is_use_virtual_money;
        }

        public ArmsCraftReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
