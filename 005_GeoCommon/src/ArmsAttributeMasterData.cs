/*
 * Stores a weapon's twelve attribute values (physical, physical defense, elemental and debuff) as
 * properties that are read-only from outside. One constructor fills them from three source
 * interfaces plus a separately passed defense value. The parameterless constructor leaves every
 * value at 0, and InvalidData is a shared instance in that state.
 */
using Geo.Common;

namespace Geo.Common
{
	public class ArmsAttributeMasterData : IArmsAttributeData, IDebuffAttributeStatusData
	{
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
		public int Venom
		{
			get;
			private set;
		}
		public int Hold
		{
			get;
			private set;
		}
		public int Bind
		{
			get;
			private set;
		}
		public int DefenseDown
		{
			get;
			private set;
		}

		public ArmsAttributeMasterData()
		{
		}

		/// <summary>
		/// Copies the int values out of the sources, so later changes to a source are not seen
		/// here; a null source throws NullReferenceException.
		/// </summary>
		public ArmsAttributeMasterData(
			IPhysicalAttributeStatusData _physical_data,
			int _physical_defense,
			IAttributeStatusData _attribute_data,
			IDebuffAttributeStatusData _debuff_data
			)
		{
			Sunder			= _physical_data.Sunder;
			Crush			= _physical_data.Crush;
			Pierce			= _physical_data.Pierce;
			PhysicalDefense	= _physical_defense;

			Fire			= _attribute_data.Fire;
			Ice				= _attribute_data.Ice;
			Thunder			= _attribute_data.Thunder;
			God				= _attribute_data.God;
			
			Venom			= _debuff_data.Venom;
			Hold			= _debuff_data.Hold;
			Bind			= _debuff_data.Bind;
			DefenseDown		= _debuff_data.DefenseDown;
		}

		public static readonly ArmsAttributeMasterData InvalidData = new ArmsAttributeMasterData();
	}
}
