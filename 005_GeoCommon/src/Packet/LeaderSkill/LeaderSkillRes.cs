/*
 * Mirrors the leader-skill request for the reply direction. A LeaderSkillFunctionPacketBase is
 * flattened into a command plus its parameter dictionary, sent under keys 0 and 1, and restored by
 * SetValue. Unlike the request, it offers no helper that rebuilds the typed packet. The receiver
 * passes PacketParamter to the SetValue of a packet chosen by Command.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;
using System.ComponentModel;

namespace Geo.Common.Packet.LeaderSkill {

	/// <summary>
	/// リーダースキルのレスポンスパケット
	/// </summary>
	[PacketAutoSerialize]
	public class LeaderSkillRes : ResponsePacketBase {
		/// <summary>
		/// パケットのパラメーターコード
		/// </summary>
		private enum ParameterCode : byte {
			/// <summary>
			/// Reordering these members changes the byte keys used by both SetValue and GetPacket.
			/// </summary>
			CommandType,
			PacketParamter
		}

		/// <summary>
		/// リクエストを識別するコードを取得する
		/// </summary>
		public override ResponseCode PacketCode {
			get { return ResponseCode.LeaderSkill; }
		}

		private LeaderSkillCommandType command;
		/// <summary>
		/// リーダースキル用コマンド
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.CommandType)]
		public LeaderSkillCommandType Command {
			get { return this.command; }
			set { this.command = value; }
		}

		/// <summary>
		/// 個別の処理ように作成したDictionary
		/// </summary>
		private Dictionary<byte, object> paramter;
		/// <summary>
		/// 個別パケット用パラメーター
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.PacketParamter)]
		public Dictionary<byte, object> PacketParamter {
			get { return this.paramter; }
			set { this.paramter = value; }
		}

		/// <summary>
		/// 初期化用コンストラクタ
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public LeaderSkillRes() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="packet">レスポンスに設定する個別パケット</param>
		public LeaderSkillRes(LeaderSkillFunctionPacketBase packet) {
			// Only the dictionary that GetPacket returns now is kept; the packet object itself is
			// not referenced afterwards.
			this.Command = packet.Command;
			this.PacketParamter = packet.GetPacket();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_parameters">初期化用のデータ</param>
		public LeaderSkillRes(Dictionary<byte, object> _parameters)
			: base(_parameters) {
		}

		/// <summary>
		/// Dictionaryからポートを設定
		/// </summary>
		/// <param name="parameters">Dictionary形式のパケット</param>
		/// <returns>変換は成功したらtrue失敗したらfalse</returns>
		public override bool SetValue(Dictionary<byte, object> parameters) {
			// Both keys must be present; a missing one throws KeyNotFoundException instead of
			// returning false.
			this.Command = (LeaderSkillCommandType)parameters[(byte)ParameterCode.CommandType];
			this.PacketParamter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.PacketParamter];
			return true;
		}

		/// <summary>
		/// Dictionary形式に変換したパケットを取得
		/// </summary>
		/// <returns>生成したパケット</returns>
		public override Dictionary<byte, object> GetPacket() {
			// Builds a fresh outer dictionary on each call, while the nested PacketParamter
			// dictionary is placed by reference.
			var value = new Dictionary<byte, object>();
			value[(byte)ParameterCode.CommandType] = this.Command;
			value[(byte)ParameterCode.PacketParamter] = this.PacketParamter;
			return value;
		}
	}
}
