namespace Geo.Common.GameParameter {
	/// <summary>
	/// Power is 0 and Luck is 5; the blank lines pair related stats.
	/// </summary>
	public enum BaseParameterType : byte{

		Power,	//	筋力
		Vitality,//	耐久

		Intelligence,//	知力
		Mind,	//	精神力

		Technique,//	技量
		Luck,	//	運

	}
}
