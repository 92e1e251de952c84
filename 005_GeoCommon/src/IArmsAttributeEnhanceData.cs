using Geo.Common;

namespace Geo.Common
{
	using ArmsAttributeEnhanceType = GameParameter.ArmsAttributeEnhanceType;

	/// <summary>武器能力強化のパラメータインタフェース.</summary>
	public interface IArmsAttributeEnhanceData : IArmsAttributeData, IPhysicalAttributeStatusData, IAttributeStatusData
	{
		/// <summary>パラメータ設定.</summary>
		void Set(ArmsAttributeEnhanceType _type, int _value);

		/// <summary>設定パラメータ群を設定.</summary>
		void Set(IArmsAttributeData _data);
	}
}
