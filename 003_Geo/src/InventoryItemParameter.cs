/*
 * Describes one item instance for display and inventory handling: its identity and amount, text,
 * icon and rarity from the master data, arms skill slots, attribute enhancements, durability and
 * recipe data. Each constructor records its ids, creates the skill collection and then calls
 * load_master_data. That method fills the master-derived fields, lays out empty skill slots and
 * adds inherited or unique skills. Packet data is applied after that step so it overrides master
 * defaults, and OverwriteParameter later refreshes an existing instance in place. Stack limits are
 * recomputed on each read from the master data and the player's intelligence, and SetAmount and
 * AddAmount clamp to them.
 */
#define DEBUG_LOG_WRITE

using UnityEngine;
using System;

/// <summary>
/// アイテムインベントリパラメーター
/// </summary>
public class InventoryItemParameter
{
	#region メンバー

	#endregion
	
	#region プロパティ

	/// <summary>
	/// ディスプレイ用のマスタ設定ID
	/// </summary>
	public int			displayID { get; private set; }

	/// <summary>
	/// アイテムのユニークID
	/// </summary>
	public long			uniqueID { get; private set; }

	/// <summary>
	/// 設定情報のマスタID
	/// </summary>
	public int			masterID { get; private set; }

	/// <summary>
	/// アイテムの数量
	/// </summary>
	public int			Amount { get; private set; }

	/// <summary>
	/// ロック状態か
	/// </summary>
	public bool			isLock { get; private set; }

	/// <summary>
	/// アイテムの種類
	/// </summary>
	public Geo.Common.GameParameter.ItemType	itemType { get; private set; }

	/// <summary>
	/// レア度
	/// </summary>
	public ItemRank		itemRank { get; private set; }

	/// <summary>
	/// インベントリアイテムの種類
	/// </summary>
	public ItemInventoryType	itemInventoryType { get; private set; }

	/// <summary>
	/// マスターデータ
	/// </summary>
	public ItemMasterData	masterData { get; private set; }

	/// <summary>
	/// アイテムの名称
	/// </summary>
	public string		Name { get; private set; }

	/// <summary>
	/// アイテムの情報
	/// </summary>
	public string		Infomation { get; private set; }

	/// <summary>
	/// 作成レシピID(0:レシピから作成不可のアイテム)
	/// </summary>
	public int			recipeId { get; private set; }

	/// <summary>
	/// 作成レシピマスター
	/// </summary>
	public ArmsCraftMaster	craftMaster { get; private set; }

	/// <summary>
	/// 成功率(%指定0〜100)
	/// </summary>
	public float		successRate { get; private set; }

	/// <summary>
	/// 作成に必要な素材が足りているか
	/// </summary>
	public bool			isEnoughMaterial { get; private set; }

	/// <summary>
	/// アイコンパラメーター
	/// </summary>
	public ItemIconParam	iconParam { get; private set; }

	/// <summary>
	/// 武器追加スキル配列
	/// </summary>
	public ArmsSkillCollection		armsSkillCollection { get; private set; }

	/// <summary>
	/// 武器かけ合わせ配列
	/// </summary>
	public ArmsAttributeCollection	armsAttributeCollection { get; private set; }

	/// <summary>
	/// 有効期限
	/// </summary>
	public long			expirationDate { get; private set; }

	/// <summary>
	/// 表示上のフェンリルクレジット換算値
	/// </summary>
	public int			showTaldavexCredit { get; private set; }

	/// <summary>
	/// 現在のアイテムの上限数
	/// </summary>
	public int maxAmount
	{
		get
		{
			// Without master data the limit is 0, so SetAmount and AddAmount clamp the amount to 0
			// and isMaxAmount reads true.
			if( masterData == null )
				return 0;

			int		max_amount = 0;

			// Bag and BuyToBag use the intelligence-scaled bag limit; every other inventory type,
			// including None and OtherPlayerItem, uses the master's GarageMaxStack.
			switch( itemInventoryType )
			{
				case ItemInventoryType.Bag:
				case ItemInventoryType.BuyToBag:
					max_amount = maxAmountBag;
					break;
				
				default :
					max_amount = masterData.GarageMaxStack;
					break;
			}
			return max_amount;
		}
	}

	/// <summary>
	/// 鞄の上限数
	/// </summary>
	public int maxAmountBag
	{
		get
		{
			if( masterData == null )
				return 0;
			
			// The bonus is base intelligence times StackGainRate, truncated to int and recomputed
			// on every read. Example: MaxStack 10, intelligence 25 and rate 0.2 give a bonus of 5,
			// so 15, which LimitMaxStack 12 clamps to 12.
			int		rate = (int)( SingletonMonoBehaviour<PlayerStatusManager>.Instance.baseIntelligence * masterData.StackGainRate );
			int		amount = Mathf.Clamp( masterData.MaxStack + rate, 0, masterData.LimitMaxStack );
			
			return amount;
		}
	}

	/// <summary>
	/// 現状の所持数が最大数か
	/// </summary>
	public bool isMaxAmount
	{
		get
		{
			// Because the test is >=, an amount above the limit (possible from unclamped packet
			// values) also counts as full.
			return ( Amount >= maxAmount ) ? true : false;
		}
	}

	/// <summary>
	/// 武器の耐久値（サーバーの ArmsHP。パケットで設定されるまではマスターの既定値）
	/// </summary>
	public int			armsDurability { get; private set; }

	/// <summary>
	/// 武器の最大耐久値
	/// </summary>
	public int maxArmsDurability
	{
		get { return ( masterData == null ) ? 0 : masterData.ArmsDurability.Max; }
	}

	/// <summary>
	/// 修理費（マスターの修理価格を、減った耐久値に応じて掛けたもの）
	/// </summary>
	public int repairPrice
	{
		get
		{
			if( masterData == null )
				return 0;
#pragma warning disable 612, 618
			// Recomputed on each read from the current armsDurability, so it follows updates from
			// OverwriteParameter.
			return Geo.Common.Item.ArmsRepairCalculator.Cost( masterData.RepairPrice, armsDurability, maxArmsDurability );
#pragma warning restore 612, 618
		}
	}

	/// <summary>
	/// 武器が壊れているか
	/// </summary>
	public bool isArmsBroke
	{
		get
		{
			return false;
		}
	}

	#endregion

	#region public メソッド

	public InventoryItemParameter( long _uniqueID, int _masterID, int _amount, ItemInventoryType _inventory_type, bool _is_enough_material = true )
	{
		uniqueID	= _uniqueID;
		masterID	= _masterID;
		Amount		= _amount;
		itemRank	= ItemRank.None;
		// The skill collection must exist before load_master_data, which writes empty slots into
		// it directly without a null check.
		armsSkillCollection		= new ArmsSkillCollection();
		isEnoughMaterial		= _is_enough_material;
		
		// 設定情報を読み込み
		load_master_data();
		
		// 武器かけ合わせ配列設定
		armsAttributeCollection = new ArmsAttributeCollection( masterData.ArmsAttribute, null );

		// インベントリアイテムの種類記録
		itemInventoryType = _inventory_type;
	}

	public InventoryItemParameter( Geo.Common.Packet.Utility.ItemPacketParameter _packet_param, Geo.Common.GameParameter.InventoryType _inventory_type )
	{
		uniqueID		= _packet_param.ItemUniqueID;
		masterID		= _packet_param.ItemMasterID;
		Amount			= _packet_param.Amount;
		itemRank		= ItemRank.None;
		expirationDate	= _packet_param.ExpirationDateParameter;
		armsSkillCollection		= new ArmsSkillCollection();
		isEnoughMaterial		= true;

		// アイテムインベントリタイプ取得
		ItemInventoryType	item_inventory_type = ItemInventoryType.None;
		// Inventory types other than Bag and Garage leave the item type as None.
		switch( _inventory_type )
		{
		case Geo.Common.GameParameter.InventoryType.Bag:
			item_inventory_type = ItemInventoryType.Bag;
			break;
		case Geo.Common.GameParameter.InventoryType.Garage:
			item_inventory_type = ItemInventoryType.Garage;
			break;
		}

		// インベントリアイテムの種類記録
		itemInventoryType = item_inventory_type;

		// 設定情報を読み込み
		load_master_data();

		// 武器かけ合わせ配列設定
		if( masterData == null )
			return;

		// Assigned after load_master_data so the packet's ArmsHP replaces the master default
		// durability written there. With no master the constructor has already returned, leaving
		// durability 0 and armsAttributeCollection null.
		armsDurability	= _packet_param.ArmsHP;

		var arms_attribute = ArmsAttribute.CreateFromEnhancePacketParameter( _packet_param.ArmsAttributeEnhance );
		armsAttributeCollection = new ArmsAttributeCollection(masterData.ArmsAttribute, arms_attribute);

		// スロット分、スキル登録
		int	slot_count = _packet_param.armsSkillSlotCount;
		// Packet slots are written over the empty slots from load_master_data, index by index, for
		// indexes below slot_count.
		for( int i=0 ; i<slot_count ; i++ )
		{
			Geo.Common.Item.IArmsSkillStatus	arms_skill = _packet_param.ArmsSkill( i );
			
			// 空スロットの場合、表示、非表示を設定する
			bool	flag_visible = true;
			if( arms_skill.IsEmpty )
				flag_visible = ArmsSkillCollection.NeedVisibleEmptySkill( itemType, i );

			// ARMSスキル登録
			armsSkillCollection.Set( i, arms_skill, flag_visible );
		}
	}

	public InventoryItemParameter( Geo.Common.Packet.EquipArmsPacket _equip_data )
	{
		isEnoughMaterial	= true;
		// Another player's arms carry no unique id or amount here, so Amount stays 0.
		uniqueID			= 0;
		masterID			= _equip_data.ItemMasterId;
		itemInventoryType	= ItemInventoryType.OtherPlayerItem;
		armsSkillCollection	= new ArmsSkillCollection();

		// 設定情報を読み込み
		load_master_data();

		// 武器かけ合わせ配列設定
		var arms_attribute = ArmsAttribute.CreateFromEnhancePacketParameter( _equip_data.AttributeEnhancePacket );
		// Unlike the packet constructor there is no master null guard, so the equipped master id
		// must resolve.
		armsAttributeCollection = new ArmsAttributeCollection(masterData.ArmsAttribute, arms_attribute);

		// スロット分、スキル登録
		int	slot_count = _equip_data.ArmsSkills.Length;
		for( int i=0 ; i<slot_count ; i++ )
		{
			Geo.Common.Packet.ArmsSkillPacket	arms_skill = _equip_data.ArmsSkills[ i ];

			// 表示、非表示を設定する
			bool	flag_visible = true;
			// A filled slot is always shown; only an empty slot (id 0) asks whether this item type
			// shows that slot index.
			if( arms_skill.Id == Geo.Common.Item.ArmsSkillStatusBase.EmptySkillId )
				flag_visible = ArmsSkillCollection.NeedVisibleEmptySkill( itemType, i );

			// ARMSスキル登録
			armsSkillCollection.Set( i, arms_skill.Id, arms_skill.Level, flag_visible );
		}
	}

	/// <summary>
	/// 武器強化レシピアイテム生成
	/// </summary>
	public static InventoryItemParameter CreateArmsGradeUpRecipe( long _uniqueID, int _masterID, int _recipeId, bool _is_enough_material )
	{
		// The constructor takes no recipe id, so it is set afterwards; craftMaster and successRate
		// are not loaded on this path, unlike the recipe constructor.
		InventoryItemParameter param = new InventoryItemParameter( _uniqueID, _masterID, 1, ItemInventoryType.None, _is_enough_material );
		param.recipeId = _recipeId;
		
		return param;
	}

	public InventoryItemParameter( int _recipe_id, int _master_id, int _amount )
	{
		isEnoughMaterial	= true;
		uniqueID			= 0;
		masterID			= _master_id;
		recipeId			= _recipe_id;
		Amount				= _amount;
		itemRank			= ItemRank.None;
		armsSkillCollection	= new ArmsSkillCollection();
		
		// 設定情報を読み込み
		load_master_data();
		
		// 武器かけ合わせ配列設定
		armsAttributeCollection	= new ArmsAttributeCollection( masterData.ArmsAttribute, null );
		
		// レシピマスター取得
		craftMaster = MasterDataManager.armsCraftMasterManager.Find( _recipe_id );
		// An unknown recipe id leaves craftMaster null and successRate 0.
		if( craftMaster != null )
			successRate	= craftMaster.SuccessRate;

		// インベントリアイテムの種類記録
		itemInventoryType = ItemInventoryType.None;
	}

	public InventoryItemParameter( int _item_master_id, float _success_rate )
	{
		isEnoughMaterial	= true;
		uniqueID			= 0;
		masterID			= _item_master_id;
		itemRank			= ItemRank.None;
		armsSkillCollection	= new ArmsSkillCollection();
		
		// 設定情報を読み込み
		load_master_data();
		
		// 武器かけ合わせ配列設定
		armsAttributeCollection	= new ArmsAttributeCollection( masterData.ArmsAttribute, null );
		
		// 成功確率を記録
		successRate			= _success_rate;
	}

	/// <summary>
	/// 表示演出用のアイテムパラメーター生成
	/// </summary>
	public static InventoryItemParameter CreateDisplayItem( int _displayId, int _masterID, int _amount, ItemInventoryType _inventory_type )
	{
		InventoryItemParameter param = new InventoryItemParameter( 0, _masterID, _amount, _inventory_type );
		// Must come after construction, because load_master_data sets displayID to masterID.
		param.displayID = _displayId;
		
		return param;
	}

	#endregion

	#region private メソッド

	// 設定情報を読み込み
	private void load_master_data()
	{
		// マスター情報取得
		masterData = Singleton<ItemMasterDataManager>.Instance.Find( masterID );
		// With no master, every master-derived field stays unset: Name, Infomation and iconParam
		// are null, displayID is 0 and no skill slots are written.
		if( masterData == null )
			return;

		// アイテムの説明
		itemType		= masterData.ItemType;
		itemRank		= (ItemRank)masterData.Rarity;
		Name			= Singleton<TextDataManager>.Instance.GetItemNameText( masterData );
		Infomation		= Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.FlavorText, masterData.HelpTxtID );

		// アイコンパラメーター
		iconParam		= Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam( masterData );

		// 同じアイテムと判断する為に。
		displayID = masterID;

		// 耐久値の初期値
		armsDurability	= masterData.ArmsDurability.Default;

		// 空のARMSスキル登録
		for( int i=0 ; i<4 ; i++ )
		{
			// 表示・非表示
			bool	flag_visible = ArmsSkillCollection.NeedVisibleEmptySkill( itemType, i );

			// ARMSスキル登録
			armsSkillCollection.Set( i, Geo.Common.Item.ArmsSkillStatusSimple.Empty, flag_visible );	
		}

		// 継承or固有スキルをセット
		set_special_arms_skill();
	}

	/// <summary>
	/// Called by SetInventoryBagData on an existing bag item. Packets with a different unique id,
	/// and items without master data, change nothing. Only amount, durability, skills and
	/// attributes are replaced; lock state, expiration date and displayID are kept.
	/// </summary>
	public void OverwriteParameter( Geo.Common.Packet.Utility.ItemPacketParameter _packet_param )
	{
		// 同じアイテムでなければ上書きしない
		if( _packet_param.ItemUniqueID != uniqueID )
			return;

		// マスター情報取得
		if( masterData == null )
			return;
		
		// 数量を上書き
		Amount			= _packet_param.Amount;
		// Amount is taken from the packet without the clamp that SetAmount applies.
		armsDurability	= _packet_param.ArmsHP;

		// スキルを上書き
		armsSkillCollection	= new ArmsSkillCollection();
		// The collection is rebuilt from scratch, so indexes at or above slot_count get no empty
		// entries as they do during construction; special skills are reapplied afterwards.
		int	slot_count = _packet_param.armsSkillSlotCount;
		for( int i=0 ; i<slot_count ; i++ )
		{
			Geo.Common.Item.IArmsSkillStatus	arms_skill = _packet_param.ArmsSkill( i );
			
			// 空スロットの場合、表示、非表示を設定する
			bool	flag_visible = true;
			if( arms_skill.IsEmpty )
				flag_visible = ArmsSkillCollection.NeedVisibleEmptySkill( itemType, i );
			
			// ARMSスキル登録
			armsSkillCollection.Set( i, arms_skill, flag_visible );
		}

		// 継承or固有スキルをセット
		set_special_arms_skill();

		// 武器かけ合わせパラメーターを上書き
		var arms_attribute = ArmsAttribute.CreateFromEnhancePacketParameter( _packet_param.ArmsAttributeEnhance );
		armsAttributeCollection	= new ArmsAttributeCollection(masterData.ArmsAttribute, arms_attribute);
	}

	/// <summary>
	/// 素材が足りているか上書き設定
	/// </summary>
	public void OverwriteEnoughMaterial( bool _is_enough )
	{
		isEnoughMaterial = _is_enough;
	}

	/// <summary>
	/// アイテムのロック状態を設定
	/// </summary>
	public void SetLockState( bool _lock_state )
	{
		isLock = _lock_state;
	}
	
	// 個数を設定
	public void SetAmount( int _amount )
	{
		// Example with maxAmount 10: SetAmount(15) stores 10 and SetAmount(-3) stores 0.
		Amount = Mathf.Clamp( _amount, 0, maxAmount );
	}

	// 個数を増やす
	public void AddAmount( int _add_amount )
	{
		// Example with Amount 8 and maxAmount 10: adding 5 stores 10 and adding -20 stores 0; the
		// excess is dropped, not reported.
		Amount = Mathf.Clamp( Amount + _add_amount, 0, maxAmount );
	}

	/// <summary>
	/// 表示上のフェンリルクレジット数を設定
	/// </summary>
	public void SetShowTaldavexCredit( int _fenfir_credit )
	{
		showTaldavexCredit = _fenfir_credit;
	}

	/// <summary>
	/// 武器重量制限により破壊されている
	/// </summary>
	public void ArmsBreak()
	{
		// 何もしない。
	}

	/// <summary>
	/// 現在の時間で期限切れしているか
	/// </summary>
	public bool isExpirationCheck
	{
		get
		{
			// The comparison uses local-time DateTime ticks. Instances not built from an item
			// packet keep expirationDate 0 and therefore always read as expired.
			return ( expirationDate < System.DateTime.Now.Ticks ) ? true : false;
		}
	}

	/// <summary>
	/// 武器追加スキル配列に特殊スキル登録
	/// </summary>
	private void set_special_arms_skill()
	{
		// Runs after the regular slots are written, both from load_master_data and from
		// OverwriteParameter.
		if( masterData == null )
			return;

		if( armsSkillCollection == null )
			return;

		// スキル区分を取得
		var	arms_skill_type = ArmsSkillCollection.SpecialArmsSkillType( masterData.ItemType, masterData.ArmsCategory );
		// A skill type other than Inherit or Unique adds nothing.
		switch( arms_skill_type )
		{
		case ArmsSkillType.Inherit:
			// 継承スキル登録
			armsSkillCollection.SetInheritSkill( masterData.InheritanceArmsSkill, masterData.ArmsCategory );
			break;
		case ArmsSkillType.Unique:
			// 固有スキル登録
			armsSkillCollection.SetUniqueSkill( masterData.UniqueArmsSkill, masterData.ItemType );
			break;
		default:
			break;
		}
	}

	#endregion
}
