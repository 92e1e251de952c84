/*
 * Unity component that binds one skill slot's display to a BlinkAlphaButton. Awake routes the
 * button's events to private handlers. Those handlers pass the skill and data last given to
 * ChangeSkill on to whatever callbacks SetCallbackEvent registered. ChangeSkill refreshes the
 * UIArmsSkill display and its visibility. It then resets the button to deselected when the display
 * holds a skill, or blacks it out when it does not.
 */
using UnityEngine;

public class EquipSkillButton : MonoBehaviour
{
    // --------------------------------------------------
    // メンバ変数

    // ボタン
    [SerializeField]
    private BlinkAlphaButton button;

    // スキル情報
    private EquipSkill skill;

    /// <summary>
    /// Stored apart from skill because ChangeSkill takes the data as its own argument; callbacks
    /// receive both exactly as they were passed in.
    /// </summary>
    private IEquipSkillData skill_data;

    // コールバック関数達
    private CallbackEvent callback_play;
    private CallbackEvent callback_stop;
    /// <summary>
    /// All three stay null until SetCallbackEvent is called, and each handler skips a null
    /// callback.
    /// </summary>
    private CallbackEvent callback_select;

    // スキル情報UI
    [SerializeField]
    private UIArmsSkill ui_skill;

    // スキルボタンのタイプ
    public enum UIButtonType
    {
        Enable,
        Disable
    }

    // コールバック関数デリゲート
    public delegate void CallbackEvent( EquipSkill _skill, IEquipSkillData _skill_data );


    // --------------------------------------------------
    // プロパティ

    /// <summary>有効状態</summary>
    public bool isEnable
    {
        // A missing button counts as disabled.
        get { return null != button ? button.isEnable : false; }
    }
    /// <summary>可視状況</summary>
    public bool isVisible
    {
        get { return ui_skill.isVisible; }
    }


    // --------------------------------------------------
    // メンバ関数

    void Awake()
    {
        // The button is wired once to fixed private handlers. Later SetCallbackEvent calls only
        // swap the fields those handlers read and never touch the button again.
        if( null != button )
        {
            // 最初コールバック関数達を適当にセットする
            button.SetCallbackEvent(
                    new BlinkAlphaButton.CallbackEvent( callback_event_select ),
                    null,
                    new BlinkAlphaButton.CallbackEvent( callback_event_play ),
                    new BlinkAlphaButton.CallbackEvent( callback_event_stop ) );
        }
    }

    #region コールバック関数達

    /// <summary>ポインタ ダウン時のコールバック関数</summary>
    private void callback_event_play()
    {
        if( null != callback_play )
        {
            callback_play( skill, skill_data );
        }
    }

    /// <summary>ポインタ アップ時のコールバック関数</summary>
    private void callback_event_stop()
    {
        if( null != callback_stop )
        {
            callback_stop( skill, skill_data );
        }
    }

    /// <summary>選択されていたら ポインタ アップ時のコールバック関数</summary>
    private void callback_event_select()
    {
        // デフォルトの動きを止める
        button.Stop();

        // button.Stop() above runs even when no select callback is registered.
        if( null != callback_select )
        {
            callback_select( skill, skill_data );
        }
    }

    #endregion // コールバック関数達


    /// <summary>強制的に選択中解除</summary>
    public void DeselectImmediate()
    {
        // Empty slots are left alone so the blacked-out look set by ChangeSkill is kept.
        if( null != button )
        {
            // スキルが存在しているなら
            if( ui_skill.hasSkill )
            {
                button.DeselectImmediate();
            }
        }
    }

    /// <summary>スキル変更</summary>
    /// <param name="_skill">スキル情報 ( 装備対象 )</param>
    /// <param name="_skill_data">スキルデータ</param>
    /// <param name="_compare_data">比較用スキルデータ</param>
    public void ChangeSkill( EquipSkill _skill, IEquipSkillData _skill_data, IEquipSkillData _compare_data = null )
    {
        // スキル情報UI再設定
        ui_skill.ChangeSkill( _skill_data, _compare_data );

        // スキル情報UI 可視化
        bool need_visible = null != _skill && _skill.needVisibleSkill;
        // The display is hidden when no skill is passed or when the skill's needVisibleSkill flag
        // is false.
        ui_skill.SetVisible( need_visible );

        // ui_skill.ChangeSkill runs first, so hasSkill already reflects the new data when the
        // button state is chosen.
        if( null != button )
        {
            // スキルが存在しているなら
            if( ui_skill.hasSkill )
            {
                button.DeselectImmediate();
            }
            else
            {
                button.BlackOutDisableImmediate();
            }
        }

        // Stored last; every later button event reports these values until the next ChangeSkill.
        skill = _skill;
        skill_data = _skill_data;
    }

    /// <summary>コールバック関数達をセット</summary>
    /// <param name="_callback_select">選択されていたら ポインタ アップ時の処理</param>
    /// <param name="_callback_play">ポインタ ダウン時の処理</param>
    /// <param name="_callback_stop">ポインタ アップ時の処理</param>
    public void SetCallbackEvent( CallbackEvent _callback_select, CallbackEvent _callback_play, CallbackEvent _callback_stop )
    {
        // Without a button no events can fire, so new callbacks are ignored and any earlier ones
        // stay.
        if( null == button )
        {
            return;
        }

        callback_select = _callback_select;
        callback_play = _callback_play;
        callback_stop = _callback_stop;
    }

    /// <summary>有効状態を設定</summary>
    /// <param name="_enable">有効状態</param>
    public void SetEnable( bool _enable )
    {
        if( null != button )
        {
            button.SetEnable( _enable, true );
        }
    }

    /// <summary>ボタンのタイプ変更</summary>
    /// <param name="_ui_button_type">ボタンのタイプ</param>
    public void SetButtonUIType( UIButtonType _ui_button_type )
    {
        // Only the background sprite changes: Enable uses BGNormal and Disable uses BGConfirm.
        // Whether the button accepts input is set separately through SetEnable.
        switch( _ui_button_type )
        {
            default:
            {
                // なにもしない
                break;
            }

            // 有効
            case UIButtonType.Enable:
            {
                ui_skill.ChangeBG( UIBtlSpritesManager.ItemListButtonSpriteType.BGNormal );
                break;
            }

            // 無効
            case UIButtonType.Disable:
            {
                ui_skill.ChangeBG( UIBtlSpritesManager.ItemListButtonSpriteType.BGConfirm );
                break;
            }
        }
    }
}
