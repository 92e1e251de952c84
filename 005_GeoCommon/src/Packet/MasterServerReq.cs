/*
 * Builds requests sent with the MasterServer request code: a required command plus two optional
 * parts. PacketId is a nullable short and is written only when it has a value. SelectGameServerReq
 * is nested as its own GetPacket dictionary and rebuilt through its dictionary constructor.
 * SetValue and GetPacket use the same ContainsKey and null checks, so an absent optional part
 * stays absent on both sides.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// マスターサーバー用に利用するリクエスト。
	/// </summary>
	[PacketAutoSerialize]
	public class MasterServerReq : RequestPacketBase, IMasterServerPacket
	{
		#region enum

		/// <summary>
		/// 通信用パラメーターキー。
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// 要求コマンド種別。
			/// </summary>
			Command,

			/// <summary>
			/// 要求コマンド識別子。
			/// </summary>
			PacketId,

			/// <summary>
			/// ゲームサーバ指定リクエスト。
			/// </summary>
			SelectGameServerReq,
		}

		#endregion

		#region parameter

		/// <summary>
		/// 要求コマンド種別。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Command, IsOptional = false)]
		public MasterServerCommandType Command { get; set; }

		/// <summary>
		/// 要求コマンド識別子。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.PacketId, IsOptional = true)]
		public short? PacketId { get; set; }

		/// <summary>
		/// ゲームサーバ指定リクエスト。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.SelectGameServerReq, IsOptional = true)]
		public SelectGameServerReq SelectGameServerReq { get; set; }

		#endregion

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MasterServerReq()
			: base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MasterServerReq(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}


		#region Override.RequestPacketBase

		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			// The command key is required, and a missing one throws KeyNotFoundException.
			Command = (MasterServerCommandType)parameters[(byte)ParameterCode.Command];
			if (parameters.ContainsKey((byte)ParameterCode.PacketId)) {
				// The value must be a boxed short. An absent key leaves PacketId unchanged, which
				// is null on a new instance.
				PacketId = (short)parameters[(byte)ParameterCode.PacketId];
			}
			if (parameters.ContainsKey((byte)ParameterCode.SelectGameServerReq)) {
				// The nested request is rebuilt from its dictionary, not stored as a dictionary,
				// so it mirrors GetPacket's call to SelectGameServerReq.GetPacket.
				this.SelectGameServerReq = new SelectGameServerReq((Dictionary<byte, object>)parameters[(byte)ParameterCode.SelectGameServerReq]);
			}

			return true;
		}

		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.Command] = Command;
			if (PacketId != null) {
				// Boxing a short? that has a value stores a plain boxed short, so the receiving
				// (short) cast in SetValue succeeds.
				parameters[(byte)ParameterCode.PacketId] = PacketId;
			}
			if (this.SelectGameServerReq != null) {
				// The nested request is flattened to a dictionary so the outer packet holds only
				// dictionary-friendly values.
				parameters[(byte)ParameterCode.SelectGameServerReq] = this.SelectGameServerReq.GetPacket();
			}

			return parameters;
		}

		/// <summary>
		/// リクエストコードの確認。
		/// </summary>
		/// <value>リクエストコード</value>
		public override RequestCode PacketCode { get { return RequestCode.MasterServer; } }

		#endregion
	}
}
