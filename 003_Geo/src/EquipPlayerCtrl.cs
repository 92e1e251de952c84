/*
 * Turns the equipment-screen mannequin with horizontal drags. A touch-move callback, registered in
 * the constructor, accumulates a yaw angle while no message box, pressed button, popup scroll or
 * skill-list scroll holds the touch. Each Update call, while enabled, writes a fixed position and
 * that yaw to GameManager's mannequin. Remove unregisters the callback and stops Update from
 * touching the mannequin, so it is needed once the controller is discarded, because the touch
 * manager would otherwise keep calling event_move.
 */
using UnityEngine;
using Geo.Common.GameParameter.Equipment;
using Geo.Common.GameParameter;

/// <summary>
/// 装備プレイヤーコントローラー
/// </summary>
public class EquipPlayerCtrl
{
    IEquipPopUp pop_up;
    IEquipSkillList skill_list;

    /// <summary>
    /// Reapplied to the mannequin on every enabled Update. Only the Y angle ever changes, starting
    /// from 180.
    /// </summary>
    Vector3 player_pos;
    Vector3 player_rot;

	// 画面の移動制御
	bool is_enabled;

    // コンストラクタ
    public EquipPlayerCtrl( IEquipPopUp _pop_up, IEquipSkillList _skill_list )
    {
        this.pop_up = _pop_up;
        this.skill_list = _skill_list;

		this.is_enabled = false;

		// 移動
		SingletonMonoBehaviour<TouchManager>.Instance.AddCallbackEventMove( this.event_move );

		this.is_enabled   = true;

        this.player_pos = new Vector3( 10000, -1000, 0 );
        this.player_rot = new Vector3( 0, 180, 0 );
    }

    // 破棄
    public void Remove()
    {
        // 移動消去
		SingletonMonoBehaviour<TouchManager>.Instance.DelCallbackEventMove( this.event_move );

		this.is_enabled = false;
    }

    public void Update()
    {
        // 制御可能か
        if( this.is_enabled == false )
		{
			return;
		}

        this.update_transform();
    }

    /// <summary>
    /// 位置と回転の更新
    /// </summary>
    private void update_transform()
    {
        // 座標と回転設定
        SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetPosition( this.player_pos );
        SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetEularAngle( this.player_rot );
    }

    /// <summary>
    /// 画面移動時のコールバックです
    /// </summary>
    private void event_move( int _fingerID, Vector2 _deltaPos )
    {
        // 登録者以外の移動は無視
        if( _fingerID != 0 )
        {
            return;
        }
        // メッセージボックス表示中
        if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake )
        {
            // This and the following guards drop the drag while another UI element owns the touch,
            // so the model does not spin underneath it.
            return;
        }
        // ボタンを押していたら処理しない
        if (SingletonMonoBehaviour<UIManager>.Instance.buttonManager.b_ButtonTouch)
        {
            return;
        }
        // ポップアップドラッグ中
        if( pop_up.isDrag )
        {
            return;
        }
        // スキルリストドラッグ中
        if( skill_list.isDrag )
        {
            return;
        }

        // フルHDの比率に変換
        Vector2 full_delta = UIManager.ConvertFullHdPosition( _deltaPos );

        // キャラを回転させる
        this.AddPlayerRotY( -full_delta.x * 0.4f );
    }

    /// <summary>
    /// プレイヤーのRotY値を増やす
    /// </summary>
    private void AddPlayerRotY( float _add_y )
    {
        // The angle is never wrapped. For example, a 100-unit rightward drag in full-HD terms
        // arrives here as -40, turning 180 into 140.
        this.player_rot.y += _add_y;
    }
}
