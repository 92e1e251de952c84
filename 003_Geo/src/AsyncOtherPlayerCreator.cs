/**
 * @file	AsyncOtherPlayerCreator.cs
 * @brief	非同期に他のプレイヤーを作成する。
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.Packet.Utility;

using System;
using System.Collections.Generic;
using UnityEngine.Assertions;

/**
 * @brief	非同期に他のプレイヤーを作成する。
 */
public class AsyncOtherPlayerCreator {

	/**
	 * メンバ変数
	 */

	/// 完成後に呼ばれるアクション.
	System.Action<PlayerController> on_complete_action = null;

	/// プレイヤーのルック.
	PlayerLooksPacketParameter	looks_param;


#region Static
	/// <summary>
	/// 生成中の要素.
	/// </summary>
	static List<AsyncOtherPlayerCreator> list_now_creating_elems = new List<AsyncOtherPlayerCreator>(); 

	/// <summary>
	/// 要素生成完了時.
	/// </summary>
	/// <param name="_remove_elem">削除するもの.</param>
	private static void on_finish_element(AsyncOtherPlayerCreator _remove_elem) {
		// Removes the creator from the static list, which otherwise keeps each creator referenced
		// from Create until it completes.
		if(_remove_elem != null) {
			list_now_creating_elems.Remove(_remove_elem);	
		}
	}
#endregion

	/**
	 * @brief	コンストラクタ。
	 *
	 * @param	_looks_param	プレイヤーのルック.
	 * @param	_field_object_id	生成するフィールドオブジェクトのID.
	 * @param	_action_on_complete	生成完了後に呼ばれるアクション.
	 */
	private AsyncOtherPlayerCreator(PlayerLooksPacketParameter _looks_param, FieldObjectId _field_object_id,  System.Action<PlayerController> _action_on_complete) {
		this.on_complete_action = _action_on_complete;

		this.looks_param = _looks_param;
		// The model load starts inside the constructor; its result comes back to
		// on_finished_load_model with the same field object id.
		AsyncPlayerModelCreator.Create(_looks_param, _field_object_id, on_finished_load_model);
	}

	/**
	 * @brief	他のプレイヤーを非同期に作成する。
	 * 複数のプレイヤーを同時に作成するときは、本メソッドを続けて呼べばいい。
	 *
	 * @param	_looks_param	プレイヤーのルック.
	 * @param	_field_object_id	生成するフィールドオブジェクトのID.
	 * @param	_action_on_complete	生成完了後にコールされるアクション.
	 */
	public static void Create(PlayerLooksPacketParameter _looks_param, FieldObjectId _field_object_id, System.Action<PlayerController> _action_on_complete)
	{
		// If the action or the looks are null, the method returns silently: nothing is created and
		// no callback ever runs.
		if(_action_on_complete == null) { return; }
		if(_looks_param == null) { return; }

		var elem = new AsyncOtherPlayerCreator(_looks_param, _field_object_id, _action_on_complete);
		// The static list keeps the instance reachable until call_on_complete_action removes it.
		list_now_creating_elems.Add(elem);
	}

	/**
	 * @brief	プレイヤーモデルのロードが完了した時に呼ばれる関数。
	 *
	 * @param	_player_object	プレイヤーモデルのゲームオブジェクト.
	 * @param	_field_object_id	生成するフィールドオブジェクトのID.
	 */
	private void on_finished_load_model(GameObject _player_object, FieldObjectId _field_object_id) {
        
        //結果がnullだったら、ここで処理終了。
        if (null == _player_object)
        {
            // A failed model load is reported to the caller as a null controller.
            call_on_complete_action(null);
            return;
        }

		// プレイヤーを見つける。
        PlayerController player_controller = FieldPlayerManager.Instance.PlayerControllerFromFieldObjectId(_field_object_id);

        // The player may have disappeared while the model was loading; the loaded model is then
        // destroyed and null is reported.
        if (player_controller == null) {
            UnityEngine.Object.Destroy(_player_object);
            call_on_complete_action(null);
            return;
        }

        // プレイヤーモデルを非表示にしておく。
        player_controller.SetVisible(false);

        //アバターカラー取得.
        AvatarColorSettings avatar_colors = FieldPlayerManager.Instance.GetAvatarColors(_field_object_id);
        // If the model cannot be set up for this controller, the object is destroyed and null is
        // reported.
        PlayerModelController player_model = PlayerControllerUtilities.SetupPlayerModel(_player_object, player_controller,avatar_colors,false);
        if (player_model == null)
        {
            UnityEngine.Object.Destroy(_player_object);
            call_on_complete_action(null);
            return;
        }

        // デフォルトアバターの設定.
        byte outline = looks_param.FaceOutline;
        byte hair_style = looks_param.HairStyle;
        // The face outline and hair style come from the looks given at Create time.
        player_model.SetDefaultAvatar(outline, hair_style);

        // プレイヤーモデルの各種設定.
        player_controller.SetupModelsSetting();
        
        // Success hands over the controller, which was hidden above before its model was set up.
        call_on_complete_action(player_controller);
	}
    
    // 結果を返す.
    void call_on_complete_action(PlayerController _player_controller)
    {
        // This removal happens on every outcome, success or failure, so each creator leaves the
        // static list exactly once.
        list_now_creating_elems.Remove(this);
        if (this.on_complete_action != null)
			this.on_complete_action(_player_controller);
    }
}
