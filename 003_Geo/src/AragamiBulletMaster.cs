/*
 * Represents one aragami bullet row. The icon size and colour are stored as enums, next to one id
 * per gun type. GetProjectileId selects the id for a GUN_TYPE. AttachMaster looks up each of the
 * four ids as a player projectile edit master. It then gathers their distinct non-zero projectile
 * ids into AllProjectileId.
 */
using Geo.MasterData;
using System.Collections.Generic;

public class AragamiBulletMaster {
	public AragamiBulletMaster( AragamiBulletData _load_data ){
		this.AragamiBulletId = _load_data.AragamiBulletId;
		// The enum casts do not validate, so any integer in the table is stored as is.
		this.IconSizeId	= (BulletSize)_load_data.IconSizeId;
		this.IconColorId= (BulletElementType)_load_data.IconColorId;
		this.AssaultId	= _load_data.AssaultId;
		this.BlustId	= _load_data.BlustId;
		this.SniperId	= _load_data.SniperId;
		this.ShotgunId	= _load_data.ShotgunId;
	}

	public int AragamiBulletId{get; private set;}
	public BulletSize IconSizeId{get; private set;}
	public BulletElementType IconColorId{get; private set;}
	public int AssaultId{ get; private set; }//アサルト
	public int BlustId{ get; private set;}//ブラスター
	public int SniperId{ get; private set;}//スナイパー
	public int ShotgunId{ get; private set;}//ショットガン

	/// <summary>
	/// Null until AttachMaster has run.
	/// </summary>
	public int[] AllProjectileId { get; private set; }

	public int GetProjectileId( GUN_TYPE _gun_Type ){
		switch( _gun_Type ) {
			case GUN_TYPE.Assault: return AssaultId;
			case GUN_TYPE.Bluster: return BlustId;
			case GUN_TYPE.Sniper: return SniperId;
			case GUN_TYPE.ShotGun: return ShotgunId;
		}
		// Gun types not listed in the switch fall through to 0.
		return 0;
	}

	/// <summary>
	/// Masterと結合する
	/// </summary>
	public void AttachMaster() {
		// The set removes duplicates across gun types. For example, assault projectiles [5, 0, 7]
		// and sniper projectiles [7, 9] give 5, 7 and 9. The array order follows the set's
		// enumeration.
		var hash_set = new HashSet<int>();

		var assault_master = MasterDataManager.editProjectileData.GetPlayerData(AssaultId) ;
		add_projectile_id(hash_set, assault_master);

		var blust_master = MasterDataManager.editProjectileData.GetPlayerData(BlustId) ;
		add_projectile_id(hash_set, blust_master);

		var sniper_master = MasterDataManager.editProjectileData.GetPlayerData(SniperId) ;
		add_projectile_id(hash_set, sniper_master);

		var shotgun_master = MasterDataManager.editProjectileData.GetPlayerData(ShotgunId) ;
		add_projectile_id(hash_set, shotgun_master);

		AllProjectileId = new int[hash_set.Count];
		hash_set.CopyTo(AllProjectileId);
	}

	/// <summary>
	/// AllProjectileIdをHashSetに変換 
	/// </summary>
	private void add_projectile_id( HashSet<int> _hash_set, PlayerProjectileEditMaster _edit_master )
	{
		// A null edit master adds nothing, so that gun type simply contributes no ids.
		if (_hash_set == null || _edit_master == null) return;

		foreach (var projectile in _edit_master.arrayProjectile) {
			var projectile_id = projectile.projectileId;
			// Zero projectile ids are skipped and never reach AllProjectileId.
			if (projectile_id == 0) continue;

			_hash_set.Add(projectile_id);
		}
	}

}
