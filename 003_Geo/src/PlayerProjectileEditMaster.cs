/*
 * Turns one player edit row into a ready-made projectile set. The set holds display and cost
 * fields cast from raw row numbers, eight projectile entries (a root and seven derived slots) and
 * summed stats. The constructor fills arrayProjectile in slot order and files each derived entry
 * under the slot named as its base; GetProjectile reads the flat array and GetDeriveData reads the
 * per-base table. It then feeds all eight projectile ids to a PlayerEditProjectileTotalStatus,
 * which looks each one up in MasterDataManager.projectileData, so building any instance reads that
 * master data.
 */
using UnityEngine;
using System.Collections.Generic;

using Geo.MasterData;

public class PlayerProjectileEditMaster : IProjectileEditMaster
{
	/// <summary>
	/// Shared placeholder built from a default-constructed row; because the constructor runs the
	/// total-status lookup, its totals come from whatever the projectile master returns when this
	/// static field is initialized.
	/// </summary>
	public static readonly PlayerProjectileEditMaster Invalid = new PlayerProjectileEditMaster(new PlayerEditProjectileData());
	/// <summary>
	/// Base slot to child entries, holding all eight slot keys once construction ends; children
	/// keep slot order within each group.
	/// </summary>
	private Dictionary<EditProjectilePriority, DerivedProjectileItem[]> dic_derive_data = new Dictionary<EditProjectilePriority, DerivedProjectileItem[]>(new EditProjectilePriorityComparer());

	/// <summary>
	/// Casting raw row numbers to enums accepts any value, including ones with no named member, so
	/// such values are stored as they come.
	/// </summary>
	public PlayerProjectileEditMaster(PlayerEditProjectileData _load_data)
	{
		this.EditID = _load_data.EditID;
		this.TargetType = (EditProjectileTarget)_load_data.TargetType;
		this.FormType = (Geo.Common.GameParameter.ProjectileType)_load_data.FormType;
		this.UseOP = _load_data.UseOP;
		this.ArmsDamage = _load_data.ArmsDamage;
		this.IconType = (BulletIconType)_load_data.IconTypeId;
		this.SizeType = (BulletSize)_load_data.IconSizeId;
		this.ElementType = (BulletElementType)_load_data.IconElementId;

		// 弾データをまとめるのに使用する
		Dictionary<EditProjectilePriority, List<DerivedProjectileItem>> dic_work = new Dictionary<EditProjectilePriority, List<DerivedProjectileItem>>()
		{
			{EditProjectilePriority.Root, new List<DerivedProjectileItem>()},
			{EditProjectilePriority.Derive1, new List<DerivedProjectileItem>()},
			{EditProjectilePriority.Derive2, new List<DerivedProjectileItem>()},
			{EditProjectilePriority.Derive3, new List<DerivedProjectileItem>()},
			{EditProjectilePriority.Derive4, new List<DerivedProjectileItem>()},
			{EditProjectilePriority.Derive5, new List<DerivedProjectileItem>()},
			{EditProjectilePriority.Derive6, new List<DerivedProjectileItem>()},
			{EditProjectilePriority.Derive7, new List<DerivedProjectileItem>()},
		};
		// Index 0 is Root and index N is DeriveN; GetProjectile depends on this order.
		List<DerivedProjectileItem> list_projectile = new List<DerivedProjectileItem>();

		DerivedProjectileItem add_projectile;
		// Root carries no base, condition, offset or angle, so it gets Invalid and zeros.
		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Root,
			_load_data.RootProjectileId,
			EditProjectilePriority.Invalid,
			EditDeriveCondition.None,
			0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
		list_projectile.Add(add_projectile);

		// Owners equal to Invalid are not grouped, which keeps Root, given Invalid above, out of
		// every child list.
		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		// Derived slots read their numbered columns; base and condition arrive as raw numbers and
		// are cast.
		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive1,
			_load_data.DeriveProjectileId1,
			(EditProjectilePriority)_load_data.DeriveBase1,
			(EditDeriveCondition)_load_data.DeriveCondition1,
			_load_data.DerivePosX1, _load_data.DerivePosY1, _load_data.DerivePosZ1,
			_load_data.DeriveAngleX1, _load_data.DeriveAngleY1, _load_data.DeriveAngleZ1);
		list_projectile.Add(add_projectile);

		// dic_work only has keys Root and Derive1 to Derive7, so an owner the comparer matches to
		// none of them makes this indexer throw KeyNotFoundException. Example: DeriveBase1 = Root
		// and DeriveBase2 = Derive1 put Derive1 under Root and Derive2 under Derive1.
		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive2,
			_load_data.DeriveProjectileId2,
			(EditProjectilePriority)_load_data.DeriveBase2,
			(EditDeriveCondition)_load_data.DeriveCondition2,
			_load_data.DerivePosX2, _load_data.DerivePosY2, _load_data.DerivePosZ2,
			_load_data.DeriveAngleX2, _load_data.DeriveAngleY2, _load_data.DeriveAngleZ2);
		list_projectile.Add(add_projectile);

		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive3,
			_load_data.DeriveProjectileId3,
			(EditProjectilePriority)_load_data.DeriveBase3,
			(EditDeriveCondition)_load_data.DeriveCondition3,
			_load_data.DerivePosX3, _load_data.DerivePosY3, _load_data.DerivePosZ3,
			_load_data.DeriveAngleX3, _load_data.DeriveAngleY3, _load_data.DeriveAngleZ3);
		list_projectile.Add(add_projectile);

		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive4,
			_load_data.DeriveProjectileId4,
			(EditProjectilePriority)_load_data.DeriveBase4,
			(EditDeriveCondition)_load_data.DeriveCondition4,
			_load_data.DerivePosX4, _load_data.DerivePosY4, _load_data.DerivePosZ4,
			_load_data.DeriveAngleX4, _load_data.DeriveAngleY4, _load_data.DeriveAngleZ4);
		list_projectile.Add(add_projectile);

		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive5,
			_load_data.DeriveProjectileId5,
			(EditProjectilePriority)_load_data.DeriveBase5,
			(EditDeriveCondition)_load_data.DeriveCondition5,
			_load_data.DerivePosX5, _load_data.DerivePosY5, _load_data.DerivePosZ5,
			_load_data.DeriveAngleX5, _load_data.DeriveAngleY5, _load_data.DeriveAngleZ5);
		list_projectile.Add(add_projectile);

		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive6,
			_load_data.DeriveProjectileId6,
			(EditProjectilePriority)_load_data.DeriveBase6,
			(EditDeriveCondition)_load_data.DeriveCondition6,
			_load_data.DerivePosX6, _load_data.DerivePosY6, _load_data.DerivePosZ6,
			_load_data.DeriveAngleX6, _load_data.DeriveAngleY6, _load_data.DeriveAngleZ6);
		list_projectile.Add(add_projectile);

		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive7,
			_load_data.DeriveProjectileId7,
			(EditProjectilePriority)_load_data.DeriveBase7,
			(EditDeriveCondition)_load_data.DeriveCondition7,
			_load_data.DerivePosX7, _load_data.DerivePosY7, _load_data.DerivePosZ7,
			_load_data.DeriveAngleX7, _load_data.DeriveAngleY7, _load_data.DeriveAngleZ7);
		list_projectile.Add(add_projectile);

		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}

		// Always eight entries, one per slot.
		this.arrayProjectile = list_projectile.ToArray();

		// Every slot gets an array, empty when no slot names it as base.
		foreach (KeyValuePair<EditProjectilePriority, List<DerivedProjectileItem>> item in dic_work)
		{
			this.dic_derive_data.Add(item.Key, item.Value.ToArray());
		}

		// 弾のステータスを合計する
		this.totalStatus = new PlayerEditProjectileTotalStatus();

		// Totals cover all eight ids whether or not a slot is grouped under a base; an id repeated
		// in two slots is counted twice, and ids the master lookup returns null for add nothing.
		this.totalStatus.AddData(_load_data.RootProjectileId);
		this.totalStatus.AddData(_load_data.DeriveProjectileId1);
		this.totalStatus.AddData(_load_data.DeriveProjectileId2);
		this.totalStatus.AddData(_load_data.DeriveProjectileId3);
		this.totalStatus.AddData(_load_data.DeriveProjectileId4);
		this.totalStatus.AddData(_load_data.DeriveProjectileId5);
		this.totalStatus.AddData(_load_data.DeriveProjectileId6);
		this.totalStatus.AddData(_load_data.DeriveProjectileId7);
	}

	// 編集ID
	public int EditID { get; private set; }
	// ターゲット設定
	public EditProjectileTarget TargetType { get; private set; }
	// 弾の形状
	public Geo.Common.GameParameter.ProjectileType FormType { get; private set; }
	// 消費OP
	public int UseOP { get; private set; }
	// 射撃ダメージ
	public int ArmsDamage { get; private set; }
	// ビジュアルアイコン配置
	public BulletIconType IconType { get; private set; }
	// ビジュアルアイコン大サイズ
	public BulletSize SizeType { get; private set; }
	// ビジュアルアイコン属性
	public BulletElementType ElementType { get; private set; }

	// 弾
	public DerivedProjectileItem[] arrayProjectile { get; private set; }

	// ステータスの合計
	public PlayerEditProjectileTotalStatus totalStatus { get; private set; }


	/// <summary>
	/// 弾のデータを取得する
	/// </summary>
	/// <param name="_priority"></param>
	/// <returns></returns>
	public DerivedProjectileItem GetProjectile(EditProjectilePriority _priority)
	{
		// Case indexes mirror the order entries were appended in the constructor.
		switch (_priority)
		{
			case EditProjectilePriority.Root: return this.arrayProjectile[0];
			case EditProjectilePriority.Derive1: return this.arrayProjectile[1];
			case EditProjectilePriority.Derive2: return this.arrayProjectile[2];
			case EditProjectilePriority.Derive3: return this.arrayProjectile[3];
			case EditProjectilePriority.Derive4: return this.arrayProjectile[4];
			case EditProjectilePriority.Derive5: return this.arrayProjectile[5];
			case EditProjectilePriority.Derive6: return this.arrayProjectile[6];
			case EditProjectilePriority.Derive7: return this.arrayProjectile[7];
		}
		// Invalid or any other value outside the eight slots yields null.
		return null;
	}

	/// <summary>
	/// 指定した親弾の派生弾を取得する
	/// </summary>
	/// <param name="_base_priority"></param>
	/// <returns></returns>
	public DerivedProjectileItem[] GetDeriveData(EditProjectilePriority _base_priority)
	{
		DerivedProjectileItem[] filter_arr;
		// A miss leaves filter_arr null, so callers get null for Invalid and an empty array for a
		// real slot with no children.
		this.dic_derive_data.TryGetValue(_base_priority, out filter_arr);
		return filter_arr;
	}
}
