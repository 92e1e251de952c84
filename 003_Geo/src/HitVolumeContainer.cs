/*
 * Keeps hit-volume colliders pinned to bones and decides whether each collider is on. Add stores
 * each volume's offset and rotation in its bone's local frame. UpdateTransform rebuilds the world
 * pose from the bone's current pose and the factor set by SetLossyScale. OnPartsBreak and
 * OnCollisionEvent change per-element flags, and apply_enable turns those flags into
 * collider.enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common.Enemy;

/// <summary>
/// 当たり判定ボリューム群. 本体から切り離したボリュームを各ボーンに追従させ、
/// 部位破壊と攻撃タイムラインのイベントで判定の有無を切り替える.
/// </summary>
public class HitVolumeContainer
{
	private class Element
	{
		public HitVolumeBase volume;
		public Collider collider;
		public Transform bone;
		public Vector3 offset;
		public Quaternion rotation;
		public bool isBroken;
		public bool isEventActive;
	}

	private List<Element> list_element = new List<Element>();
	private float lossy_scale = 1.0f;

	/// <summary>
	/// ボリュームを追加する. 作成時のボーンからの相対位置を保持する.
	/// </summary>
	public void Add( HitVolumeBase _volume, Transform _bone )
	{
		Element element = new Element();
		element.volume = _volume;
		element.collider = _volume.GetComponent<Collider>();
		element.bone = _bone;
		if( null != _bone ) {
			Quaternion inverse = Quaternion.Inverse( _bone.rotation );
			// Rotating by the inverse bone rotation puts the offset in the bone's own axes, which
			// UpdateTransform turns back with the bone's current rotation.
			element.offset = inverse * ( _volume.transform.position - _bone.position );
			element.rotation = inverse * _volume.transform.rotation;
		} else {
			// Without a bone the world pose is stored, but UpdateTransform skips such elements, so
			// the volume stays where it was placed.
			element.offset = _volume.transform.position;
			element.rotation = _volume.transform.rotation;
		}
		list_element.Add( element );
		// Applying at once leaves event volumes disabled until their event turns them on, because
		// isEventActive starts false.
		apply_enable( element );
	}

	/// <summary>
	/// モデルの拡大率を設定する.
	/// </summary>
	public void SetLossyScale( float _scale )
	{
		lossy_scale = _scale;
		for( int i = 0; i < list_element.Count; ++i ) {
			// The same factor also scales the offsets in UpdateTransform, so a scale of 2 turns an
			// offset of 0.5 into 1.
			list_element[i].volume.transform.localScale = Vector3.one * _scale;
		}
	}

	/// <summary>
	/// 各ボリュームをボーンの位置へ移動する.
	/// </summary>
	public void UpdateTransform()
	{
		for( int i = 0; i < list_element.Count; ++i ) {
			Element element = list_element[i];
			if( null == element.bone || null == element.volume ) {
				continue;
			}
			Transform volume_transform = element.volume.transform;
			volume_transform.position = element.bone.position + element.bone.rotation * ( element.offset * lossy_scale );
			volume_transform.rotation = element.bone.rotation * element.rotation;
		}
	}

	/// <summary>
	/// 部位破壊. 破壊で無くなる部位の判定を消す.
	/// </summary>
	public void OnPartsBreak( EnemyPartsId _parts_id )
	{
		for( int i = 0; i < list_element.Count; ++i ) {
			Element element = list_element[i];
			HitVolumeParam param = element.volume.hitVolumeParam;
			// Only volumes of the given part that are flagged isDisableOnBreak are affected.
			// Nothing in this class sets isBroken back to false, so these volumes stay off.
			if( param.partsId != _parts_id || !param.isDisableOnBreak ) {
				continue;
			}
			element.isBroken = true;
			apply_enable( element );
		}
	}

	/// <summary>
	/// 攻撃タイムラインのイベント. 対応するボリュームを出し入れする.
	/// </summary>
	public void OnCollisionEvent( CollisionTimelineEventAttribute _attribute, bool _is_active )
	{
		for( int i = 0; i < list_element.Count; ++i ) {
			Element element = list_element[i];
			HitVolumeParam param = element.volume.hitVolumeParam;
			if( !param.isEventVolume || param.eventAttribute != _attribute ) {
				continue;
			}
			element.isEventActive = _is_active;
			apply_enable( element );
		}
	}

	private void apply_enable( Element _element )
	{
		if( null == _element.collider ) {
			return;
		}
		// A collider is on only when its part is unbroken and, for event volumes, the matching
		// event is active; non-event volumes ignore isEventActive.
		bool is_event_ok = !_element.volume.hitVolumeParam.isEventVolume || _element.isEventActive;
		_element.collider.enabled = !_element.isBroken && is_event_ok;
	}
}
