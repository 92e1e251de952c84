/*
 * Login bonus response that delivers zero or more campaigns. Each Campaign object is flattened
 * into nine parallel arrays, one per field, with index i holding campaign i; GetPacket and
 * SetValue move these arrays across the wire. The constructor taking Campaign[] fills the arrays
 * from the objects, and the dictionary constructor rebuilds the Campaign objects from the arrays
 * once they are set. Start and end times travel as whole OLE Automation day numbers, so the time
 * of day is lost in transit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;


namespace Geo.Common.Packet
{
	/// <summary>
	/// ログインボーナス応答パケット
	/// </summary>
	[PacketAutoSerialize]
	public class LoginBonusRes : ResponsePacketBase
	{
		/// <summary>
		/// ボーナスタイプ
		/// </summary>
		public enum BonusType
		{
			/// <summary>
			/// These members take the numeric values 0 to 4 and are sent as ints in BonusTypes, so
			/// reordering them changes what the other side decodes.
			/// </summary>
			None = 0,
			Every,
			Unlimited,
			Restticted,
			Vip,
		}

		/// <summary>
		/// キャンペーン情報
		/// </summary>
		public class Campaign
		{
			/// <summary> キャンペーンID </summary>
			public int CampaignId { get; private set; }
			/// <summary> ボーナスタイプ </summary>
			public BonusType BonusType { get; private set; }
			/// <summary> テーブルID </summary>
			public int TableId { get; private set; }
			/// <summary> キャンペーン名 </summary>
			public string CampaignName { get; private set; }
			/// <summary> 開始時間 </summary>
			public DateTime StartTime { get; private set; }
			/// <summary> 終了時間  </summary>
			public DateTime EndTime { get; private set; }
			/// <summary> テーブル上での位置（初日からの相対位置）</summary>
			public Int16 TablePos { get; private set; }
			/// <summary> テーブル取得期間 </summary>
			public Int16 TableDay { get; private set; }
			/// <summary> キャラクターが取得した期間を反映したBitMap</summary>
			public Int32 RecvMap { get; private set; }

			/// <summary>
			/// キャンペーン情報を作成する
			/// </summary>
			/// <param name="campaignId">キャンペーンID</param>
			/// <param name="bonusType">ボーナスタイプ</param>
			/// <param name="tableId">テーブルID</param>
			/// <param name="campaignName">キャンペーン名</param>
			/// <param name="startTime">開始時間</param>
			/// <param name="endTime">終了時間</param>
			/// <param name="tablePos">テーブル上での位置（初日からの相対位置）</param>
			/// <param name="recvMap">取得済み期間</param>
			/// <param name="tableDay">テーブル取得期間</param>
			public Campaign(int campaignId, BonusType bonusType, int tableId, string campaignName, DateTime startTime, DateTime endTime, int tablePos, int recvMap, int tableDay)
			{
				this.CampaignId = campaignId;
				this.BonusType = bonusType;
				this.TableId = tableId;
				this.CampaignName = campaignName;
				this.StartTime = startTime;
				this.EndTime = endTime;
				// TablePos and TableDay are narrowed to Int16, so only values from -32768 to 32767
				// keep their value.
				this.TablePos = (Int16)tablePos;
				this.RecvMap = recvMap;
				this.TableDay = (Int16)tableDay;
			}
		}


		#region ParameterCode定義

		/// <summary>
		/// Members take implicit values 0 to 8 in declaration order and serve as the dictionary
		/// keys; RecvMaps is 7 and TableDays is 8, so moving a member moves its data to another
		/// key.
		/// </summary>
		public enum ParameterCode : byte
		{
			/// <summary>
			/// キャンペーンID
			/// </summary>
			CampaignIds = 0x00,
			/// <summary>
			/// ボーナスタイプ
			/// </summary>
			BonusTypes,
			/// <summary>
			/// テーブルID
			/// </summary>
			TableIds,
			/// <summary>
			/// キャンペーン名
			/// </summary>
			CampaignNames,
			/// <summary>
			/// 開始時間
			/// </summary>
			StartTimes,
			/// <summary>
			/// 終了時間
			/// </summary>
			EndTimes,
			/// <summary>
			/// テーブル上での位置（初日からの相対位置）
			/// </summary>
			TablePoss,
			/// <summary>
			/// 取得済み期間
			/// </summary>
			RecvMaps,
			/// <summary>
			/// テーブル取得期間
			/// </summary>
			TableDays
		}


		#endregion

		#region 変数定義

		/// <summary>キャンペーン情報の配列</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.CampaignIds, IsOptional = false)]
		public int[] CampaignIds { get; private set; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.BonusTypes, IsOptional = false)]
		public int[] BonusTypes { get; private set; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.TableIds, IsOptional = false)]
		public int[] TableIds { get; private set; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.CampaignNames, IsOptional = false)]
		public string[] CampaignNames { get; private set; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.StartTimes, IsOptional = false)]
		public int[] StartTimes { get; private set; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.EndTimes, IsOptional = false)]
		public int[] EndTimes { get; private set; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.TablePoss, IsOptional = false)]
		public Int16[] TablePoss { get; private set; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.TableDays, IsOptional = false)]
		public Int16[] TableDays{ get; private set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameterAttribute(Code = (byte)ParameterCode.RecvMaps, IsOptional = false)]
		public Int32[] RecvMaps { get; private set; }
		/// <summary>
		/// Not tagged as a packet parameter: it is derived from the arrays rather than sent, and
		/// only the two non-default constructors set it.
		/// </summary>
		public Campaign[] Campaigns { get; private set; }
		/// <summary>
		/// True when the response holds at least one campaign.
		/// </summary>
		public bool IsLucky { get { return Campaigns.Length > 0; } }

		#endregion


		#region コントラクタ

		/// <summary>
		/// デフォルトのコントラクタ。必須
		/// </summary>
		public LoginBonusRes()
		{ 
		}
		public LoginBonusRes(Campaign[] camps)
		{
			this.Campaigns = camps;

			// camps must be non-null; an empty array yields nine empty arrays and makes IsLucky
			// false.
			int len = camps.Length;

			this.CampaignIds = new int[len];
			this.BonusTypes = new int[len];
			this.TableIds = new int[len];
			this.CampaignNames = new string[len];
			this.StartTimes = new int[len];
			this.EndTimes = new int[len];
			this.TablePoss = new Int16[ len ];
			this.TableDays = new Int16[ len ];
			this.RecvMaps = new int[ len ];

			for( int i = 0; i < len; i++ )
			{
				Campaign c = camps[ i ];
				this.CampaignIds[ i ] = c.CampaignId;
				this.BonusTypes[ i ] = (int)c.BonusType;
				this.TableIds[ i ] = c.TableId;
				this.CampaignNames[ i ] = c.CampaignName;
				// ToOADate gives a day count as a double, and the int cast drops the fraction:
				// 18:00 on a day numbered N is N.75 and is sent as N, so FromOADate later returns
				// midnight of that day.
				this.StartTimes[ i ] = (int)c.StartTime.ToOADate();
				this.EndTimes[ i ] = ( int )c.EndTime.ToOADate();
				this.TablePoss[ i ] = c.TablePos;
				this.TableDays[ i ] = c.TableDay;
				this.RecvMaps[ i ] = c.RecvMap;
			}


		}
		/// <summary>
		/// Dictionary型をそのまま受けるコントラクタ。必須
		/// </summary>
		/// <param name="_parameters">Disctionary型のパラメータ</param>
		public LoginBonusRes(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
			// CampaignIds sets the count, so it must be non-null once base(_parameters) has
			// returned, and every other array must be at least that long or indexing throws.
			int len = this.CampaignIds.Length;
			this.Campaigns = new Campaign[len];
			for (int i = 0; i < len; i++)
			{
				// Arguments follow the Campaign constructor order, where RecvMaps comes before
				// TableDays, unlike the property order; the BonusTypes ints are cast back to the
				// enum without a range check.
				this.Campaigns[i] = new Campaign(this.CampaignIds[i], (BonusType)this.BonusTypes[i], this.TableIds[i], this.CampaignNames[i], DateTime.FromOADate(StartTimes[i]), DateTime.FromOADate(this.EndTimes[i]), this.TablePoss[i], this.RecvMaps[i], this.TableDays[i]);
			}
		}

		#endregion

		#region 関数定義

		// 通信用のDictionaryからこのパケットに値を設定
		// ※このコードを変更されても動作しません。
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Each cast needs the exact array type that GetPacket stored, such as Int16[] for
			// TablePoss and TableDays; all nine keys must be present or the lookup throws.
			this.CampaignIds = (int[])parameters[(byte)ParameterCode.CampaignIds];
			this.BonusTypes = (int[])parameters[(byte)ParameterCode.BonusTypes];
			this.TableIds = (int[])parameters[(byte)ParameterCode.TableIds];
			this.CampaignNames = (string[])parameters[(byte)ParameterCode.CampaignNames];
			this.StartTimes = (int[])parameters[(byte)ParameterCode.StartTimes];
			this.EndTimes = (int[])parameters[(byte)ParameterCode.EndTimes];
			this.TablePoss = (Int16[])parameters[(byte)ParameterCode.TablePoss];
			this.TableDays = (Int16[])parameters[(byte)ParameterCode.TableDays];
			this.RecvMaps = (Int32[])parameters[(byte)ParameterCode.RecvMaps];

			return true;
		}

		// Dictionaryに変換したものを返す
		// ※このコードを変更されても動作しません。
		public override Dictionary<byte, object> GetPacket()
		{
			// The arrays are placed by reference, not copied, so later changes to them show up in
			// this dictionary.
			Dictionary<byte, object> tmp = new Dictionary<byte, object>();

			// Dictionaryにデータを格納する
			tmp[(byte)ParameterCode.CampaignIds] = this.CampaignIds;
			tmp[(byte)ParameterCode.BonusTypes] = this.BonusTypes;
			tmp[(byte)ParameterCode.TableIds] = this.TableIds;
			tmp[(byte)ParameterCode.CampaignNames] = this.CampaignNames;
			tmp[(byte)ParameterCode.StartTimes] = this.StartTimes;
			tmp[(byte)ParameterCode.EndTimes] = this.EndTimes;
			tmp[(byte)ParameterCode.TablePoss] = this.TablePoss;
			tmp[(byte)ParameterCode.TableDays] = this.TableDays;
			tmp[(byte)ParameterCode.RecvMaps] = this.RecvMaps;
			
			return tmp;
		}

		/// <summary>
		/// Responses identify themselves with a ResponseCode; this one shares its name with
		/// RequestCode.LoginBonus.
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.LoginBonus; }
		}

		#endregion
	}
}
