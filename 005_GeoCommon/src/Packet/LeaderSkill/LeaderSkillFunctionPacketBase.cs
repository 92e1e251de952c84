using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet.LeaderSkill {
	/// <summary>
	/// リーダースキルのパケットの抽象クラス
	/// </summary>
	[PacketAutoSerialize]
	public abstract class LeaderSkillFunctionPacketBase : PacketContainerBase {

		/// <summary>
		/// リーダースキルのコマンドタイプ
		/// </summary>
		public abstract LeaderSkillCommandType Command { get; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LeaderSkillFunctionPacketBase() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters">初期化用パケット</param>
		public LeaderSkillFunctionPacketBase(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
