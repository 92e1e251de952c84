using System.Linq;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// エンティティを Lookup するパケットの抽象クラス
	/// </summary>
	public abstract class LookupEntityPacketBase : Geo.Common.Packet.PacketContainerBase
	{
		/// <summary>
		/// 変換したい対象の名前
		/// </summary>
		public abstract LookUpEntityType Entity { get; }
		/// <summary>
		/// どちらからどちらに変換してほしいのか
		/// </summary>
		public abstract LookUpResolveType Resolve { get; }
	}
}
