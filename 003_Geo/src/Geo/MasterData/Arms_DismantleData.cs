namespace Geo.MasterData
{
	/// <summary>
	/// Dismantle result record. GetRateN is in units of 1/10000, so 5000 means a 50% chance for
	/// that material. The amount is expected to fall between AmountLowLimitN and AmountHighLimitN.
	/// A GetItemId1 of 0 means no material in that slot.
	/// </summary>
	public class Arms_DismantleData
	{
		/// <summary>
		/// Arms_DismantleData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "Arms_DismantleData";
		/// <summary>
		/// Arms_DismantleData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// Arms_DismantleData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "Arms_DismantleData.txt" from the base name and extension fields.
			get
			{
				// The two fields are joined as-is, so the dot must stay in the extension.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 解体する武器MasterID
		/// </summary>
		public int ItemMasterId { get; set; }
		/// <summary>
		/// 加算金額
		/// </summary>
		public int Money { get; set; }
		/// <summary>
		/// 素材1ID
		/// 0はなし
		/// </summary>
		public int GetItemId1 { get; set; }
		/// <summary>
		/// 素材個数1下限
		/// </summary>
		public int AmountLowLimit1 { get; set; }
		/// <summary>
		/// 素材個数1上限
		/// </summary>
		public int AmountHighLimit1 { get; set; }
		/// <summary>
		/// 素材率1
		/// 1/10000
		/// </summary>
		public ushort GetRate1 { get; set; }
		/// <summary>
		/// 素材2ID
		/// </summary>
		public int GetItemId2 { get; set; }
		/// <summary>
		/// 素材個数2下限
		/// </summary>
		public int AmountLowLimit2 { get; set; }
		/// <summary>
		/// 素材個数2上限
		/// </summary>
		public int AmountHighLimit2 { get; set; }
		/// <summary>
		/// 素材率2
		/// 1/10000
		/// </summary>
		public ushort GetRate2 { get; set; }
		/// <summary>
		/// 素材3ID
		/// </summary>
		public int GetItemId3 { get; set; }
		/// <summary>
		/// 素材個数3下限
		/// </summary>
		public int AmountLowLimit3 { get; set; }
		/// <summary>
		/// 素材個数3上限
		/// </summary>
		public int AmountHighLimit3 { get; set; }
		/// <summary>
		/// 素材率3
		/// 1/10000
		/// </summary>
		public ushort GetRate3 { get; set; }
		/// <summary>
		/// 素材4ID
		/// </summary>
		public int GetItemId4 { get; set; }
		/// <summary>
		/// 素材個数4下限
		/// </summary>
		public int AmountLowLimit4 { get; set; }
		/// <summary>
		/// 素材個数4上限
		/// </summary>
		public int AmountHighLimit4 { get; set; }
		/// <summary>
		/// 素材率4
		/// 1/10000
		/// </summary>
		public ushort GetRate4 { get; set; }
		/// <summary>
		/// 素材5ID
		/// </summary>
		public int GetItemId5 { get; set; }
		/// <summary>
		/// 素材個数5下限
		/// </summary>
		public int AmountLowLimit5 { get; set; }
		/// <summary>
		/// 素材個数5上限
		/// </summary>
		public int AmountHighLimit5 { get; set; }
		/// <summary>
		/// 素材率5
		/// 1/10000
		/// </summary>
		public ushort GetRate5 { get; set; }
	}
}
