using Garnorex.Photon.Packet;
using System.Collections.Generic;
using System.ComponentModel;

namespace Geo.Common.Packet.LeaderSkill.Request {
	/// <summary>
	/// リーダースキルの使用テーブルを選択するリクエスト
	/// </summary>
	[PacketAutoSerialize]
	public class ChooseLeaderSkillTableReq : LeaderSkillFunctionPacketBase {

		/// <summary>
		/// パケットのパラメーターコード
		/// </summary>
		private enum ParameterCode {
			/// <summary>
			/// Its only key is TableId = 0. It lives in the nested dictionary, apart from the outer
			/// request's keys.
			/// </summary>
			TableId,
		}

		/// <summary>
		/// リーダースキルのコマンドタイプ
		/// </summary>
		public override LeaderSkillCommandType Command {
			// A fixed command, so wrapping this in LeaderSkillReq always tags it as ChooseTable.
			get { return LeaderSkillCommandType.ChooseTable; }
		}

		private byte tableId;
		/// <summary>
		/// 選択するTableのId
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.TableId)]
		public byte TableId {
			// A table id outside the byte range 0–255 cannot be expressed.
			get { return this.tableId; }
			set { this.tableId = value; }
		}

		/// <summary>
		/// 初期化用コンストラクタ
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public ChooseLeaderSkillTableReq() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="tableId">選択するTableのId</param>
		public ChooseLeaderSkillTableReq(byte tableId) {
			this.TableId = tableId;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters">初期化用のデータ</param>
		public ChooseLeaderSkillTableReq(Dictionary<byte, object> parameters)
			: base(parameters) {
		}

		/// <summary>
		/// Dictionaryからポートを設定
		/// </summary>
		/// <param name="parameters">Dictionary形式のパケット</param>
		/// <returns>変換は成功したらtrue失敗したらfalse</returns>
		public override bool SetValue(Dictionary<byte, object> parameters) {
			// The value must be boxed as a byte; a boxed int makes this cast throw. A missing key
			// also throws.
			this.TableId = (byte)parameters[(byte)ParameterCode.TableId];
			return true;
		}

		/// <summary>
		/// Dictionary形式に変換したパケットを取得
		/// </summary>
		/// <returns>生成されたパケット</returns>
		public override Dictionary<byte, object> GetPacket() {
			var value = new Dictionary<byte, object>();
			value[(byte)ParameterCode.TableId] = this.TableId;
			return value;
		}
	}
}
