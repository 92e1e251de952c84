/*
 * Pushes tiling, offset and tint values onto this object's Renderer through a
 * MaterialPropertyBlock every frame, in edit mode as well. A property block leaves the shared
 * material asset unchanged. Start and Reset fill targetMaterial from the Renderer when it is
 * unset, and destroy the component when there is nothing to use. Reset also restores the default
 * values.
 */
using UnityEngine;

//エディタ側からスクリプトを継続的に実行する属性
[ExecuteInEditMode]
public class MaterialPropertyMediator : MonoBehaviour {
	//シェーダーのテクスチャタイプ名
	private const string PROP_NAME_MAINTEX_ST = "_MainTex_ST";
	private const string PROP_NAME_TINT_COLOR = "_TintColor";

	//マテリアル
	public Material targetMaterial;
	//テクスチャタイリング値
	public Vector2 tiling = Vector2.one;
	//テクスチャオフセット値
	public Vector2 offset = Vector2.zero;
	//テクスチャカラー
	public Color tintColor = Color.white;

	//MaterialPropertyBlock
	private MaterialPropertyBlock mpb;
	//シェーダーのプロパティID
	private int propid_maintex_st;
	private int propid_tintcolor;

	/**
	 * 起動時.マテリアルの取得
	 */
	private void Start() {
		//マテリアルを外部から指定しなければRendererから取得
		if(targetMaterial == null) {
			targetMaterial = GetComponent<Renderer>().sharedMaterial;
			//取得できなかったら消去
			if(targetMaterial == null) {
				DestroyImmediate(this);
				return;
			}
		}
	}

	/**
	 * 値のリセット
	 */
	public void Reset() {
		if(targetMaterial == null) {
			//再取得
			if(GetComponent<Renderer>() != null) {
				targetMaterial = GetComponent<Renderer>().sharedMaterial;
			} else {
				//Rendererがないので消去
				MaterialPropertyMediator mpm = gameObject.GetComponent<MaterialPropertyMediator>();
				DestroyImmediate(mpm);
				return;
			}
		}
		tiling = Vector2.one;
		offset = Vector2.zero;
		tintColor = Color.white;

		update_material_property();
	}

	/**
	 * 毎フレーム処理
	 */
	private void Update() {
		update_material_property();
	}

	/**
	 * Rendererへのプロパティのセット
	 */
	private void update_material_property() {
		if(mpb == null) {
			mpb = new MaterialPropertyBlock();
		}

		mpb.Clear();
		// Uses the _MainTex_ST layout of scale x, scale y, offset x, offset y, so tiling (2,1)
		// with offset (0.5,0) gives (2,1,0.5,0).
		Vector4 value = new Vector4(tiling.x, tiling.y, offset.x, offset.y);
		propid_maintex_st = Shader.PropertyToID(PROP_NAME_MAINTEX_ST);
		propid_tintcolor = Shader.PropertyToID(PROP_NAME_TINT_COLOR);
		mpb.SetVector(propid_maintex_st, value);
		mpb.SetColor(propid_tintcolor, tintColor);
		GetComponent<Renderer>().SetPropertyBlock(mpb);
	}
}
