/*
 * Pairs each enemy part's intact and broken skinned meshes and switches between them.
 * CreateDictionaryMeshes keys renderers by the name left after removing the Trigger_Before_ or
 * Trigger_After_ marker, so "Trigger_Before_Arm" and "Trigger_After_Arm" share key "Arm". Init
 * shows the intact mesh and PartBreak swaps to the broken one. GetKey returns the part name master
 * data gives for a species and part id.
 */
using System.Collections.Generic;
using UnityEngine;

using Geo.Common.Enemy;

public class EnemyPartBreakMeshes {
	public EnemyPartBreakMeshes( SkinnedMeshRenderer _before, SkinnedMeshRenderer _after ) {
		skinnedMeshRendererBefore = _before;
		skinnedMeshRendererAfter = _after;
	}
	public SkinnedMeshRenderer skinnedMeshRendererBefore {get;set;}
	public SkinnedMeshRenderer skinnedMeshRendererAfter {get;set;}

	public void Init() {
		skinnedMeshRendererBefore.gameObject.SetActive( true );
		skinnedMeshRendererAfter.gameObject.SetActive( false );
	}

	public void PartBreak() {
		skinnedMeshRendererBefore.gameObject.SetActive( false );
		skinnedMeshRendererAfter.gameObject.SetActive( true );
	}

	public static Dictionary<string,EnemyPartBreakMeshes>	CreateDictionaryMeshes( SkinnedMeshRenderer[] _meshes ){

		Dictionary<string, SkinnedMeshRenderer>	dic_before = new Dictionary<string, SkinnedMeshRenderer>();
		Dictionary<string, SkinnedMeshRenderer>	dic_after = new Dictionary<string, SkinnedMeshRenderer>();

		// Contains matches the marker anywhere in the name, and Replace strips every occurrence; a
		// duplicate part name in either group makes Add throw.
		foreach( SkinnedMeshRenderer m in _meshes ){
			if (m.name.Contains( "Trigger_Before_" ) ) {
				string parts = m.name.Replace( "Trigger_Before_", string.Empty );
				dic_before.Add( parts, m );
			}
			if (m.name.Contains( "Trigger_After_" ) ) {
				string parts = m.name.Replace ("Trigger_After_", string.Empty );
				dic_after.Add( parts, m );
			}
		}

		Dictionary<string,EnemyPartBreakMeshes> set = new Dictionary<string, EnemyPartBreakMeshes>();
		foreach( var v in dic_before ) {
			SkinnedMeshRenderer b = v.Value;
			// Every Before mesh needs an After mesh with the same key or the indexer throws
			// KeyNotFoundException; After meshes with no Before partner are dropped.
			SkinnedMeshRenderer a = dic_after[ v.Key ];
			set.Add( v.Key, new EnemyPartBreakMeshes( b, a ) );
		}

		return set;
	}

	public static string GetKey( int _enemy_species_id, EnemyPartsId _parts_id ) {
		return MasterDataManager.enemyPartBreakData.GetPartsName( _enemy_species_id, _parts_id );
	}
}
