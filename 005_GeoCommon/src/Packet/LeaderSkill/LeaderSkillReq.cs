/*
 * Carries one leader-skill sub-packet inside a request. The constructor that takes a
 * LeaderSkillFunctionPacketBase copies its Command and its GetPacket dictionary. GetPacket nests
 * that dictionary under its own key. On receipt, SetValue restores both so CreateFunctionPacket<T>
 * can rebuild the typed packet. For ChooseLeaderSkillTableReq(3) the outer dictionary is {0:
 * ChooseTable, 1: {0: 3}}.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;
using System.ComponentModel;

namespace Geo.Common.Packet.LeaderSkill {
	/// <summary>
	/// リーダースキルのリクエストパケット
	/// </summary>
	[PacketAutoSerialize]
	public class LeaderSkillReq : RequestPacketBase {
		/// <summary>
		/// パケットのパラメーターコード
		/// </summary>
		private enum ParameterCode : byte {
			/// <summary>
			/// Key 0 holds the command. The receiver reads it to choose the type argument for
			/// CreateFunctionPacket, since nothing here checks that the two agree.
			/// </summary>
			CommandType,
			PacketParamter
		}

		/// <summary>
		/// リクエストを識別するコードを取得する
		/// </summary>
		public override RequestCode PacketCode {
			get { return RequestCode.LeaderSkill; }
		}

		private LeaderSkillCommandType command;
		/// <summary>
		/// コマンドタイプ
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
		/// LeaderSkillの個別パケットを生成する
		/// </summary>
		/// <typeparam name="T">生成するLeaderSkillパケットのType</typeparam>
		/// <returns>生成したパケット</returns>
		public T CreateFunctionPacket<T>()	where T : LeaderSkillFunctionPacketBase, new()
		{
			T packet = new T();
			packet.SetValue(this.PacketParamter);
			return packet;
		}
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
		public LeaderSkillReq() { }

		/// <summary>
		/// 初期化用コンストラクタ
		/// </summary>
		/// <param name="packet">送信する個別パケット</param>
		public LeaderSkillReq(LeaderSkillFunctionPacketBase packet) {
			// Command comes from the inner packet's own override, so the outer tag matches the
			// packet that was wrapped. A null packet throws NullReferenceException here.
			this.Command = packet.Command;
			this.PacketParamter = packet.GetPacket();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_parameters">初期化用のデータ</param>
		public LeaderSkillReq(Dictionary<byte, object> _parameters)
			: base(_parameters) {
		}

		/// <summary>
		/// Dictionaryからポートを設定
		/// </summary>
		/// <param name="parameters">Dictionary形式のパケット</param>
		/// <returns>変換は成功したらtrue失敗したらfalse</returns>
		public override bool SetValue(Dictionary<byte, object> parameters) {
			// Both keys are required. A missing one throws KeyNotFoundException and a value of
			// another type throws InvalidCastException, so true is the only result this method
			// returns.
			this.Command = (LeaderSkillCommandType)parameters[(byte)ParameterCode.CommandType];
			this.PacketParamter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.PacketParamter];
			return true;
		}

		/// <summary>
		/// Dictionary形式に変換したパケットを取得
		/// </summary>
		/// <returns>生成したパケット</returns>
		public override Dictionary<byte, object> GetPacket() {
			var value = new Dictionary<byte, object>();
			value[(byte)ParameterCode.CommandType] = this.Command;
			// The inner dictionary is placed by reference, not copied, so changing it after this
			// call also changes the returned dictionary.
			value[(byte)ParameterCode.PacketParamter] = this.PacketParamter;
			return value;
		}
	}
}
