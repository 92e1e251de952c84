/*
 * Builds one skinned mesh from every SkinnedMeshRenderer under a mesh root. CreateCombineData
 * walks each renderer's submeshes into CombineInstance entries, copies its materials, and maps its
 * bones by name onto the Transforms under a separate bone root. Combine feeds that data to
 * Mesh.CombineMeshes and attaches the result to a new SkinnedMeshRenderer on the output object.
 * CombineData is just the carrier between the two steps.
 */
using UnityEngine;
using System.Collections.Generic;

// SMRコンバインに必要なメッシュデータ
public class CombineData
{
	public CombineInstance[]	combineInstances;
	public Material[]			materials;
	public Transform[]			bones;

	public CombineData(){}

	public CombineData( CombineInstance[] _cis, Material[] _mats, Transform[] _bones )
	{
		this.combineInstances = _cis;
		this.materials = _mats;
		this.bones = _bones;
	}

	public CombineData( List<CombineInstance> _cis_l, List<Material> _mats_l, List<Transform> _bones_l )
	{
		// ToArray copies each list, so later changes to the source lists do not reach this object.
		this.combineInstances = _cis_l.ToArray();
		this.materials = _mats_l.ToArray();
		this.bones = _bones_l.ToArray();
	}
	
};

public class SMRCombineTools
{
	// ボーンデータの取得
	private static void add_new_bones( Transform[] _ex_bones, Transform[] _ref_bones, List<Transform> _target )
	{
		if( null == _target ) {
			return;
		}

		// まず、参照データのボーン名登録
		Dictionary<string, Transform> ref_bones_names = new Dictionary<string, Transform>();
		string bone_name = string.Empty;
		for ( int i = 0; i < _ref_bones.Length; i++ ) {
			// Dictionary.Add throws if two Transforms under the reference root share a name, so
			// bone names there must be unique.
			ref_bones_names.Add( _ref_bones[ i ].name, _ref_bones[ i ] );
		}

		// 次に、入れたいボーン名で同じ名前がないか取得する
		for ( int i = 0; i < _ex_bones.Length; i++ ) {
			bone_name = _ex_bones[ i ].name;

			// Bones with no same-named reference Transform are skipped, so the result can be
			// shorter than the input. For example, input [Hip, Spine, Tail] against a reference
			// holding Hip and Spine gives [refHip, refSpine].
			if ( ref_bones_names.ContainsKey( bone_name ) ) {
				_target.Add( ref_bones_names[ bone_name ] );
			}
		}
	}

	// ボーンデータの再作成
	public static Transform[] ResetBones( Transform[] _ex_bones, Transform[] _ref_bones )
	{
		List<Transform> bones_list = new List<Transform>();
		add_new_bones( _ex_bones, _ref_bones, bones_list );		
		
		return bones_list.ToArray();
	}

	// マージデータを作成
	public static CombineData CreateCombineData( Transform _mesh_root, Transform _bones_root )
	{
		// ルート下にある全てのSMRを抽出
		SkinnedMeshRenderer[] smr_cont			= _mesh_root.GetComponentsInChildren<SkinnedMeshRenderer>();
		Transform[] ref_bones_cont				= _bones_root.GetComponentsInChildren<Transform>();

		Mesh[] mesh_cont						= new Mesh[smr_cont.Length];
		List<CombineInstance> combine_list		= new List<CombineInstance>();
		List<Material> material_list			= new List<Material>();
		List<Transform> all_bones_list			= new List<Transform>();


		// 処理するSMRに格納されているデータを一つのデータへ結合できるように
		// データを取得・再整理して結合用データに追加する
		for ( int t = 0; t < smr_cont.Length; t++ ) {
			// メッシュ内にある全てのサブメッシュ
			for ( int script_sub_mesh = 0; script_sub_mesh < smr_cont[ t ].sharedMesh.subMeshCount; script_sub_mesh++ ) {
				CombineInstance inst = new CombineInstance();
				// This assignment repeats with the same mesh on every submesh pass.
				mesh_cont[ t ] = smr_cont[ t ].sharedMesh;
				inst.mesh = 	mesh_cont[ t ];
				inst.transform = smr_cont[ t ].transform.localToWorldMatrix;					
				inst.subMeshIndex = script_sub_mesh;
				combine_list.Add( inst );

				// ボーン情報取得 → 参照ボーンなので引数は逆
				add_new_bones( smr_cont[ t ].bones, ref_bones_cont, all_bones_list );
			}


			// 一つのメッシュ（キャラ）が保持するマテリアル分ループ回す
			for ( int t2 = 0; t2 < smr_cont[ t ].materials.Length; t2++ ) {
				// The Material constructor copies each material, so the combined renderer does not
				// share material objects with the source renderers.
				Material new_material = new Material( smr_cont[ t ].materials[ t2 ] );
				material_list.Add( new_material );
			}
		}

		// 各種結合データを格納したデータ群を返す
		CombineData cd = new CombineData( combine_list, material_list, all_bones_list );
		
		return cd;
	}
	
	// メッシュ合成
	public static void Combine( Transform _mesh_root, Transform _bones_root, GameObject _output )
	{
		// データのNullチェック
		if ( null == _mesh_root || null == _bones_root || null == _output ) {
			return;
		}

		// メッシュ合成用データ取得
		CombineData combine_data	= CreateCombineData( _mesh_root, _bones_root );

		// 作成用変数
		Mesh tmp_mesh				= new Mesh();
		tmp_mesh.name				= "Combined Mesh";
		// With mergeSubMeshes false, each CombineInstance becomes its own submesh in list order.
		// That keeps one submesh per entry for the material array set below.
		tmp_mesh.CombineMeshes( combine_data.combineInstances, false, false );
		tmp_mesh.RecalculateBounds();
		tmp_mesh.RecalculateNormals();
		// Mesh.Optimize reorders vertex and index data for GPU cache efficiency after bounds and
		// normals are computed.
		tmp_mesh.Optimize();		// 重要！

		SkinnedMeshRenderer tmp_smr = _output.AddComponent<SkinnedMeshRenderer>();
		tmp_smr.sharedMesh				= tmp_mesh;
		tmp_smr.materials				= combine_data.materials;
		tmp_smr.bones					= combine_data.bones;
		// The first collected bone becomes the root bone, and an empty bone list makes this index
		// throw.
		tmp_smr.rootBone				= combine_data.bones[ 0 ];
	}
}
