/*
 * Keeps one APC setting row's ids, model resource name and voice type. It presents the blade, gun
 * and shield ids as equipment through a private IEquipItemSimpleData implementation. Each element
 * carries only a master id and a parts type. Its remaining interface members return false or null,
 * and they call a warning method whose body is empty. GetEquipData builds a new list of three such
 * elements on every call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.MasterData;
using Geo.Common;

public class ApcSettingDataMaster {
	//Enum Const

	//Const Class
	private class ApcEquipDataElement : IEquipItemSimpleData{
		//Public Var
		public ApcEquipDataElement( int _master_id, GameParameter.EquipPartsType _parts_type )
		{
			// Both values are fixed at construction; the private setters are not used afterwards.
			this.itemMasterId	= _master_id;
			this.partsType		= _parts_type;
		} // ApcEquipDataElement()


		public int itemMasterId { get; private set; }
		public GameParameter.EquipPartsType partsType { get; private set; }
		/// <summary>
		/// Always false; display_dummy_warning returns at once, so the call has no effect.
		/// </summary>
		public bool isValid		// DUMMY実装
		{
			get
			{
				display_dummy_warning();
				return false;
			}
		}
		public ItemMasterData itemMasterData	// DUMMY実装
		{
			get
			{
				display_dummy_warning();
				return null;
			}
		}
		public bool isBroken	// DUMMY実装
		{
			get
			{
				display_dummy_warning();
				return false;
			}
		}
		public void OnBroken()	// DUMMY実装
		{
			display_dummy_warning();
			return;
		}

		private void display_dummy_warning()
		{
			return;
		} // display_dummy_warning()
	} // ApcEquipDataElement




	//Public Var
	public int ApcId { get; private set; }
	public int NameId { get; private set; }
	public string ModelResourceName { get; private set; }
	public int BladeId { get; private set; }
	public int GunId { get; private set; }
	public int ShieldId { get; private set; }

	public int voiceTypeId { get; private set; }

	//Private Var

	
	//Events & Delegates

	
	//Public Method
	public ApcSettingDataMaster( APCSettingData _data )
	{
		this.ApcId				= _data.ApcId;
		this.NameId				= _data.NameId;
		this.ModelResourceName	= _data.ModelResourceName;
		this.BladeId			= _data.BladeId;
		this.GunId				= _data.GunId;
		this.ShieldId			= _data.ShieldId;

		this.voiceTypeId		= _data.VoiceTypeId;
	}

	/// <summary>
	/// The order is always Blade, Gun, Shield. Ids are passed through unchecked, so a zero id still
	/// yields an element. AsReadOnly keeps callers from changing the returned list.
	/// </summary>
	public ReadOnlyCollection<IEquipItemSimpleData> GetEquipData()	// DUMMY実装
	{
		List<IEquipItemSimpleData> internal_list	= new List<IEquipItemSimpleData>();

		internal_list.Add( new ApcEquipDataElement( this.BladeId, GameParameter.EquipPartsType.Blade ) );
		internal_list.Add( new ApcEquipDataElement( this.GunId, GameParameter.EquipPartsType.Gun ) );
		internal_list.Add( new ApcEquipDataElement( this.ShieldId, GameParameter.EquipPartsType.Shield ) );

		return internal_list.AsReadOnly();
	} // GetEquipData();
}
