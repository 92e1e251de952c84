/*
 * Singleton that creates and destroys link aid bar UI objects. Awake makes a canvas root
 * registered with UIManager, and Start requests the bar prefab asynchronously. on_load_callback
 * stores the prefab and its holder. CreateBar returns null until that load finishes, then
 * instantiates the prefab under the root, initializes its UILinkAidBar and tracks it.
 * FinishDestroy destroys the bars and the root, and disposes the loaded resources.
 */
using UnityEngine;
using System.Collections.Generic;

/** @file LinkAidBarManager.cs
 *  @brief
 */

/// <summary> 協力バー管理 </summary> 
public class LinkAidBarManager : SingletonDeletableMonoBehaviour<LinkAidBarManager>
{
	/// Prefabパス
	private const string path_prefab = "Prefabs/LinkAidBar";
	/// <summary>
	/// Public name of the root canvas object, also used as its game object name.
	/// </summary>
	public const string linkAidRootName = "LinkAidBar";

	/// 協力バーのUIルート 
	private GameObject ui_root_object = null;
	/// ロードしたプレハブ
	private GameObject prefab_link_aid_bar = null;

	/// 管理バー一覧
	private List<UILinkAidBar> list_bar = new List<UILinkAidBar>();
	
	/// 作成したリソース（プレハブ）
	private List<ResourceHolder> loaded_resources = new List<ResourceHolder>();
	

	// 初期化処理
	void Awake()
	{
		SetParent("UIManager");

		/// 親のルートを作る	
		this.ui_root_object = new GameObject();
		this.ui_root_object.name = linkAidRootName;
		this.ui_root_object.AddComponent<Canvas>();
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(this.ui_root_object.transform);
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.LinkAidBar, this.ui_root_object);
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
		this.ui_root_object.transform.localPosition = Vector3.zero;
	}
	
	/// 初期化時の処理
	void Start()
	{
		//　ロード
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(path_prefab, 0, this.on_load_callback, ResourceManager.ResourceLocation.Auto);
	}

	private void on_load_callback(ResourceHolder _load_object, int _kick_back_id)
	{
		// If the load gives no GameObject, the holder is not kept, so FinishDestroy will not
		// dispose it.
		this.prefab_link_aid_bar = ResourceHolder.GetResource<GameObject>(_load_object);
		if(null == this.prefab_link_aid_bar)
		{
			return;
		}
		this.loaded_resources.Add(_load_object);
	}
	
	/// バーの作成
	public UILinkAidBar CreateBar()
	{
		// プレハブがロードされていなければ作成しない
		if(this.prefab_link_aid_bar == null)
		{
			// Returns null before the asynchronous load completes, so early callers must retry.
			return null;
		}

		// インスタンスの作成
		GameObject ins = GameObject.Instantiate(prefab_link_aid_bar) as GameObject;

		// 親の設定
		ins.transform.SetParent(ui_root_object.transform);
		// Scale is reset after parenting so the bar has unit local scale under the canvas.
		ins.transform.localScale = Vector3.one;

		// 作ったインスタンスからUILinkAidBarコンポーネントを取得
		UILinkAidBar link_aid_bar = ins.GetComponent<UILinkAidBar>();

		// 初期化
		link_aid_bar.SetInitializeValue();

		// リストに追加
		this.list_bar.Add(link_aid_bar);

		// The bar is already initialized and tracked when returned.
		return link_aid_bar;
	}

	/// バーの削除
	public void DestroyLinkAidBar(UILinkAidBar _destroy_bar)
	{
		// Null is ignored; a bar not in the list is still destroyed.
		if( null == _destroy_bar )
		{
			return;
		}

		//　リストから削除する
		this.list_bar.Remove(_destroy_bar);
		
		//　削除する
		GameObject.Destroy(_destroy_bar.gameObject);
	}

	/// 終了処理
	public void FinishDestroy()
	{
		// Each entry is null-checked so bars already destroyed elsewhere are skipped.
		if(null != this.list_bar)
		{
			// オブジェクトの削除
			foreach(UILinkAidBar obj in this.list_bar)
			{
				if(null != obj)
				{
					GameObject.Destroy(obj.gameObject);
				}
			}

			//　リストの削除
			this.list_bar.Clear();
		}

		//　親の削除
		if(null != this.ui_root_object)
		{
			// Destroying the root also removes any children still under it.
			GameObject.Destroy(this.ui_root_object);
		}

		//　リソースの開放
		foreach (ResourceHolder h in this.loaded_resources)
		{
			h.Dispose();
		}
		// Clearing the list after disposing keeps a second FinishDestroy call from disposing the
		// same holders again.
		this.loaded_resources.Clear();
	}

};
