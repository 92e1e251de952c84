/*
 * Loads item-related master tables from text assets when a game starts, indexes their rows by ID,
 * and builds icon descriptions from them. ItemMasterDataManager clears its dictionary, requests
 * the item and equipment tables, and forwards the request to five sub-loaders held in a
 * MasterDataLoaderHolder. It then runs a coroutine that waits for every load flag before preparing
 * bullet entries, and isReady combines all of those flags. Each loader starts an asynchronous
 * load, parses the text in its callback, skips ID 0 and keeps the first row for a repeated ID, and
 * only then sets its completion flag. ItemIconMasterDataManager also loads a material and combines
 * icon rows with sprites, colours and that material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Geo.Common;
using Geo.Common.Tools;

/// <summary>
/// Game-start readiness needs two things: the icon table must be parsed, and no material request
/// may still be outstanding. Startup readiness is always true because nothing loads at startup.
/// </summary>
public class ItemIconMasterDataManager : Singleton<ItemIconMasterDataManager>, IMasterDataLoader
{
	private const int INVALID_ID = 0;

	/// <summary>
	/// Looked up through UIManager on every access, so the UI manager must exist whenever an icon
	/// is built, though not while the tables load.
	/// </summary>
	private UIBtlSpritesManager sprite_man { get { return SingletonMonoBehaviour <UIManager>.Instance.BtlSpriteManager; } }

	/// <summary>
	/// マスターデータの読み込みが完了しているかどうか（ 起動時 ）
	/// </summary>
	public bool IsLoadEndOnStartup { get { return true; } }

	/// <summary>
	/// マスターデータの読み込みが完了しているかどうか（ ゲーム開始時 ）
	/// </summary>
	public bool IsLoadEndOnGameStart { get { return (is_load_end_icon_master && !(material_load_request_count > 0)); } }

	/// <summary>
	/// 起動時（ InjectionApplicationクラスからしか呼ばれない ）
	/// </summary>
	public void RequestLoadOnStartup()
	{}

	/// <summary>
	/// ゲーム開始処理の檮動同期。( この時点でDataWindowへの挿入が完了しています )
	/// </summary>
	public void RequestLoadOnGameStart()
	{
		// Restarts both the table load and the material loads, resetting their progress first.
		LoadIconReq();
	}

	/// <summary>
	/// 各データへの挿入処理・起動時
	/// </summary>
	public void AttachOnStartup()
	{}

	/// <summary>
	/// 各データへの挿入処理・ゲーム開始時
	/// </summary>
	public void AttachOnGameStart()
	{}

	/// <summary>
	/// Stays false from LoadIconReq until the table callback receives a non-null text asset; if the
	/// asset never arrives, IsLoadEndOnGameStart stays false.
	/// </summary>
	private bool is_load_end_icon_master = false;

	/// <summary>
	/// 吹き出しアイコンデータをロードする
	/// </summary>
	public void LoadIconReq()
	{
		// Reset first so that a reload reports not-ready until the new callback has parsed the new
		// text.
		is_load_end_icon_master = false;

		string path = "Data/MasterData/" + Geo.MasterData.ItemIconData.MASTER_BASE_NAME;

		// The kickback id 0 is not read by load_object_callback, since only one table goes through
		// it.
		Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path, 0, load_object_callback, ResourceManager.ResourceLocation.Auto);

		// Materials are requested alongside the table; each has its own completion tracking, so
		// either may finish first.
		load_icon_material();
	}

	/// <summary>
	/// Pairs a resource path with the enum key for the material; the key travels as the integer
	/// kickback id and is cast back in on_load_finish_material.
	/// </summary>
	private class MaterialLoadParameter
	{
		public readonly string Path;
		public readonly ItemIconMaterialType Type;
		public MaterialLoadParameter( string _path, ItemIconMaterialType _type )
		{
			Path = _path;
			Type = _type;
		}
	}
	/// <summary>
	/// Each entry becomes one request and one dictionary key, so adding an entry needs no other
	/// change to the loading code.
	/// </summary>
	private static MaterialLoadParameter[] material_load_parameters = new MaterialLoadParameter[] {
		new MaterialLoadParameter( "UI/common/ColorLayer", ItemIconMaterialType.ColorLayer ),
	};

	/// <summary>
	/// Number of material requests not yet answered; readiness checks that it is no longer above
	/// zero.
	/// </summary>
	private int material_load_request_count = 0;

	/// <summary>
	/// アイコン素材をロードする
	/// </summary>
	private void load_icon_material()
	{
		// Cleared first because on_load_finish_material ignores keys that already exist, so old
		// materials would otherwise block reloaded ones.
		materials.Clear();
		material_load_request_count = 0;

		for( int i=0; i<material_load_parameters.Length; i++ )
		{
			// Counted before the request is issued, so the count is already positive when the
			// matching callback decrements it.
			material_load_request_count++;
			MaterialLoadParameter param = material_load_parameters[i];
			// The enum value is passed as the kickback id so the callback knows which key to store
			// the material under.
			Singleton<ResourceManager>.Instance.LoadResourceFromResourcesAsync<Material>( param.Path, (int)param.Type, on_load_finish_material );
		}
	}

	private void on_load_finish_material( ResourceHolder _loaded_object, int _kickback_id )
	{
		// Decremented before any early return, so a failed or empty load still counts as answered
		// and cannot hold readiness back forever.
		material_load_request_count--;

		// The material is read out before the holder is disposed, and the holder is disposed
		// whether or not a material was found.
		Material material = ResourceHolder.GetResource<Material>(_loaded_object);
		if( _loaded_object != null )
			_loaded_object.Dispose();

		if( null == material )
			return;

		ItemIconMaterialType type = (ItemIconMaterialType)_kickback_id;
		// The first material stored for a type is kept; a later one for the same type is dropped.
		if( materials.ContainsKey(type) )
			return;

		materials.Add( type, material );
	}

	/// <summary>
	/// ロード終了コールバック
	/// </summary>
	private void load_object_callback(ResourceHolder _loaded_object, int _kickback_id)
	{
		// If no text asset comes back, the method returns without disposing or parsing, and
		// is_load_end_icon_master stays false.
		TextAsset textobj = ResourceHolder.GetResource<TextAsset>(_loaded_object);

		if (null == textobj)
		{
			return;
		}

		// The text is copied into a local string before the holder is disposed.
		string result = textobj.text;

		_loaded_object.Dispose();

		load_icon_data( result );
		// Set only after parsing completes, so nothing reads a half-filled dictionary as ready.
		is_load_end_icon_master = true;
	}

	/// <summary>
	/// 吹き出しアイコンデータ読み込み処理
	/// マスターデータをパースして、DBに追加する
	/// </summary>
	private void load_icon_data(string _text)
	{
		Geo.MasterData.ItemIconData[] icon_masters = ExcelTextDataImporter.ConvertData<Geo.MasterData.ItemIconData>( _text, true );

		// Cleared before adding so that a reload replaces the previous rows instead of merging
		// into them.
		icon_master_dictionary.Clear();
		foreach( Geo.MasterData.ItemIconData icon_data in icon_masters )
		{
			ItemIconMasterData master_data = new ItemIconMasterData( icon_data );
			add_dictionary( master_data );
		}
	}

	/// <summary>
	/// アイコンデータをDBに追加
	/// </summary>
	private void add_dictionary(ItemIconMasterData _data)
	{

		//IDが問題の場合
		if (_data.iconID == INVALID_ID)
		{
			// Rows with icon ID 0 are dropped, so CreateFromIconId(0) always returns
			// INVALID_PARAM.
			return;
		}

		//生成したアイテムIDが既に含まれていたら何もしない
		if(icon_master_dictionary.ContainsKey(_data.iconID))
		{
			// The first row for an icon ID wins; later rows with the same ID are ignored.
			return;
		}

		icon_master_dictionary.Add(_data.iconID, _data);
	}

	/// <summary>
	/// Filled only by load_icon_data; both icon builders return INVALID_PARAM for any ID missing
	/// here.
	/// </summary>
	private Dictionary<int, ItemIconMasterData> icon_master_dictionary = new Dictionary<int, ItemIconMasterData>();

	/// <summary>
	/// Indexes 0 to 5 line up with ColorType White through Purple. For example, colour ID 1 gives
	/// Red, Color32(240, 80, 80, 255), which converts to about (0.941, 0.314, 0.314, 1).
	/// </summary>
	private UnityEngine.Color[] array_color = {
		(UnityEngine.Color)new UnityEngine.Color32( 255, 255, 255, 255 ),
		(UnityEngine.Color)new UnityEngine.Color32( 240, 80, 80, 255 ),
		(UnityEngine.Color)new UnityEngine.Color32( 80, 180, 230, 255 ),
		(UnityEngine.Color)new UnityEngine.Color32( 255, 240, 135, 255 ),
		(UnityEngine.Color)new UnityEngine.Color32( 160, 235, 110, 255 ),
		(UnityEngine.Color)new UnityEngine.Color32( 200, 110, 235, 255 )
	};

	/// <summary>
	/// 色のID
	/// </summary>
	private enum ColorType
	{
		/// <summary>
		/// These values are the colour IDs stored in the icon table. White through Purple (0 to 5)
		/// index array_color, while Rank (6), AttributeColor (7) and PrimaryColor (8) are resolved
		/// by the builders.
		/// </summary>
		White,
		Red,
		Blue,
		Yellow,
		Green,
		Purple,
		/// <summary>
		/// Rank is resolved from item rarity only on the item-master path; from an icon ID alone it
		/// reaches get_icon_color's default branch and becomes white.
		/// </summary>
		Rank,
		AttributeColor,
		PrimaryColor,	// Primaryイメージ用の色指定
	};

	private enum ItemIconMaterialType
	{
		/// <summary>
		/// None means the layer uses no material, and get_icon_material returns null for it.
		/// </summary>
		None,
		ColorLayer,
	};

	/// <summary>
	/// Filled by the material callbacks. An icon built before a material arrives, or after its load
	/// failed, gets a null material.
	/// </summary>
	private Dictionary<ItemIconMaterialType, Material> materials = new Dictionary<ItemIconMaterialType, Material>();

	/// <summary>
	/// ページ単位マスターデータアイテムからアイコンデータを構築して返す
	/// </summary>
	public ItemIconParam CreateAndGetItemIconParam( ItemMasterData _master_data )
	{
		ItemIconParam data = ItemIconParam.INVALID_PARAM;
		int icon_id = _master_data.IconID;
		ItemIconMasterData master = null;

		// 銃種と砲種はIconIDではなくマスターデータアイテムから作成する
		if (_master_data.ItemType == GameParameter.ItemType.Arms || _master_data.ItemType == GameParameter.ItemType.Avatar)
		{
			// Arms and Avatar items skip the icon table and ignore IconID entirely; their icons
			// are derived from the item's own fields.
			data = create_icon_equip( _master_data );
			return data;
		}

		// An unknown icon ID, or an icon table that has not loaded yet, gives INVALID_PARAM.
		if (!icon_master_dictionary.TryGetValue(icon_id, out master))
		{
			return ItemIconParam.INVALID_PARAM;
		}

		// アイコン画像
		IconImage icon_image_1 = create_icon_image_from_item_master(master.iconName1, master.iconColorID1, _master_data);
		IconImage icon_image_2 = create_icon_image_from_item_master(master.iconName2, master.iconColorID2, _master_data);

		// 下地の画像
		IconImage base_image = CreateIconImageBase(master.baseImageType);

		// A layer whose sprite name is empty becomes INVALID_ICON_IMAGE, so a row can define two,
		// one or no foreground layers.
		data = new ItemIconParam(master.iconType, icon_image_1, icon_image_2, base_image);

		return data;
	}

	/// <summary>
	/// アイコンIDからアイコンを作る
	/// </summary>
	public ItemIconParam CreateFromIconId(int _icon_id)
	{
		// With no item master available, Rank and AttributeColor IDs cannot be resolved here and
		// fall back to white with the colour-layer material.
		ItemIconMasterData master = null;
		if (!icon_master_dictionary.TryGetValue(_icon_id, out master))
			return ItemIconParam.INVALID_PARAM;

		// アイコン画像
		IconImage icon_image_1 = create_icon_image_from_icon_id(master.iconName1, master.iconColorID1);
		IconImage icon_image_2 = create_icon_image_from_icon_id(master.iconName2, master.iconColorID2);

		// 下地の画像
		IconImage base_image = CreateIconImageBase(master.baseImageType);

		return new ItemIconParam( master.iconType, icon_image_1, icon_image_2, base_image );
	}

	/// <summary>
	/// DBにある吹き出し画像セルからアイコンイメージを作成する
	/// </summary>
	private IconImage create_icon_image_from_icon_id(string _sprite_name, int _color_id)
	{
		// The sprite lookup is skipped for an empty name, which marks the layer as unused.
		if (string.IsNullOrEmpty(_sprite_name))
		{
			return IconImage.INVALID_ICON_IMAGE;
		}

		// 吹き出し画像
		Sprite sprite_image = sprite_man.SpritebyName(_sprite_name);

		// 色
		UnityEngine.Color color = UnityEngine.Color.white;
		ItemIconMaterialType material_type;

		// Only PrimaryColor drops the material. Every other ID takes a palette colour with
		// ColorLayer; for example, ID 6 gives white from the default branch of get_icon_color.
		switch ((ColorType)_color_id)
		{
			// ColorTypeでマテリアルを指定しない色はここへ
			case ColorType.PrimaryColor:
				{
					color = UnityEngine.Color.white;
					material_type = ItemIconMaterialType.None;
				}
				break;

			default:
				{
					color = get_icon_color(_color_id);
					material_type = ItemIconMaterialType.ColorLayer;
				}
				break;
		}

		// マテリアル
		Material material = get_icon_material(material_type);

		return new IconImage(sprite_image, color, material);
	}
	/// <summary>
	/// マスターデータアイテムからアイコン画像を作成する
	/// </summary>
	private IconImage create_icon_image_from_item_master(string _sprite_name, int _color_id, ItemMasterData _item_master)
	{
		if (string.IsNullOrEmpty(_sprite_name))
		{
			return IconImage.INVALID_ICON_IMAGE;
		}

		// 吹き出し画像
		Sprite sprite_image = sprite_man.SpritebyName(_sprite_name);

		// 色
		UnityEngine.Color color = UnityEngine.Color.white;
		ItemIconMaterialType material_type;

		switch ((ColorType)_color_id)
		{
			// ColorTypeでマテリアルを指定しない色はここへ
			case ColorType.Rank:
				{
					// The rarity value is cast to ItemRank and coloured through ItemRankColor.
					color = ItemRankColor.GetColor((ItemRank)_item_master.Rarity);
					material_type = ItemIconMaterialType.ColorLayer;
				}
				break;
			case ColorType.AttributeColor:
				{
					// Without a projectile master the colour stays white, but the colour-layer
					// material is still applied.
					if (null != _item_master.EditProjectileMaster)
					{
						color = UIBtlSkillPanels.Instance.ElementColor(BulletEnumsDefinitions.ConvertToBulletElementUI(_item_master.EditProjectileMaster.ElementType));
					}
					material_type = ItemIconMaterialType.ColorLayer;
				}
				break;
			case ColorType.PrimaryColor:
				{
					color = UnityEngine.Color.white;
					material_type = ItemIconMaterialType.None;
				}
				break;
			
			default:
				{
					// IDs 0 to 5 take palette colours, and any other unlisted ID becomes white.
					color = get_icon_color(_color_id);
					material_type = ItemIconMaterialType.ColorLayer;
				}
				break;
		}

		// マテリアル
		Material material = get_icon_material( material_type );

		return new IconImage(sprite_image, color, material);
	}

	/// <summary>
	/// 下地画像からアイコン画像を作成する
	/// </summary>
	public IconImage CreateIconImageBase(ItemIconBaseType _base_type)
	{
		// Three base types map to fixed sprite names; any other value returns INVALID_ICON_IMAGE
		// before a sprite is looked up.
		string sprite_name = string.Empty;
		switch(_base_type)
		{
			case ItemIconBaseType.Item:			sprite_name = "ic_base_00";				break;//アイテム
			case ItemIconBaseType.Buff:			sprite_name = "ic_stabase_attack";		break;//攻バフ
			case ItemIconBaseType.DefenseBuff:	sprite_name = "ic_stabase_guard";		break;//防バフ
			default:
				return IconImage.INVALID_ICON_IMAGE;
		}

		Sprite sprite_image = sprite_man.SpritebyName(sprite_name);

		// Passing None yields a null material, so the base layer is drawn in plain white without
		// the colour layer.
		Material material = get_icon_material(ItemIconMaterialType.None);

		IconImage data = new IconImage(sprite_image, UnityEngine.Color.white, material);

		return data;
	}

	/// <summary>
	/// 色を作成
	/// </summary>
	private UnityEngine.Color get_icon_color(int _color_id)
	{
		UnityEngine.Color ret_color;

		// IDs outside 0 to 5, including negative ones, land in the default branch, so array_color
		// is never indexed out of range.
		switch ((ColorType)_color_id)
		{
			case ColorType.White:		ret_color = array_color[ 0 ];			break;
			case ColorType.Red:			ret_color = array_color[ 1 ];			break;
			case ColorType.Blue:		ret_color = array_color[ 2 ];			break;
			case ColorType.Yellow:		ret_color = array_color[ 3 ];			break;
			case ColorType.Green:		ret_color = array_color[ 4 ];			break;
			case ColorType.Purple:		ret_color = array_color[ 5 ];			break;

			// 初期値を設定
			default:					ret_color = array_color[ 0 ];			break;
		}

		return ret_color;
	}

	private Material get_icon_material( ItemIconMaterialType _type )
	{
		// Null is returned both for None and for a type whose material has not loaded, and callers
		// pass that null straight into IconImage.
		if( ItemIconMaterialType.None == _type )
			return null;

		if( !materials.ContainsKey(_type) )
			return null;

		return materials[_type];
	}

	/// <summary>
	/// 装備品のアイコンを作成する
	/// </summary>
	private ItemIconParam create_icon_equip(ItemMasterData _master_data)
	{
		Sprite sprite;
		// Rarity sets the default colour; only the Bullet branch replaces it, with the element
		// colour of its projectile.
		UnityEngine.Color color = ItemRankColor.GetColor((ItemRank)_master_data.Rarity);
		Material material = get_icon_material( ItemIconMaterialType.ColorLayer );

		// 銃
		if (_master_data.ItemType == GameParameter.ItemType.Arms)
		{
			switch(_master_data.ArmsCategory)
			{
			case GameParameter.ArmsCategory.Guns:
			case GameParameter.ArmsCategory.Melee:
				// Guns and Melee pick their sprite by form category, while the default branch uses
				// the ArmsCategory overload of IconArms.
				sprite = UIManager.Instance.BtlSpriteManager.IconArms(_master_data.ArmsFormCategory);
				break;
			case GameParameter.ArmsCategory.Bullet:
				// For a bullet, both the sprite and the colour come from EditProjectileMaster,
				// converted through BulletEnumsDefinitions.
				sprite = UIManager.Instance.BtlSpriteManager.BulletButton(BulletEnumsDefinitions.ConvertToBulletTypeUI(_master_data.EditProjectileMaster.IconType));
				color = SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.ElementColor( BulletEnumsDefinitions.ConvertToBulletElementUI( _master_data.EditProjectileMaster.ElementType ) );
				break;
			default:
				sprite = UIManager.Instance.BtlSpriteManager.IconArms(_master_data.ArmsCategory);
				break;
			}
		}
		// 砲
		else if (_master_data.ItemType == GameParameter.ItemType.Avatar)
		{
			sprite = UIManager.Instance.BtlSpriteManager.IconAvatar(_master_data.AvatarTypeID);
		}
		// それ以外は不正な値
		else
		{
			// CreateAndGetItemIconParam only calls this for Arms or Avatar, so this branch is
			// reached only by other item types.
			return ItemIconParam.INVALID_PARAM;
		}

		return new ItemIconParam(sprite, color, material);
	}

	/// <summary>
	/// 銃のIconParamデータを生成
	/// </summary>
	public ItemIconParam CreateIconParam(GameParameter.ArmsCategory _arms_category)
	{
		// Builds an icon from the category alone: white colour with the colour-layer material,
		// which may be null if it has not loaded.
		Sprite sprite = UIManager.Instance.BtlSpriteManager.IconArms(_arms_category);
		UnityEngine.Color color = UnityEngine.Color.white;
		Material material = get_icon_material( ItemIconMaterialType.ColorLayer );

		return new ItemIconParam(sprite, color, material);
	}

	/// <summary>
	/// 砲のIconParamデータを生成
	/// </summary>
	public ItemIconParam CreateIconParam(GameParameter.AvatarType _avatar_category)
	{
		Sprite sprite = UIManager.Instance.BtlSpriteManager.IconAvatar(_avatar_category);
		UnityEngine.Color color = UnityEngine.Color.white;
		Material material = get_icon_material( ItemIconMaterialType.ColorLayer );

		return new ItemIconParam(sprite, color, material);
	}
}

/// <summary>
/// Holds item and equipment rows in one dictionary and drives the sub-loaders through a holder.
/// isReady becomes true only after bullet setup, which waits for every load.
/// </summary>
public class ItemMasterDataManager : Singleton<ItemMasterDataManager>, IMasterDataLoader, IReadyCheckable
{
	/// <summary>
	/// Sent as the kickback id so the shared on_load_callback can route the text to the right
	/// parser.
	/// </summary>
	private enum LoadType
	{
		ItemData = 0,
		EquipData,
	};

	public const int INVALID_ID = 0;

	private bool is_load_end_item_data = false;
	private bool is_load_end_equip_data = false;
	//弾設定完了したか
	private bool is_setup_bullets_done = false;

	/// <summary>
	/// Item and equipment rows share one ID space. If both tables contain an ID, whichever callback
	/// runs first keeps it.
	/// </summary>
	private Dictionary<int, ItemMasterData> item_master_dictionary = new Dictionary<int,ItemMasterData>();
	private MasterDataLoaderHolder master_data_loader_holder = new MasterDataLoaderHolder();

	/// <summary>
	/// The holder's combined flags feed IsLoadEndOnStartup and IsLoadEndOnGameStart, and
	/// RequestLoadOnStartup and RequestLoadOnGameStart are forwarded to it.
	/// </summary>
	public ItemMasterDataManager()
	{
		master_data_loader_holder.Add(Singleton<TrapMasterDataManager>.Instance);
		master_data_loader_holder.Add(Singleton<ItemIconMasterDataManager>.Instance);
		master_data_loader_holder.Add(Singleton<ShopMasterDataManager>.Instance);
		master_data_loader_holder.Add(Singleton<ArmsGradeUpMasterDataManager>.Instance);
		master_data_loader_holder.Add( Singleton<PlayerEquipModelDataManager>.Instance );
	}

	public static bool IsInvalidID(int _target_master_id)
	{
		return (_target_master_id == INVALID_ID);
	}

	/// <summary>
	/// Besides both load phases, bullet setup must be done, and it only completes after the
	/// coroutine has seen every load flag.
	/// </summary>
	public bool isReady { get{return IsLoadEndOnStartup && IsLoadEndOnGameStart && is_setup_bullets_done;} }

	public bool IsLoadEndOnStartup
	{
		get{return master_data_loader_holder.IsLoadEndOnStartup;}
	}

	public bool IsLoadEndOnGameStart
	{
		// True only when the sub-loaders and both of this class's own tables are done.
		get{return(master_data_loader_holder.IsLoadEndOnGameStart && is_load_end_item_data && is_load_end_equip_data);}
	}

	public void RequestLoadOnStartup()
	{
		master_data_loader_holder.RequestLoadOnStartup();
	}

	public void RequestLoadOnGameStart()
	{
		// Clearing comes first so that the dictionary and flags are reset before any new callback
		// can add rows.
		clear_dictionary();
		load_itemdata();
		load_equipdata();
		master_data_loader_holder.RequestLoadOnGameStart();
		// Reset before the fiber starts so isReady reads false until the coroutine finishes
		// setting up bullets.
		is_setup_bullets_done = false;
		SysManager.AddFiber(setup_bullet_coroutine());
	}

	public void AttachOnStartup()
	{
	}

	public void AttachOnGameStart()
	{
		// Calls Attach on every stored row, so it only reaches rows whose tables have already
		// loaded.
		foreach(KeyValuePair<int,ItemMasterData> pair in item_master_dictionary)
		{
			pair.Value.Attach();
		}
	}

	/// <summary>
	/// Returns null both for ID 0 and for an ID that is not in the dictionary.
	/// </summary>
	public ItemMasterData Find(int _target_master_id)
	{
		if(IsInvalidID(_target_master_id))
		{
			return null;
		}

		ItemMasterData item_master_data;

		if(item_master_dictionary.TryGetValue(_target_master_id, out item_master_data))
		{
			return item_master_data;
		}

		return null;
	}

	private void on_load_callback(ResourceHolder _loaded_object, int _kickback_id)
	{
		TextAsset text_object = ResourceHolder.GetResource<TextAsset>(_loaded_object);

		// If no text asset arrives, the matching flag stays false, so the bullet coroutine keeps
		// waiting and isReady stays false.
		if(null == text_object)
		{
			return;
		}

		string result = text_object.text;

		_loaded_object.Dispose();

		// An unrecognised kickback id is ignored, and its text has already been read and the
		// holder disposed.
		switch((LoadType)_kickback_id)
		{
		case LoadType.ItemData:
			finish_load_item_data(result);
			break;
			
		case LoadType.EquipData:
			finish_load_equip_data(result);
			break;
		}
	}

	private void load_itemdata()
	{
		is_load_end_item_data = false;
		string path = "Data/MasterData/" + Geo.MasterData.ItemData.MASTER_BASE_NAME;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path, (int)LoadType.ItemData, on_load_callback, ResourceManager.ResourceLocation.Auto );
	}

	private void finish_load_item_data(string _text)
	{
		// Parses the table's text with the MASTER_ID import type.
		Geo.MasterData.ItemData[] item_masters = ExcelTextDataImporter.ConvertData<Geo.MasterData.ItemData>(_text, TSVTextDataImporter.ImportType.MASTER_ID);

		// No clear here, because both tables fill the same dictionary and clearing it would erase
		// the other table's rows; clear_dictionary handles this before loading.
		foreach(Geo.MasterData.ItemData item_data in item_masters)
		{
			ItemMasterData master_data = new ItemMasterData(item_data);
			add_dictionary(master_data);
		}

		is_load_end_item_data = true;
	}

	private void load_equipdata()
	{
		is_load_end_equip_data = false;
		string path = "Data/MasterData/" + Geo.MasterData.Player_EquipData.MASTER_BASE_NAME;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path, (int)LoadType.EquipData, on_load_callback, ResourceManager.ResourceLocation.Auto );
	}

	private void finish_load_equip_data(string _text)
	{
		Geo.MasterData.Player_EquipData[] equip_masters = ExcelTextDataImporter.ConvertData<Geo.MasterData.Player_EquipData>(_text, TSVTextDataImporter.ImportType.MASTER_ID);

		foreach(Geo.MasterData.Player_EquipData Equip_data in equip_masters)
		{
			ItemMasterData master_data = new ItemMasterData(Equip_data);
			add_dictionary(master_data);
		}

		is_load_end_equip_data = true;
	}

	private void clear_dictionary()
	{
		// Also lowers both flags so that readiness drops as soon as a reload begins.
		item_master_dictionary.Clear();
		is_load_end_equip_data = false;
		is_load_end_item_data = false;
	}

	private void add_dictionary(ItemMasterData _item_master_data)
	{
		// Rows with ID 0 are skipped, and an ID already present keeps its first row.
		if(IsInvalidID(_item_master_data.ItemMasterID))
		{
			return;
		}

		if(item_master_dictionary.ContainsKey(_item_master_data.ItemMasterID))
		{
			return;
		}

		item_master_dictionary.Add(_item_master_data.ItemMasterID, _item_master_data);
	}

	private System.Collections.IEnumerator setup_bullet_coroutine()
	{
		// Yields until both load phases report done, including every sub-loader, so all rows exist
		// before bullets are set up.
		while(!IsLoadEndOnGameStart || !IsLoadEndOnStartup)
		{
			yield return null;
		}
		// The query runs lazily inside the foreach. set_bullet_edit_data changes the stored values
		// but adds or removes no keys, so enumerating the dictionary is not disturbed.
		var _bullets = item_master_dictionary.Where(i=>i.Value.ArmsCategory == Geo.Common.GameParameter.ArmsCategory.Bullet).Select( b => b.Key );
		foreach(int _key in _bullets)
		{
			item_master_dictionary[_key].set_bullet_edit_data();
		}
		// The final condition of isReady, set only after every bullet row has been processed.
		is_setup_bullets_done = true;
	}

	public Geo.Common.GameParameter.ItemType ConvertItemType(int _master_id)
	{
		// These converters read through the singleton instance and return the enum's None when
		// Find gives null, which includes ID 0.
		var _master = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );
		if( null == _master )
			return Geo.Common.GameParameter.ItemType.None;
		return _master.ItemType;
	}
	public Geo.Common.GameParameter.ArmsCategory ConvertArmsCategory(int _master_id)
	{
		var _master = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );
		if( null == _master )
			return Geo.Common.GameParameter.ArmsCategory.None;
		return _master.ArmsCategory;
	}
	public Geo.Common.GameParameter.ArmsFormCategory ConvertArmsFormCategory(int _master_id)
	{
		var _master = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );
		if( null == _master )
			return Geo.Common.GameParameter.ArmsFormCategory.None;
		return _master.ArmsFormCategory;
	}
	public Geo.Common.GameParameter.AvatarType ConvertAvatarCategory(int _master_id)
	{
		var _master = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );
		if( null == _master )
			return Geo.Common.GameParameter.AvatarType.None;
		return _master.AvatarTypeID;
	}

	public static RoughItemType ConvertRoughItemType( Geo.Common.GameParameter.ItemType _item_type )
	{
		// Consumables, traps and materials map to Item, while Arms and Avatar map to Equip; any
		// other type gives Invalid.
		RoughItemType type = RoughItemType.Invalid;
		switch( _item_type )
		{
			case Geo.Common.GameParameter.ItemType.ConsumptionItem:
			case Geo.Common.GameParameter.ItemType.Trap:
			case Geo.Common.GameParameter.ItemType.MaterialItem:
				type = RoughItemType.Item;
				break;

			case Geo.Common.GameParameter.ItemType.Arms:
			case Geo.Common.GameParameter.ItemType.Avatar:
				type = RoughItemType.Equip;
				break;
			default:
				type = RoughItemType.Invalid;
				break;
		}

		return type;
	}

	private const float GUNS_RATE = 0.01f;
	/// <summary>
	/// 整数値を0.01倍した値を返します
	/// </summary>
	public static float ConvertGunsValue( int _target )
	{
		// Scales a stored integer by 0.01, so 150 becomes 1.5f, with float rounding on values that
		// are not exact.
		return _target * GUNS_RATE;
	}
}

/// <summary>
/// Groups shop rows by shopID, keeping one row per displayID within each group, and filters them by
/// cleared missions when they are read.
/// </summary>
public class ShopMasterDataManager : Singleton<ShopMasterDataManager>, IMasterDataLoader
{
	private const int INVALID_ID = 0;

	/// <summary>
	/// マスターデータの読み込みが完了しているかどうか（ 起動時 ）
	/// </summary>
	public bool IsLoadEndOnStartup { get { return true; } }

	/// <summary>
	/// マスターデータの読み込みが完了しているかどうか（ ゲーム開始時 ）
	/// </summary>
	public bool IsLoadEndOnGameStart { get { return isLoadEnd; } }

	/// <summary>
	/// 起動時（ InjectionApplicationクラスからしか呼ばれない ）
	/// </summary>
	public void RequestLoadOnStartup()
	{}

	/// <summary>
	/// ゲーム開始処理の檮動同期。( この時点でDataWindowへの挿入が完了しています )
	/// </summary>
	public void RequestLoadOnGameStart()
	{
		LoadMasterDataReq();
	}

	/// <summary>
	/// 各データへの挿入処理・起動時
	/// </summary>
	public void AttachOnStartup()
	{}

	/// <summary>
	/// 各データへの挿入処理・ゲーム開始時
	/// </summary>
	public void AttachOnGameStart()
	{}

	public bool isLoadEnd{ get; private set; }

	/// <summary>
	/// マスターデータの読み込み開始
	/// </summary>
	public void LoadMasterDataReq()
	{
		isLoadEnd = false;
		string path = "Data/MasterData/" + Geo.MasterData.ShopData.MASTER_BASE_NAME;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path, 0, load_object_callback, ResourceManager.ResourceLocation.Auto);
	}

	/// <summary>
	/// ロード終了コールバック
	/// </summary>
	private void load_object_callback(ResourceHolder _loaded_object, int _kickback_id)
	{
		TextAsset textobj = ResourceHolder.GetResource<TextAsset>(_loaded_object);

		if (null == textobj)
		{
			return;
		}

		string result = textobj.text;

		_loaded_object.Dispose();

		load_master_data( result );
		// Set after parsing; if the asset fails to load, this flag stays false.
		isLoadEnd = true;
	}

	/// <summary>
	/// マスター読み込み処理
	/// </summary>
	/// <param name="_text"></param>
	private void load_master_data(string _text)
	{
		Geo.MasterData.ShopData[] masters = ExcelTextDataImporter.ConvertData<Geo.MasterData.ShopData>(_text, true);

		// Cleared so that a reload replaces all of the shop groups.
		master_data_dictionary.Clear();
		foreach (Geo.MasterData.ShopData data in masters)
		{
			ShopMasterData master_data = new ShopMasterData(data);
			add_dictionary(master_data);
		}
	}

    private class ShopMasterDataList
    {
        /// <summary>
        /// Returns a new copy on every read, so callers cannot change the stored list.
        /// </summary>
        public List<ShopMasterData> listShopmMasterData { get { return new List<ShopMasterData>(list_master_data); } }

        private List<ShopMasterData> list_master_data = new List<ShopMasterData>();

        public void AddMasterData(ShopMasterData _master_data)
        {
            // The first row with a given displayID in this shop is kept, and later duplicates are
            // dropped.
            if (0 <= list_master_data.FindIndex((ShopMasterData _data) => { return _master_data.displayID == _data.displayID; }))
            {
                return;
            }

            list_master_data.Add(_master_data);
        }
    }

    private void add_dictionary(ShopMasterData _master_data)
    {
		// Rows with shopID 0 are dropped; a shop's group is created when its first valid row
		// arrives.
		if (INVALID_ID == _master_data.shopID)
		{
			return;
		}

        ShopMasterDataList shop_master_list = null;
        if (!master_data_dictionary.TryGetValue(_master_data.shopID, out shop_master_list))
        {
            shop_master_list = new ShopMasterDataList();
            master_data_dictionary.Add(_master_data.shopID, shop_master_list);
        }

        shop_master_list.AddMasterData(_master_data);
    }

    private Dictionary<int, ShopMasterDataList> master_data_dictionary = new Dictionary<int, ShopMasterDataList>();

    /// <summary>
    /// クリアミッションに合わせてデータを返す
    /// </summary>
    public ShopMasterData[] GetArrayShopMasterData(int _shop_id)
    {
        ShopMasterDataList total_master_list = null;
        // Returns null for an unknown shop, but an empty array when a known shop has no rows
        // available yet.
        if (!master_data_dictionary.TryGetValue(_shop_id, out total_master_list))
        {
            return null;
        }

        List<ShopMasterData> list_shop_master = new List<ShopMasterData>();

        foreach (ShopMasterData master_data in total_master_list.listShopmMasterData)
        {
            // クリアミッションいなければスキップ
            if (0 != master_data.missionID)
            {
                // A missionID of 0 means the row has no condition; any other value needs that
                // mission to be cleared.
                if (!Singleton<MissionDataManager>.Instance.IsCleardMissionID(master_data.missionID))
                {
                    continue;
                }
            }

			list_shop_master.Add(master_data);
        }

        return list_shop_master.ToArray();
    }

}

/// <summary>
/// Keys trap rows by scriptID; loading follows the same request, callback and flag pattern as the
/// shop loader.
/// </summary>
public class TrapMasterDataManager : Singleton<TrapMasterDataManager>, IMasterDataLoader
{
	private const int INVALID_ID = 0;
	public const GameParameter.ScriptType TRAP_SCRIPT_ID = GameParameter.ScriptType.Trap;

	/// <summary>
	/// マスターデータの読み込みが完了しているかどうか（ 起動時 ）
	/// </summary>
	public bool IsLoadEndOnStartup { get { return true; } }

	/// <summary>
	/// マスターデータの読み込みが完了しているかどうか（ ゲーム開始時 ）
	/// </summary>
	public bool IsLoadEndOnGameStart { get { return isLoadEnd; } }

	/// <summary>
	/// 起動時（ InjectionApplicationクラスからしか呼ばれない ）
	/// </summary>
	public void RequestLoadOnStartup()
	{}

	/// <summary>
	/// ゲーム開始処理の檮動同期。( この時点でDataWindowへの挿入が完了しています )
	/// </summary>
	public void RequestLoadOnGameStart()
	{
		LoadTrapReq();
	}

	/// <summary>
	/// 各データへの挿入処理・起動時
	/// </summary>
	public void AttachOnStartup()
	{}

	/// <summary>
	/// 各データへの挿入処理・ゲーム開始時
	/// </summary>
	public void AttachOnGameStart()
	{}

	public bool isLoadEnd{ get; private set; }

	/// <summary>
	/// マスターデータの読み込み開始
	/// </summary>
	public void LoadTrapReq()
	{
		isLoadEnd = false;
		string path = "Data/MasterData/" + Geo.MasterData.Item_TrapData.MASTER_BASE_NAME;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path, 0, load_object_callback, ResourceManager.ResourceLocation.Auto);
	}

	/// <summary>
	/// ロード終了コールバック
	/// </summary>
	private void load_object_callback(ResourceHolder _loaded_object, int _kickback_id)
	{
		TextAsset textobj = ResourceHolder.GetResource<TextAsset>(_loaded_object);

		if (null == textobj)
		{
			return;
		}

		string result = textobj.text;

		_loaded_object.Dispose();

		load_trap_data( result );
		// Set only after a non-null asset is parsed, so a failed load leaves isLoadEnd false.
		isLoadEnd = true;
	}

	/// <summary>
	/// マスター読み込み処理
	/// </summary>
	/// <param name="_text"></param>
	private void load_trap_data(string _text)
	{
		Geo.MasterData.Item_TrapData[] masters = ExcelTextDataImporter.ConvertData<Geo.MasterData.Item_TrapData>(_text, true);

		trap_master_dictionary.Clear();
		foreach (Geo.MasterData.Item_TrapData data in masters)
		{
			TrapMasterData master_data = new TrapMasterData(data);
			add_dictionary(master_data);
		}
	}

	/// <summary>
	/// アイテムデータをDBに追加
	/// </summary>
	private void add_dictionary(TrapMasterData _trap_data)
	{

		//scriptIDが問題の場合
		if (_trap_data.scriptID == INVALID_ID)
		{
			// Rows with scriptID 0 are dropped and the first row for a script ID is kept, so
			// Find(0) returns null.
			return;
		}

		//生成したアイテムIDが既に含まれていたら何もしない
		if (trap_master_dictionary.ContainsKey(_trap_data.scriptID))
		{
			return;
		}
		trap_master_dictionary.Add(_trap_data.scriptID, _trap_data);
	}

	private Dictionary<int, TrapMasterData> trap_master_dictionary = new Dictionary<int,TrapMasterData>();

	/// <summary>
	/// スクリプトのIDからマスターデータを返す
	/// </summary>
	public TrapMasterData Find(int _target_script_id)
	{
		TrapMasterData trap_data;
		// Returns null for any script ID that is not stored, including before the table loads.
		if(trap_master_dictionary.TryGetValue(_target_script_id, out trap_data))
		{
			return trap_data;
		}

		return null;
	}
}

/// <summary>
/// アイテムID
/// </summary>
public class ItemID
{
	/// <summary>
	/// Pairs a long unique number with an int master ID. The constructor sets both through
	/// SetItemID, and later calls to SetItemID can replace them.
	/// </summary>
	public ItemID( long _unique_id, int _master_id)
	{
		SetItemID(_unique_id,_master_id);
	}

	/// <summary>
	/// ユニーク番号
	/// </summary>
	public long uniqueID{get; private set;}

	/// <summary>
	/// マスターデータ番号
	/// </summary>
	public int masterID{get; private set;}

	/// <summary>
	/// ユニークIDを外から取ってきて代入
	/// </summary>
	public void SetItemID(long _unieque_id, int _master_id)
	{
		uniqueID = _unieque_id;
		masterID = _master_id;
	}
}
