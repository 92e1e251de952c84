/*
 * Wraps the equipment and skill selection menu found at SubMenu/EquipMenu in the UI hierarchy. The
 * constructor looks the menu up once, and the other members pass show, state and data-change calls
 * straight on to it.
 */
using UnityEngine;

public class EquipSelectManager : Singleton<EquipSelectManager>
{

    // --------------------------------------------------
    // メンバ変数

    private UIEquipSelectMenu ui_menu;	// 武器＆スキル選択画面UI


    // --------------------------------------------------
    // メンバ関数

    // コンストラクタ
    public EquipSelectManager()
    {
        if( null == ui_menu )
        {
            var obj = UIManager.FindChildObject( "SubMenu/EquipMenu" );
            ui_menu = obj.GetComponent<UIEquipSelectMenu>();
        }
    }

    // 起動しているかどうか
    public bool isAwake
    {
        get
        {
            // Reports false when no menu component was found, so callers can query this before the
            // menu exists.
            return null != ui_menu ? ui_menu.isAwake : false;
        }
    }

    // データ変更
    public void ChangeEquipSelectData( Geo.Common.GameParameter.EquipPartsType _parts_type )
    {
        // Only this forwarder checks the awake state; while the menu is inactive the call is
        // dropped rather than queued. Show, ChangePrevEquipState and ChangeEquipState call the
        // menu without this check.
        if( !isAwake )
        {
            return;
        }

        ui_menu.ChangeEquipSelectData( _parts_type );
    }

    // 画面を出現
    public void Show()
    {
        ui_menu.Show();
    }

    // 状態を戻す
    public void ChangePrevEquipState()
    {
        ui_menu.ChangePrevEquipState();
    }

    // 状態変更
    public void ChangeEquipState( UIEquipSelectMenu.EquipState _state )
    {
        ui_menu.ChangeEquipState( _state );
    }
}
