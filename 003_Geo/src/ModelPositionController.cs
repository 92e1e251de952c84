/*
 * Centers a party model under a given parent by negating its mesh-bounds center. The model is
 * reparented, the parent is renamed after it, and the renderer's object is moved to the
 * equip-lighting layer.
 */
using UnityEngine;

// パーティモデルの位置を調整するクラス
public class ModelPositionController : MonoBehaviour {

	// コンストラクタ
	public ModelPositionController() {}

	// オブジェクトをアクティブにした時に呼ぶ処理
	private void Awake() {
	}

	// Use this for initialization
	private void Start () {
	}

	// Update is called once per frame
	private void Update () {
	}

	// 親となるオブジェクトの設定
	public void SetParent (GameObject _parent) {
		// 親の設定
		gameObject.transform.SetParent (_parent.transform);
		_parent.name = "Parent_" + gameObject.name;

		// モデルの位置調整
		SkinnedMeshRenderer skinned_mesh = GetComponentInChildren<SkinnedMeshRenderer>();

		if (skinned_mesh != null) {
			// Example: a bounds center of (0, 0.9, 0) gives a localPosition of (0, -0.9, 0). That
			// puts the mesh center on the parent's origin.
			Vector3 center = skinned_mesh.sharedMesh.bounds.center;
			gameObject.transform.localPosition = -center;
			Layer.SetToGameObject(skinned_mesh.gameObject, Layer.Type.Player_Equip_Lighting);
		}
		else {
			// The fallback looks only on this object, not on its children.
			MeshRenderer mesh = GetComponent<MeshRenderer>();
			Vector3 center = mesh.bounds.center;
			gameObject.transform.localPosition = -center;
			Layer.SetToGameObject(mesh.gameObject, Layer.Type.Player_Equip_Lighting);
		}
	}
}
