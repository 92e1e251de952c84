/*
 * Records which player or enemy, and which enemy part, owns each collider, so that a hit transform
 * can be traced back to its owner. RegisterCollition puts every collider on a node and its
 * children onto the HitVolume layer and files it under the object id in the player or enemy table.
 * CheckHit searches players first, then enemies, and returns the first match or null. The Remove
 * methods drop an object's whole group.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common.Enemy;

/// <summary>
/// The info cannot change after construction, and Id is the object id the collider was registered
/// under.
/// </summary>
public class HitVolumeInfo {
	public HitVolumeInfo(bool _is_player, int _id, EnemyPartsId _parts_id) {
		isPlayer = _is_player;
		Id       = _id;
		partsId  = _parts_id;
	}

	public bool		isPlayer	{ get; private set; }
	public int		Id			{ get; private set; }
	public EnemyPartsId	partsId { get; private set; }
}

public class VolumeCollisionManager {
	class InfoWithTransform {
		/// <summary>
		/// Keyed by collider transform. Add overwrites any existing entry, so registering a
		/// collider again keeps only the latest info.
		/// </summary>
		Dictionary<Transform, HitVolumeInfo> dic_info = new Dictionary<Transform, HitVolumeInfo>();

		public InfoWithTransform() {}

		public void Add(Transform _transform, HitVolumeInfo _info) {
			if(null == _transform || _info == null) { return; }
			dic_info[_transform] = _info;
		}

		public HitVolumeInfo Find(Transform _transform) {
			HitVolumeInfo ret = null;
			dic_info.TryGetValue(_transform, out ret);
			return ret;
		}
	}

	Dictionary<int, InfoWithTransform>	dic_player_collision = new Dictionary<int, InfoWithTransform>();
	Dictionary<int, InfoWithTransform>	dic_enemy_collision  = new Dictionary<int, InfoWithTransform>();

	public VolumeCollisionManager() {}

	public void RegisterCollition(Transform _hit_node, int _obj_id, bool _is_player) {
		if(null == _hit_node) { return; }
		Collider[] col_list = _hit_node.GetComponentsInChildren<Collider>();
		foreach(Collider col in col_list) {
			Layer.SetToGameObject(col.gameObject, Layer.Type.HitVolume);
			HitVolumeBase vol = col.GetComponent<HitVolumeBase>();
			// Colliders without a HitVolumeBase get a parts id of 0.
			EnemyPartsId parts_id = 0;
			if(null != vol) {
				parts_id = vol.hitVolumeParam.partsId;
			}

			InfoWithTransform info = null;
			if(_is_player) {
				if(!dic_player_collision.TryGetValue(_obj_id, out info)) {
					info = new InfoWithTransform();
					dic_player_collision[_obj_id] = info;
				}
			} else {
				if(!dic_enemy_collision.TryGetValue(_obj_id, out info)) {
					info = new InfoWithTransform();
					dic_enemy_collision[_obj_id] = info;
				}
			}
			HitVolumeInfo vol_info = new HitVolumeInfo(_is_player, _obj_id, parts_id);
			info.Add(col.transform, vol_info);
		}
	}

	public void RemovePlayerCollisiton(int _player_id) {
	    if(dic_player_collision.ContainsKey(_player_id)) {
	        dic_player_collision.Remove(_player_id);
	    }
	}

	public void RemoveEnemyCollision(int _pop_id) {
	    if(dic_enemy_collision.ContainsKey(_pop_id)) {
	        dic_enemy_collision.Remove(_pop_id);
	    }
	}

	/// <summary>
	/// A transform registered in both tables resolves to its player entry, since players are
	/// searched first.
	/// </summary>
	public HitVolumeInfo CheckHit(Transform _hit_transform) {
		if(null == _hit_transform) { return null; }

		Dictionary<int, InfoWithTransform>.Enumerator enm;
		enm = dic_player_collision.GetEnumerator();
		while(enm.MoveNext()) {
			HitVolumeInfo ret = enm.Current.Value.Find(_hit_transform);
			if(ret != null) { return ret; }
		}

		enm = dic_enemy_collision.GetEnumerator();
		while(enm.MoveNext()) {
			HitVolumeInfo ret = enm.Current.Value.Find(_hit_transform);
			if(ret != null) { return ret; }
		}

		return null;
	}
}
