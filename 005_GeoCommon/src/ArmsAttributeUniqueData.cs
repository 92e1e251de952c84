/*
 * Mutable holder for a weapon's eight unique attribute values. They can be read by enhance type
 * through Find, and written one at a time through Set(type, value) or all at once from any
 * IArmsAttributeData. The constructors start it as all zero, from eight raw ints, or from physical
 * and elemental source interfaces plus a separate defense value. Find and the per-type Set use the
 * same type-to-property mapping, so a value written under a type is read back under that type.
 */
using Geo.Common;

namespace Geo.Common
{
	using ArmsAttributeEnhanceType = GameParameter.ArmsAttributeEnhanceType;

	/// <summary>武器固有能力の設定データ.</summary>
	public class ArmsAttributeUniqueData : IArmsAttributeEnhanceData
	{
		/// <summary>
		/// Value that Find returns when the type matches no case.
		/// </summary>
		const int ZERO_VALUE = 0;
		
		public int PhysicalDefense
		{
			get;
			private set;
		}
		
		public int Sunder
		{
			get;
			private set;
		}
		
		public int Crush
		{
			get;
			private set;
		}
		
		public int Pierce
		{
			get;
			private set;
		}
		
		public int Fire
		{
			get;
			private set;
		}
		
		public int Ice
		{
			get;
			private set;
		}
		
		public int Thunder
		{
			get;
			private set;
		}
		
		public int God
		{
			get;
			private set;
		}

		public ArmsAttributeUniqueData()
		{
		}

		public ArmsAttributeUniqueData(int _sunder, int _crush, int _pierce, int _physical_defense, int _fire, int _ice, int _thunder, int _god)
		{
			Sunder			= _sunder;
			Crush			= _crush;
			Pierce			= _pierce;
			PhysicalDefense	= _physical_defense;
			Fire			= _fire;
			Ice				= _ice;
			Thunder			= _thunder;
			God				= _god;
		}
		/// <summary>
		/// Copies three physical values and four elemental values from the sources and takes
		/// defense as its own argument; both sources must be non-null.
		/// </summary>
		public ArmsAttributeUniqueData(IPhysicalAttributeStatusData _physical_data, int _physical_defense, IAttributeStatusData _attribute_data)
		{
			Sunder = _physical_data.Sunder;
			Crush = _physical_data.Crush;
			Pierce = _physical_data.Pierce;
			PhysicalDefense = _physical_defense;
			Fire = _attribute_data.Fire;
			Ice = _attribute_data.Ice;
			Thunder = _attribute_data.Thunder;
			God = _attribute_data.God;
		}
		
		/// <summary>設定パラメータ取得.</summary>
		public int Find(ArmsAttributeEnhanceType _type)
		{
			switch( _type )
			{
			case ArmsAttributeEnhanceType.Sunder:			return (Sunder);
			case ArmsAttributeEnhanceType.Crush:			return (Crush);
			case ArmsAttributeEnhanceType.Pierce:			return (Pierce);

			case ArmsAttributeEnhanceType.PhysicalDefense:	return (PhysicalDefense);

			case ArmsAttributeEnhanceType.Fire:				return (Fire);
			case ArmsAttributeEnhanceType.Ice:				return (Ice);
			case ArmsAttributeEnhanceType.Thunder:			return (Thunder);
			case ArmsAttributeEnhanceType.God:				return (God);
			}

			return (ZERO_VALUE);
		}

		/// <summary>パラメータ設定.</summary>
		public void Set(ArmsAttributeEnhanceType _type, int _value)
		{
			// A type with no matching case is ignored silently and every value stays unchanged, so
			// Find will still report 0 for that type.
			switch ( _type )
			{
			case ArmsAttributeEnhanceType.Sunder:				Sunder			= _value;	break;
			case ArmsAttributeEnhanceType.Crush:				Crush			= _value;	break;
			case ArmsAttributeEnhanceType.Pierce:				Pierce			= _value;	break;

			case ArmsAttributeEnhanceType.PhysicalDefense:		PhysicalDefense	= _value;	break;

			case ArmsAttributeEnhanceType.Fire:					Fire			= _value;	break;
			case ArmsAttributeEnhanceType.Ice:					Ice				= _value;	break;
			case ArmsAttributeEnhanceType.Thunder:				Thunder			= _value;	break;
			case ArmsAttributeEnhanceType.God:					God				= _value;	break;
			}
		}

		/// <summary>マスタデータを設定.</summary>
		public void Set(IArmsAttributeData _data)
		{
			// Overwrites all eight values from _data, which must be non-null; since only ints are
			// copied, later changes to _data do not reach this object.
			Sunder			= _data.Sunder;
			Crush			= _data.Crush;
			Pierce			= _data.Pierce;
			PhysicalDefense	= _data.PhysicalDefense;

			Fire			= _data.Fire;
			Ice				= _data.Ice;
			Thunder			= _data.Thunder;
			God				= _data.God;
		}
	}
}
