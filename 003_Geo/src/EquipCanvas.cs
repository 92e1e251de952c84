/*
 * Moves the equipment menu's UI pieces between two canvases while the equipment screen is open.
 * The constructor finds each piece under SubMenu/EquipMenu and remembers that node as the place to
 * return them. Init reparents the pieces under EquipMenu on the switching camera canvas, scales
 * that node, moves the message box and loading UI over, and switches the canvas used for rectangle
 * checks. Uninit undoes each of these steps. The constructor must run while the pieces still sit
 * under their original parent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装備変更画面Canvas.
/// </summary>
public class EquipCanvas
{
    //--------------------------------------------------------------------------
    // 参照パス.

    private const string PATH_TITLE         = "/EquipTitle";        // タイトル参照.
    private const string PATH_CATEGORY      = "/CategoryMenu";      // カテゴリーメニュー参照.
    private const string PATH_WINDOW        = "/Window";            // ボタン群ウィンドウ参照.
    private const string PATH_POPUP         = "/PopUp";             // ポップアップ参照.
    private const string PATH_DETAILS       = "/Details";           // 詳細ウィンドウ参照.
    private const string PATH_SKILL_LIST    = "/EquipSkillList";    // スキルリスト参照.
    private const string PATH_CHANGE        = "/Change";            // 装備変更ボタン.
    /// <summary>
    /// Looked up on the switching camera canvas, unlike the SubMenu paths, which use the default
    /// lookup.
    /// </summary>
    private const string PATH_EQUIP_CANVAS_MENU        = "EquipMenu";           // 装備変更シーンのCanvas
    //--------------------------------------------------------------------------
    // 参照.
    private RectTransform rect_root_equip;
    private RectTransform rect_equip;

    /// <summary>
    /// The order of this list becomes sibling order after a move, since SetParent places each child
    /// last.
    /// </summary>
    private List<RectTransform> list_move_target = new List<RectTransform>();

    //--------------------------------------------------------------------------
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public EquipCanvas()
    {
        // 移転先のRectTransform情報を取得.
        this.list_move_target.Clear();
        // Collected before anything is moved; failed lookups leave null entries, which move skips.
        this.regist_move_target();

        // 依存Objの予め前に飛ばしたい物と、最終的に元戻しの物があります.
        this.rect_root_equip    = find_rect( "SubMenu/EquipMenu" );
    }

    private void regist_move_target()
    {
        string path = "SubMenu/EquipMenu";

        this.list_move_target.Add( this.find_rect( path + PATH_TITLE ) );
        this.list_move_target.Add( this.find_rect( path + PATH_CATEGORY ) );
        this.list_move_target.Add( this.find_rect( path + PATH_WINDOW ) );
        this.list_move_target.Add( this.find_rect( path + PATH_SKILL_LIST ) );
        this.list_move_target.Add( this.find_rect( path + PATH_POPUP ) );
        this.list_move_target.Add( this.find_rect( path + PATH_DETAILS ) );
        this.list_move_target.Add( this.find_rect( path + PATH_CHANGE ) );


    }

    //--------------------------------------------------------------------------
    private RectTransform find_rect( string _path )
    {
        // Returns null when the object is not found or has no RectTransform.
        GameObject game_object = UIManager.FindChildObject( _path );
        if ( null == game_object )
        {
            return null;
        }

        return game_object.GetComponent<RectTransform>();
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init()
    {
		// If the target node is missing, Init returns before moving anything and rect_equip stays
		// unset.
		GameObject rect_root_equip = UIManager.FindChildObject( CanvasType.SwitchingCameraCanvas, PATH_EQUIP_CANVAS_MENU );

		if ( null == rect_root_equip )
		{
			return;
		}

		this.rect_equip = rect_root_equip.GetComponentWithAdd<RectTransform>();
		// Scaled by RelativeUIScale on x and y with z left at 1, so the moved pieces follow this
		// canvas's UI scale.
		this.rect_equip.localScale	= new Vector3( UIManager.RelativeUIScale, UIManager.RelativeUIScale, 1f ); 

        // The pieces move first, then the shared message box and loading UI; the canvas switch for
        // rectangle checks comes last.
        this.move( rect_equip );
        move_common_ui();

        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRectangleContains( CanvasType.SwitchingCameraCanvas );
    }


    public void Uninit()
    {
        // Pieces return under the original SubMenu/EquipMenu node found by the constructor.
        this.move( rect_root_equip );
        // 戻した後はUIのhierarchyを整理する.
        finalize_move_common_ui();
        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRectangleContains( CanvasType.DefaultCanvas );
    }




    //--------------------------------------------------------------------------
    // 移転.

    /// <summary>
    /// 参照を指定先へ移す.
    /// </summary>
    private void move( RectTransform _rect_target )
    {
        foreach( var rect in this.list_move_target )
        {
            if ( null == rect )
            {
                continue;
            }

            // worldPositionStays is false, so each piece keeps its local position, rotation and
            // scale relative to the new parent rather than its world placement.
            rect.SetParent( _rect_target, false );
        }
    }

    /// <summary>
    /// Moves the message box and loading UI onto the switching camera canvas;
    /// finalize_move_common_ui puts them back.
    /// </summary>
    private void move_common_ui()
    {
        // 他の移転.
		SingletonMonoBehaviour<MessageBoxManager>.Instance.MoveCanvas( CanvasType.SwitchingCameraCanvas );

        // ロード処理は特別.
		SingletonMonoBehaviour<UILoadingManager>.Instance.MoveCanvas( CanvasType.SwitchingCameraCanvas );
    }

    private void finalize_move_common_ui()
    {
        SingletonMonoBehaviour<MessageBoxManager>.Instance.InitalizeHierarch();
        SingletonMonoBehaviour<UILoadingManager>.Instance.InitalizeHierarch();

        // UIのHierarchyを整流したい時は常に呼んでください.
        SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
    }
}
