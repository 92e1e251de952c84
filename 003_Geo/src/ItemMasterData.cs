/*
 * Holds one item master record for both equipment and consumable items behind the three item
 * interfaces. The private default constructor fills every type-specific member with a neutral
 * value. The common-field constructor then copies the shared fields, and each public constructor
 * copies only its own kind's fields, so the members of the other kind keep those defaults. Attach
 * and set_bullet_edit_data are run after construction to fill in data looked up through
 * MasterDataManager; for bullets they store the edit master or derive ArmsAttribute from it.
 */
using Geo.Common;
using Geo.Common.Item;
using Geo.MasterData;

public class ItemMasterData : IConsumptionItemMasterData , IEquipMasterData , IItemMasterData
{
	#region Property
	public int ItemMasterID { get; private set; }
	public int NameID { get; private set; }
	public bool IsImplement { get; private set; }
	public GameParameter.ItemType ItemType { get; private set; }
	public byte Rarity { get; private set; }
	public bool IsBilling { get; private set; }
	public bool IsDisposable { get; private set; }
	public bool IsNotSell { get; private set; }
	public int MaxStack { get; private set; }
	public float StackGainRate { get; private set; }
	public int LimitMaxStack { get; private set; }
	public int GarageMaxStack { get; private set; }

	public int BuyPrice { get; private set; }

	public int SellPrice { get; private set; }

	public int HelpTxtID { get; private set; }

	public string ModelID { get; private set; }

	public int TrailGradationID { get; private set; }	

	public GameParameter.ArmsCategory ArmsCategory { get; private set; }
	public GameParameter.ArmsFormCategory ArmsFormCategory { get; private set; }

	public ArmsDurabilityMasterData ArmsDurability { get; private set; }
	public int RepairPrice { get; private set; }

	public ArmsSkillStatus InheritanceArmsSkill { get; private set; }

	public ArmsSkillStatus UniqueArmsSkill { get; private set; }


	public ArmsAttribute ArmsAttribute { get; private set; }
	public ArmsAttributeEnhanceMasterData MaxArmsEnhanceAttributeData { get; private set; }
	public int BulletEditID { get; private set; }

	public PlayerProjectileEditMaster EditProjectileMaster { get; private set; }

	/// <summary>
	/// Only bullets are handled. When the cached master already has the current BulletEditID, the
	/// lookup is skipped. A missing entry is stored as PlayerProjectileEditMaster.Invalid, not
	/// null, so later reads get an object.
	/// </summary>
	internal void set_bullet_edit_data()
	{
		if (ArmsCategory != GameParameter.ArmsCategory.Bullets)
			return;

		if (EditProjectileMaster != null && EditProjectileMaster.EditID == BulletEditID)
			return;

		var temp = MasterDataManager.editProjectileData.GetPlayerData(BulletEditID); 

		if (temp == null)
		{
			EditProjectileMaster = PlayerProjectileEditMaster.Invalid;
			return;
		}

		EditProjectileMaster = temp;

	}

	public GameParameter.GenderType TargetGender { get; private set; }

	public GameParameter.AvatarType AvatarTypeID { get; private set; }


	public int EnableInt { get; private set; }

	public int IconID { get; private set; }


	public ScriptSettingData[] ScriptSettings { get; private set; }

	public int MotionID { get; private set; }

	public int EffectID { get; private set; }

	public int ScriptID { get; private set; }



	public int SlotCost { get; private set; }

	public GameParameter.PredatorUnitsSlotLimitType PredatorUnitsSlotLimitType { get; private set; }

	#endregion

	#region Contructor
	/// <summary>
	/// Defaults let an item built from one interface still answer the other's members: a consumable
	/// gets ArmsDurability InvalidData and default skills, and an equipment item gets an empty,
	/// non-null ScriptSettings array.
	/// </summary>
	private ItemMasterData()
	{
		ModelID = string.Empty;
		TrailGradationID = 0;
		ArmsCategory = 0;
		ArmsFormCategory = 0;
		ArmsDurability = ArmsDurabilityMasterData.InvalidData;
		RepairPrice = 0;
		InheritanceArmsSkill = new ArmsSkillStatus(0, 0);
		UniqueArmsSkill = new ArmsSkillStatus(0, 0);
		BulletEditID = 0;
		TargetGender = 0;
		AvatarTypeID = 0;
		ScriptSettings = new ScriptSettingData[0];
		EnableInt = 0;
		IconID = 0;
		ScriptID = 0;
		SlotCost = 0;
		PredatorUnitsSlotLimitType = 0;

		ArmsAttribute = new ArmsAttribute();
		MaxArmsEnhanceAttributeData = ArmsAttributeEnhanceMasterData.InvalidData;
	}

	/// <summary>
	/// Runs after the default constructor and is chained to by both public constructors; it copies
	/// only the fields every item shares.
	/// </summary>
	private ItemMasterData( IItemMasterData _item_master_data )
		:this()
	{

		ItemMasterID = _item_master_data.ItemMasterID;
		NameID = _item_master_data.NameID;
		IsImplement = _item_master_data.IsImplement;
		ItemType = _item_master_data.ItemType;
		Rarity = _item_master_data.Rarity;
		IsBilling = _item_master_data.IsBilling;
		IsDisposable = _item_master_data.IsDisposable;
		IsNotSell = _item_master_data.IsNotSell;
		MaxStack = _item_master_data.MaxStack;
		StackGainRate = _item_master_data.StackGainRate;
		LimitMaxStack = _item_master_data.LimitMaxStack;
		GarageMaxStack = _item_master_data.GarageMaxStack;
		BuyPrice = _item_master_data.BuyPrice;
		SellPrice = _item_master_data.SellPrice;
		HelpTxtID = _item_master_data.HelpTxtID;

	}

	public ItemMasterData(IEquipMasterData _equip_master_data)
		:this(	(IItemMasterData)
				_equip_master_data )
	{

		ModelID					= _equip_master_data.ModelID;
		TrailGradationID		= _equip_master_data.TrailGradationID;
		ArmsCategory			= _equip_master_data.ArmsCategory;
		ArmsFormCategory		= _equip_master_data.ArmsFormCategory;
		ArmsDurability			= _equip_master_data.ArmsDurability;
		RepairPrice				= _equip_master_data.RepairPrice;
		InheritanceArmsSkill	= _equip_master_data.InheritanceArmsSkill;
		UniqueArmsSkill			= _equip_master_data.UniqueArmsSkill;
		BulletEditID			= _equip_master_data.BulletEditID;
		TargetGender			= _equip_master_data.TargetGender;
		AvatarTypeID			= _equip_master_data.AvatarTypeID;
		ArmsAttribute			= _equip_master_data.ArmsAttribute;
		MaxArmsEnhanceAttributeData = _equip_master_data.MaxArmsEnhanceAttributeData;
		SlotCost				= _equip_master_data.SlotCost;
		PredatorUnitsSlotLimitType = _equip_master_data.PredatorUnitsSlotLimitType;
	}

	public ItemMasterData(IConsumptionItemMasterData _consumptions_data)
		:this(	(IItemMasterData)
				_consumptions_data )
	{
		EnableInt			= _consumptions_data.EnableInt;
		IconID				= _consumptions_data.IconID;
		ScriptSettings		= _consumptions_data.ScriptSettings;
		MotionID			= _consumptions_data.MotionID;
		EffectID			= _consumptions_data.EffectID;
		ScriptID			= _consumptions_data.ScriptID;
	}

	#endregion

	public ArmsDismantleMaster armsDismantleMaster { get; private set; }

	/// <summary>
	/// For arms, stores the dismantle master found for this ItemMasterID. For bullets it also
	/// replaces the copied ArmsAttribute with one built from the edit data's total status. The
	/// physical part uses sunder, break and pierce; the elemental part uses fire, ice, thunder and
	/// god; the second argument is 0 and the debuff is default. If no edit data is found, the
	/// method returns and the copied attribute stays.
	/// </summary>
	internal void Attach()
	{
		if (ItemType == GameParameter.ItemType.Arms)
		{
			armsDismantleMaster = MasterDataManager.armsDismantleMasterManager.Find(ItemMasterID);
			
			if (ArmsCategory == GameParameter.ArmsCategory.Bullets)
			{
				var bullet = MasterDataManager.editProjectileData.GetPlayerData(BulletEditID);

				if (bullet == null)
					return;
				
				var bullet_total = bullet.totalStatus;

				var phy = bullet_total.TotalSunderPower;
				var con = bullet_total.TotalBreakPower;
				var pet = bullet_total.TotalPiercePower;

				var _physical = new PhysicalAttributeStatusData(phy, con, pet);

				var fire = bullet_total.TotalFirePower;
				var ice = bullet_total.TotalIcePower;
				var thunder = bullet_total.TotalThunderPower;
				var god = bullet_total.TotalGodPower;

				var _attribute = new AttributeStatusData(fire, ice, thunder, god);

				var _debuff = default(DebuffAttributeStatusData);

				ArmsAttribute = new ArmsAttribute(_physical, 0, _attribute, _debuff);
			}
		}
	}

}
