/*
 * Holds one fixed set of eight weapon attribute values (three physical, physical defense and four
 * elemental) and returns any one of them by enhance type through Find. Only the eight-argument
 * constructor sets the values. The parameterless constructor leaves them all at 0, and InvalidData
 * is a shared instance in that state.
 */
using Geo.Common;

namespace Geo.Common
{
	using ArmsAttributeEnhanceType = GameParameter.ArmsAttributeEnhanceType;

	/// <summary>武器能力の強化マスターデータ.</summary>
	public class ArmsAttributeEnhanceMasterData : IArmsAttributeData
	{
		/// <summary>
		/// Returned by Find for any type that has no matching case.
		/// </summary>
		const int ZERO_VALUE = 0;
		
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
		
		public int PhysicalDefense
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

		public ArmsAttributeEnhanceMasterData()
		{
		}

		public ArmsAttributeEnhanceMasterData(int _sunder, int _crush, int _pierce, int _physical_defense, int _fire, int _ice, int _thunder, int _god)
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

		/// <summary>設定パラメータ取得.</summary>
		public int Find(ArmsAttributeEnhanceType _type)
		{
			// Each enum member maps to the property of the same name; any other value falls
			// through to ZERO_VALUE rather than throwing.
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

		/// <summary>
		/// Shared all-zero instance built by the parameterless constructor; the private setters
		/// mean no code outside the class can change it.
		/// </summary>
		public static readonly ArmsAttributeEnhanceMasterData InvalidData = new ArmsAttributeEnhanceMasterData();
	}
}
