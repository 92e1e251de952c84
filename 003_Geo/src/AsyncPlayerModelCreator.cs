/**
 * @file	AsyncPlayerModelCreator.cs
 * @brief	プレイヤーモデルを非同期に作成するクラス.
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.Player;
using Geo.Common.Packet.Utility;
using Geo.Common.Util;
using Geo.GameData;

using System;
using System.Collections.Generic;

/**
 * @brief	プレイヤーモデルを非同期に作成するクラス。
 * PlayerControllerは生成しない
 */
public class AsyncPlayerModelCreator {

	/**
	 * 定数
	 */
	const string DEFAULT_NAME = "Pc_skin";          // デフォルト名.
	
	/**
	 * 静的変数
	 */
	static readonly Vector3 DEFAULT_POSITION = new Vector3(0f, 50f, 0f); // デフォルトでの配置場所.

	/**
	 * メンバ変数
	 */
	System.Action<GameObject, FieldObjectId> on_complete_action = null;

	/// キャンセルされると True
	bool is_canceled = false;

#region Static
	/// <summary>
	/// 生成中の要素.
	/// </summary>
	static List<AsyncPlayerModelCreator> list_now_creating_elems = new List<AsyncPlayerModelCreator>(); 

	/// <summary>
	/// 要素生成完了時.
	/// </summary>
	/// <param name="_remove_elem">削除するもの.</param>
	private static void on_finish_element(AsyncPlayerModelCreator _remove_elem) {
		// Removes the creator from the static list, which keeps each creator referenced from
		// Create until its load reports back.
		if(_remove_elem != null) {
			list_now_creating_elems.Remove(_remove_elem);	
		}
	}
#endregion

	/**
	 * @brief	コンストラクタ。
	 *
	 * @param	_resource_path	リソースパス.
	 * @param	_field_object_id	生成するフィールドオブジェクトのID.
	 * @param	_on_complete_action	生成完了後にコールされるアクション.
	 */
	private AsyncPlayerModelCreator(string _resource_path, FieldObjectId _field_object_id, System.Action<GameObject, FieldObjectId> _on_complete_action) {
		this.on_complete_action = _on_complete_action;
        // The field object id is passed to the loader and handed back unchanged to
        // on_finished_load, which forwards it to the completion action.
        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject, FieldObjectId>(_resource_path, _field_object_id, on_finished_load, ResourceManager.ResourceLocation.Auto);
	}

	/**
	 * @brief	プレイヤーを非同期に作成する。複数のプレイヤーを同時に作
	 * 成するときは、本メソッドを続けて呼べば良い。
	 *
	 * @param	_looks_param	プレイヤーの見た目パラメータ.
	 * @param	_field_object_id	生成するフィールドオブジェクトのID.
	 * @param	_action_on_complete	生成完了後にコールされるアクション.
	 * @return	生成されたインスタンスへの参照
	 */
	public static AsyncPlayerModelCreator Create(PlayerLooksPacketParameter _looks_param, FieldObjectId _field_object_id, System.Action<GameObject, FieldObjectId> _action_on_complete)
	{
		// With no action the method returns null and nothing is loaded.
		if(_action_on_complete == null) { return null; }

        string path = player_resource_path(_looks_param);
        if (string.IsNullOrEmpty(path)) { return null; }

        var elem = new AsyncPlayerModelCreator(path, _field_object_id, _action_on_complete);
        list_now_creating_elems.Add(elem);
		// The returned reference is what a caller needs in order to call Cancel later.
		return elem;
	}

	/**
	 * @brief	キャンセルする.
	 * 本メソッドを読んだ後の本インスタンスへのアクセスは、未定義の挙動となる。
	 */
	public void Cancel()
	{
		// Only a flag is set; the load still runs, and on completion the built object is destroyed
		// and the action receives null.
		this.is_canceled = true;
	}

	/**
	 * @brief	リソースのロードが完了した時に呼ばれる関数。
	 *
	 * @param	loaded_resource	ロードしたリソース
	 * @param	_field_object_id	生成するフィールドオブジェクトのID.
	 */
	private void on_finished_load(ResourceHolder _loaded_resource,  FieldObjectId _field_object_id) {
		// The prefab is read before the holder is disposed on the next line; only the prefab
		// reference is used after that.
		GameObject prefab = ResourceHolder.GetResource<GameObject>(_loaded_resource);
        // 作ったリソースハンドルを使うことはもはやないので、すぐ開放してしまう
        _loaded_resource?.Dispose();
		if(null == prefab) {
			// A missing prefab is reported as null with the same field object id.
			call_on_complete_action(null, _field_object_id);
			return;
		}
        
        // プレイヤーゲームオブジェクトを作る (ローカルでは共有リソースにしてはいけない)
		GameObject player_game_object = initialize_player_object(prefab);
		if(null == player_game_object) {
			call_on_complete_action(null, _field_object_id);
			return;
		}
		// 完成したプレイヤーモデルを通知
		call_on_complete_action(player_game_object, _field_object_id);
	}

	/**
	 * @brief	プレイヤーのプレファブからインスタンスを作る。
	 */
	private GameObject initialize_player_object(GameObject _prefab) {
        //現状のデータから、ロードするオブジェクトを取得.
        GameObject instantiaeObject = GameObject.Instantiate<GameObject>(_prefab);
		if(null == instantiaeObject) {
			return null;
		}
		// The instance is parented under the GameManager's transform and placed at (0, 50, 0).
		instantiaeObject.transform.parent = SingletonMonoBehaviour<GameManager>.Instance.transform;
		instantiaeObject.transform.position = DEFAULT_POSITION; // プレイヤーを初期化。

		// デバッグしやすいように、PlayerModelに名前を付けておく。
		instantiaeObject.name = DEFAULT_NAME;

		// プレイヤーレイヤーに変更。
		Layer.SetToGameObject(instantiaeObject, Layer.Type.Player);

		return instantiaeObject;
	}

	/**
	 * @brief	生成後のアクションを呼ぶ. 
	 *
	 * @param	_game_object	生成したゲームオブジェクト. 
	 * @param	_field_object_id	生成するフィールドオブジェクトのID.
	 */
	private void call_on_complete_action(GameObject _game_object, FieldObjectId _field_object_id) {
        // 生成中の要素から削除する.
        list_now_creating_elems.Remove(this);

		// A cancelled creator still invokes the action, but destroys the object first and passes
		// null instead.
		if(this.is_canceled && null != _game_object) {
			UnityEngine.Object.Destroy(_game_object);
			_game_object = null;
		}

		if(this.on_complete_action != null)
			this.on_complete_action(_game_object, _field_object_id);

	}

    //PlayerLooksParameterから、リソースパスを取得.
    private static string player_resource_path(PlayerLooksPacketParameter _looksParam)
    {
        if (_looksParam != null)
        {
            // FEMALE selects the female bone prefab; null looks or any other sex fall through to
            // the male prefab.
            if (_looksParam.SexType == LooksParameters.SexTypeCode.FEMALE)
                return "Character/PC/Bone/Prefabs/Pc_F_Bone";
        }

        return "Character/PC/Bone/Prefabs/Pc_M_Bone";
    }
}
