namespace Geo.MasterData
{
	/// <summary>
	/// 武器属性強化可能データマスター
	/// </summary>
	public class ArmsAttributeEnhanceData
	{
		/// <summary>
		/// ArmsAttributeEnhanceData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "ArmsAttributeEnhanceData";
		/// <summary>
		/// ArmsAttributeEnhanceData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// ArmsAttributeEnhanceData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// The file name is rebuilt on each read from the two static readonly fields, so a
			// change to either one changes which table file is looked up. Here it gives
			// "ArmsAttributeEnhanceData.txt".
			get
			{
				// Plain concatenation with no separator, so MASTER_FILE_EXTENSION must keep its
				// leading dot.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 加える強化値
		/// </summary>
		public short EnhancePoint { get; set; }
		/// <summary>
		/// 必要素材数 E
		/// </summary>
		public short AmountMaterial_E { get; set; }
		/// <summary>
		/// 必要素材数 D
		/// </summary>
		public short AmountMaterial_D { get; set; }
		/// <summary>
		/// 必要素材数 C
		/// </summary>
		public short AmountMaterial_C { get; set; }
		/// <summary>
		/// 必要素材数 B
		/// </summary>
		public short AmountMaterial_B { get; set; }
		/// <summary>
		/// 必要素材数 A
		/// </summary>
		public short AmountMaterial_A { get; set; }
		/// <summary>
		/// 必要素材数 S
		/// </summary>
		public short AmountMaterial_S { get; set; }
		/// <summary>
		/// 必要金額
		/// </summary>
		public int Price { get; set; }
	}
}
