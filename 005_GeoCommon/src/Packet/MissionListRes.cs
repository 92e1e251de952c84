/*
 * Carries the mission list response as three parallel arrays, one entry per mission for ID,
 * first-time flag and best rank, plus the ID of the mission now taken on.
 * IMissionDataPacketUtility builds the arrays from a collection of mission data and rebuilds that
 * collection from this packet, so entry i of each array describes the same mission. SetValue and
 * GetPacket move all four values through a byte-keyed dictionary in which every key is required.
 */
namespace Geo.Common.Packet
{
	using System;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.GameParameter;
	using Geo.Common.PacketCode;
	using Geo.Common.Packet.Utility;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッションリストの結果.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionListRes : ResponsePacketBase, IMissionDataPacket, IMissionStatusData
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// Each code is its own dictionary key; keeping them distinct keeps the four values in
			/// separate slots.
			/// </summary>
			MissionId = 0,
			FirstTimeReceive = 1,
			MaxRank = 2,
			ReceivingMissionId = 3,
		}

		/// <summary>無効なミッションID</summary>
		private const int INVALID_MISSION_ID = 0;

		/// <summary>
		/// パケットコード
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.MissionList; }
		}

		/// <summary>
		/// ミッションIDの配列データ
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameter(Code = (byte)ParameterCode.MissionId, IsOptional=false)]
		public int[] MissionIdPacket { get; set; }

		/// <summary>
		/// 初回受注の配列データ
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameter(Code = (byte)ParameterCode.FirstTimeReceive, IsOptional=false)]
		public bool[] IsFirstTimePacket { get; set; }

		/// <summary>
		/// 最高達成ランクの配列データ
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameter(Code = (byte)ParameterCode.MaxRank, IsOptional=false)]
		public MissionRank[] MaxRankPacket { get; set; }

		/// <summary>
		/// ミッションのリストを取得する
		/// </summary>
		public ReadOnlyCollection<IMissionSimpleData> GetMissionData()
		{
			// Passes this packet to the shared utility, so the list is rebuilt from the current
			// arrays on every call; nothing is cached in this class.
			return IMissionDataPacketUtility.CreateMissionData(this);
		}

		/// <summary>
		/// 受注中のミッションID
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.ReceivingMissionId, IsOptional=false)]
		public int ReceivingMissionId { get; set; }

		/// <summary>
		/// ミッションを受注中かを確認する
		/// </summary>
		/// <value><c>true</c> if is mission receiving; otherwise, <c>false</c>.</value>
		public bool IsMissionReceiving
		{
			get
			{
				// A value of 0 means no mission is taken on: for example, 0 gives false and 12
				// gives true.
				if(ReceivingMissionId == INVALID_MISSION_ID) { return false; }
				return true;
			}
		}

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// All four keys are required, and each cast must match the stored type exactly, for
			// example an int[] rather than an object[]. Otherwise KeyNotFoundException or
			// InvalidCastException escapes before true is returned.
			this.MissionIdPacket = (Int32[])parameters[(byte)ParameterCode.MissionId];
			this.IsFirstTimePacket = (Boolean[])parameters[(byte)ParameterCode.FirstTimeReceive];
			this.MaxRankPacket = (MissionRank[])parameters[(byte)ParameterCode.MaxRank];
			this.ReceivingMissionId = (Int32)parameters[(byte)ParameterCode.ReceivingMissionId];

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			// The arrays go in as they are. The receiver pairs them by index, so they must be kept
			// the same length.
			parameters[(byte)ParameterCode.MissionId] = this.MissionIdPacket;
			parameters[(byte)ParameterCode.FirstTimeReceive] = this.IsFirstTimePacket;
			parameters[(byte)ParameterCode.MaxRank] = this.MaxRankPacket;
			parameters[(byte)ParameterCode.ReceivingMissionId] = this.ReceivingMissionId;

			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionListRes() : base() 
		{
		}

		/// <summary>
		/// パラメータ付きのコンストラクタ
		/// </summary>
		public MissionListRes(ReadOnlyCollection<IMissionSimpleData> _datas) : base()
		{
			// Builds a temporary packet with the utility and copies only its three arrays; the
			// receiving ID is set separately below.
			var data = IMissionDataPacketUtility.CreatePacket(_datas);
			this.MissionIdPacket = data.MissionIdPacket;
			this.IsFirstTimePacket = data.IsFirstTimePacket;
			this.MaxRankPacket = data.MaxRankPacket;

			// ミッションの受注は現状はあり得ないので
			this.ReceivingMissionId = INVALID_MISSION_ID;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionListRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
