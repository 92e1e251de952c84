/*
 * Queues disposal requests for effects (keyed by string id) and sound effects (keyed by int id) as
 * per-id counts. Each frame, Update flushes a queue only once its owning manager reports loading
 * finished. Flushing calls the matching dispose or unload once per recorded request and then
 * empties that queue.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リソース破棄マネージャ
/// </summary>
public class ResourceDisposeManager: SingletonMonoBehaviour<ResourceDisposeManager>
{
	/// <summary>
	/// Pending effect disposals: effect id to number of outstanding requests.
	/// </summary>
	Dictionary<string, int> dict_effect_dispose_count = new Dictionary<string, int>();
	/// <summary>
	/// Pending SE unloads: SE id to number of outstanding requests.
	/// </summary>
	Dictionary<int, int> dict_se_dispose_count = new Dictionary<int, int>();

	/// <summary>
	/// 使用準備完了しているか
	/// </summary>
	/// <value>The is ready.</value>
	public bool isReady{ get{ return true; } }

	void Awake()
	{
		SetParent("SysManager");
	}

	public void Update()
	{
		// Effects and SEs are checked separately, so one queue can flush while the other keeps
		// waiting.
		if( is_can_dispose_effect() ) {
			dispose_resource_effect();
		}

		if( is_can_dispose_se() ) {
			dispose_resource_se();
		}
	}

	//--------------------------------------------------------
	/// <summary>
	/// エフェクトリソースの削除
	/// </summary>
	/// <param name="_effect_id">Effect identifier.</param>
	public void RequestDisposeEffect( string _effect_id )
	{
		// Repeated requests add up. Calling this twice with "a" stores 2, which later causes two
		// DisposeEffect("a") calls.
		if( false == dict_effect_dispose_count.ContainsKey( _effect_id ) ) {
			dict_effect_dispose_count.Add( _effect_id, 1 );
		} else {
			dict_effect_dispose_count[ _effect_id ] += 1;
		}
	}

	public void ClearEffect()
	{
		dict_effect_dispose_count.Clear();
	}

	//--------------------------------------------------------
	/// <summary>
	/// リソースの破棄
	/// </summary>
	void dispose_resource_effect()
	{
		var enumerator = dict_effect_dispose_count.GetEnumerator();
		while( enumerator.MoveNext() ) {
			string effect_id	= enumerator.Current.Key;
			int count			= enumerator.Current.Value;
			for( int loop = 0; loop < count; ++loop ) {
				// DisposeEffect is called once per request rather than once per id.
				SingletonDeletableMonoBehaviour<EffectManager>.Instance.DisposeEffect( effect_id );
			}
		}

		// The dictionary is cleared only after enumeration ends, because changing it while
		// enumerating would throw.
		dict_effect_dispose_count.Clear();
	}

	//--------------------------------------------------------
	/// <summary>
	/// リソース削除可能か
	/// </summary>
	/// <returns><c>true</c>, if resource can be disposed, <c>false</c> otherwise.</returns>
	bool is_can_dispose_effect()
	{
		// Existence is checked first, so reading Instance below never happens when no
		// EffectManager entity exists.
		if( false == SingletonDeletableMonoBehaviour<EffectManager>.IsEntityInstance ) { return false; }
		if( false == SingletonDeletableMonoBehaviour<EffectManager>.Instance.isLoadEnd ) { return false; }
		return true; // 読込完了ならば削除可能
	}

	//----------------------------------------------------------
	/// <summary>
	/// SEリソース破棄
	/// </summary>
	/// <param name="_se_id">Se identifier.</param>
	public void RequestDisposeSe( int _se_id )
	{
		if( false == dict_se_dispose_count.ContainsKey( _se_id ) ) {
			dict_se_dispose_count.Add( _se_id, 1 );
		} else {
			dict_se_dispose_count[ _se_id ] += 1;
		}
	}

	/// <summary>
	/// SEリソースの破棄
	/// </summary>
	void dispose_resource_se()
	{
		var enumerator = dict_se_dispose_count.GetEnumerator();
		while( enumerator.MoveNext() ) {
			int se_id	= enumerator.Current.Key;
			int count	= enumerator.Current.Value;
			for( int loop = 0; loop < count; ++loop ) {
				SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe( se_id );
			}
		}

		dict_se_dispose_count.Clear();
	}

	/// <summary>
	/// SE削除可能か
	/// </summary>
	/// <returns><c>true</c>, if se can be disposed, <c>false</c> otherwise.</returns>
	bool is_can_dispose_se()
	{
		// Only the load-finished flag is consulted here, with no separate existence check.
		if( false == SingletonMonoBehaviour<SoundManager>.Instance.isLoadEnd ) { return false; }
		return true; // 読込完了ならば削除可能
	}
}
