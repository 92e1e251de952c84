using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Mission rewards split by source; player and event rewards are arrays with one entry each.
    /// </summary>
    public interface IOrderRewardPacket
    {
        /// <summary>
        /// 基本報酬
        /// </summary>
        OrderRemuneration BasicRemuneration { get; }

        /// <summary>
        /// プレイヤ貢献ポイント報酬
        /// </summary>
        OrderPlayerRemuneration[] PlayerRemuneration { get; }

        /// <summary>
        /// ミッション中誰も死亡していない場合の報酬（「No Death」ボーナス）
        /// </summary>
        OrderRemuneration NoDeathRemuneration { get; }

        /// <summary>
        /// サブターゲット成功の報酬
        /// </summary>
        OrderRemuneration SubTargetRemuneration { get; }

        /// <summary>
        /// ミッションイベントルートの報酬
        /// </summary>
        OrderEventRemuneration[] EventRemuneration { get; }
    }
}
