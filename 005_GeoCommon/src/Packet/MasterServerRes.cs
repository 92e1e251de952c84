/*
 * Carries the master server's response as a byte-keyed parameter dictionary. SetValue reads
 * whichever optional entries are present and turns each nested dictionary into one of the three
 * sub-result objects. GetPacket writes them back, putting each sub-result's own GetPacket output
 * under its code. Command is always written, while the packet ID and each sub-result are written
 * only when non-null, so a receiver sees only the parts the sender filled in.
 */
namespace Geo.Common.Packet
{
	using System;
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// マスターサーバ通信、レスポンス.
	/// </summary>
	[PacketAutoSerialize]
	public class MasterServerRes : ResponsePacketBase, IMasterServerPacket
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : int
		{
			/// <summary>
			/// Every code is cast to byte on use, so each value must stay within 0 to 255 and be
			/// unique; a duplicate would make two properties share one dictionary slot.
			/// </summary>
			Command = 0,
			SelectFreeServer = 1,
			SelectServer = 2,
			PacketId = 3,
			ServerList = 4,
		}

		/// <summary>
		/// パケットコード
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.MasterServer; }
		}

		/// <summary>
		/// 要求.
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.Command, IsOptional = true)]
		public MasterServerCommandType Command { get; set; }

		/// <summary>
		/// パケットID.
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.PacketId, IsOptional = true)]
		public short? PacketId { get; set; }

		/// <summary>
		/// 空きサーバー選択結果.
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.SelectFreeServer, IsOptional = true)]
		public SelectFreeGameServerRes SelectFreeGameServerRes { get; set; }

		/// <summary>
		/// サーバー直接指定結果.
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.SelectServer, IsOptional = true)]
		public SelectGameServerRes SelectGameServerRes { get; set; }

		/// <summary>
		/// サーバー一覧結果.
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.ServerList, IsOptional = true)]
		public GameServerListRes GameServerListRes { get; set; }

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Each key is optional. An absent key leaves the property at its current value rather
			// than clearing it, and the method returns true whichever keys were found.
			if(parameters.ContainsKey((byte)ParameterCode.Command))
			{
				this.Command = (MasterServerCommandType)parameters[(byte)ParameterCode.Command];
			}
			if(parameters.ContainsKey((byte)ParameterCode.PacketId))
			{
				// The unboxing cast needs a boxed short; a boxed int under this key would throw
				// InvalidCastException. GetPacket stores the short? value, which boxes as a short,
				// so its own output reads back.
				this.PacketId = (Int16)parameters[(byte)ParameterCode.PacketId];
			}
			if(parameters.ContainsKey((byte)ParameterCode.SelectFreeServer))
			{
				// The entry must be a nested byte-keyed dictionary, the shape the sub-result's
				// GetPacket produces on the sending side.
				this.SelectFreeGameServerRes = new SelectFreeGameServerRes((Dictionary<byte, object>)parameters[(byte)ParameterCode.SelectFreeServer]);
			}
			if(parameters.ContainsKey((byte)ParameterCode.SelectServer))
			{
				this.SelectGameServerRes = new SelectGameServerRes((Dictionary<byte, object>)parameters[(byte)ParameterCode.SelectServer]);
			}
			if(parameters.ContainsKey((byte)ParameterCode.ServerList))
			{
				this.GameServerListRes = new GameServerListRes((Dictionary<byte, object>)parameters[(byte)ParameterCode.ServerList]);
			}

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			// Command has no null or presence check, so a response whose command was never set is
			// sent with the enum's default value.
			parameters[(byte)ParameterCode.Command] = this.Command;
			// Null means no ID, and the key is then left out, so the receiver's SetValue keeps
			// whatever PacketId it already had.
			if(this.PacketId != null)
			{
				parameters[(byte)ParameterCode.PacketId] = this.PacketId;
			}

			if(this.SelectFreeGameServerRes != null)
			{
				parameters[(byte)ParameterCode.SelectFreeServer] = this.SelectFreeGameServerRes.GetPacket();
			}

			if(this.SelectGameServerRes != null)
			{
				parameters[(byte)ParameterCode.SelectServer] = this.SelectGameServerRes.GetPacket();
			}
			
			if(this.GameServerListRes != null)
			{
				parameters[(byte)ParameterCode.ServerList] = this.GameServerListRes.GetPacket();
			}
			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MasterServerRes() : base() 
		{
		}

		/// <summary>
		/// パラメタ有りのコンストラクタ
		/// </summary>
		public MasterServerRes(MasterServerCommandType command) : base()
		{
			this.Command = command;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MasterServerRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
