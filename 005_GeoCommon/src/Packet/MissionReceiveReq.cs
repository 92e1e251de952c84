/*
 * Builds the request to take on a mission, carrying the mission ID, the number of joining players
 * and a field ID marked obsolete. All three values are required keys, always written by GetPacket
 * and read back by SetValue, so the obsolete field still has to be present in the dictionary. The
 * default constructor fills in one player and mission ID 0.
 */
namespace Geo.Common.Packet
{
	using System;
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッション受注依頼.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionReceiveReq : RetryableRequestPacketBase
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : byte
		{
			MissionId = 0,
			JoinPlayersNumber = 1,
			/// <summary>
			/// This code is still read and written even though the property is marked Obsolete, so
			/// dropping it changes what SetValue expects to find.
			/// </summary>
			EntrantToFieldId = 2,
		}

		/// <summary>ジョインプレイヤーＩＤ条件の最大</summary>
		public const int JOIN_PLAYERS_NUM_MAX = 1;

		/// <summary>無効なミッションID</summary>
		public const int InvalidMissionId = 0;

		/// <summary>
		/// パケットコード
		/// </summary>
		public override RequestCode PacketCode
		{
			get { return RequestCode.MissionReceive; }
		}

		/// <summary>
		/// ミッションID
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.MissionId, IsOptional=false)]
		public int MissionId { get; set; }

		/// <summary>
		/// 参加プレイヤー人数
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.JoinPlayersNumber, IsOptional=false)]
		public int JoinPlayersNumber { get; set; }

		/// <summary>
		/// ミッション受注を依頼する対象のフィールド再利用ID
		/// </summary>
		[Obsolete("FieldSetIdへ移行するため廃止します")]
		[PacketParameter(Code = (byte)ParameterCode.EntrantToFieldId, IsOptional=false)]
		public int EntrantToFieldId { get; set; }

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Each key must be present and hold a boxed int. The reads run in order, so a failure
			// on a later key leaves the earlier properties already assigned.
			this.MissionId = (Int32)parameters[(byte)ParameterCode.MissionId];
			this.JoinPlayersNumber = (Int32)parameters[(byte)ParameterCode.JoinPlayersNumber];
			this.EntrantToFieldId = (Int32)parameters[(byte)ParameterCode.EntrantToFieldId];

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			parameters[(byte)ParameterCode.MissionId] = this.MissionId;
			parameters[(byte)ParameterCode.JoinPlayersNumber] = this.JoinPlayersNumber;
			parameters[(byte)ParameterCode.EntrantToFieldId] = this.EntrantToFieldId;

			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionReceiveReq() : base() 
		{
			// JOIN_PLAYERS_NUM_MAX is 1, so a default request is for a single player.
			this.JoinPlayersNumber = JOIN_PLAYERS_NUM_MAX;

			// ミッションIDは必ず設定しないとエラーになる
			this.MissionId = InvalidMissionId;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionReceiveReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
