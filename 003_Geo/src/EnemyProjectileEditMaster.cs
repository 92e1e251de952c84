/*
 * Turns one enemy edit row into eight projectile entries, a root and seven derived slots, and
 * indexes them two ways. The constructor builds every entry in slot order into arrayProjectile. At
 * the same time it files each derived entry under the slot it names as its base, in a per-base
 * table. GetProjectile reads the flat array by slot, while GetDeriveData reads the per-base table
 * to find which entries spring from a given parent. Both indexes are filled once in the
 * constructor and the class never reassigns them after, so the lookups need no set-up call.
 */
using UnityEngine;
using System.Collections.Generic;

using Geo.MasterData;

public class EnemyProjectileEditMaster : IProjectileEditMaster
{
	/// <summary>
	/// Maps a base slot to the entries that name it as their base, in slot order. It is filled once
	/// in the constructor with all eight slot keys, and EditProjectilePriorityComparer compares the
	/// keys.
	/// </summary>
	private Dictionary<EditProjectilePriority, DerivedProjectileItem[]> dic_derive_data = new Dictionary<EditProjectilePriority, DerivedProjectileItem[]>(new EditProjectilePriorityComparer());

	/// <summary>
	/// Builds both indexes from the loaded row; the eight blocks below differ only in slot and in
	/// which numbered columns they read.
	/// </summary>
	public EnemyProjectileEditMaster(EnemyEditProjectileData _load_data)
	{
		this.EditID = _load_data.EditID;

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
		// Flat list in creation order: index 0 is Root and index N is DeriveN, the layout
		// GetProjectile relies on.
		List<DerivedProjectileItem> list_projectile = new List<DerivedProjectileItem>();

		DerivedProjectileItem add_projectile;
		// Root has no base and no derive condition, so it is given Invalid as owner and zero
		// offsets and angles.
		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Root,
			_load_data.RootProjectileId,
			EditProjectilePriority.Invalid,
			EditDeriveCondition.None,
			0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
		list_projectile.Add(add_projectile);

		// An Invalid owner keeps an entry out of every group; Root is given Invalid above, so it
		// normally shows up only in arrayProjectile.
		if (add_projectile.ownerPriority != EditProjectilePriority.Invalid)
		{
			dic_work[add_projectile.ownerPriority].Add(add_projectile);
		}


		// Each derived slot takes its base and condition as raw numbers from the row and casts
		// them to enums; the cast accepts any value, even one with no named member.
		add_projectile = new DerivedProjectileItem(
			EditProjectilePriority.Derive1,
			_load_data.DeriveProjectileId1,
			(EditProjectilePriority)_load_data.DeriveBase1,
			(EditDeriveCondition)_load_data.DeriveCondition1,
			_load_data.DerivePosX1, _load_data.DerivePosY1, _load_data.DerivePosZ1,
			_load_data.DeriveAngleX1, _load_data.DeriveAngleY1, _load_data.DeriveAngleZ1);
		list_projectile.Add(add_projectile);

		// The owner is a key into dic_work, which holds only Root and Derive1 to Derive7, so a
		// non-Invalid owner the comparer matches to none of them makes the indexer throw
		// KeyNotFoundException and aborts construction. Example: DeriveBase1 = Root, DeriveBase2 =
		// Root and DeriveBase3 = Derive1 give Root -> [Derive1, Derive2] and Derive1 -> [Derive3].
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

		// The array length is always 8, one entry per slot.
		this.arrayProjectile = list_projectile.ToArray();

		// Copies each group into an array, so every one of the eight slots gets a key, with an
		// empty array when nothing derives from it.
		foreach (KeyValuePair<EditProjectilePriority, List<DerivedProjectileItem>> item in dic_work)
		{
			this.dic_derive_data.Add(item.Key, item.Value.ToArray());
		}
	}

	// 編集ID
	public int EditID { get; private set; }

	// 弾
	public DerivedProjectileItem[] arrayProjectile { get; private set; }


	/// <summary>
	/// 弾のデータを取得する
	/// </summary>
	/// <param name="_priority"></param>
	/// <returns></returns>
	public DerivedProjectileItem GetProjectile(EditProjectilePriority _priority)
	{
		// Each case index must stay in step with the order entries were appended in the
		// constructor.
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
		// Invalid or any value outside the eight slots returns null rather than throwing.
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
		// TryGetValue leaves filter_arr null on a miss, so Invalid or an unknown slot yields null,
		// while a known slot with no children yields an empty array.
		this.dic_derive_data.TryGetValue(_base_priority, out filter_arr);
		return filter_arr;
	}
}
