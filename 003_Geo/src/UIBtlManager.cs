/*
 * Creates the battle HUD parts and controls their visibility together. Awake creates each part's
 * singleton and registers it with a VisibleHandlerManager under a view type. Start then hides
 * every registered part. Visible toggles all registered parts, and SetVisibleFilterType toggles
 * only those registered under one type.
 */
using UnityEngine;

/// <summary>
/// Battle画面UIの管理クラス
/// </summary>
class UIBtlManager : SingletonMonoBehaviour<UIBtlManager>
{
	/// <summary>
	/// Built in Awake, so Visible and SetVisibleFilterType must not be used before Awake has run.
	/// </summary>
	VisibleHandlerManager visible_handler_manager;

    void Awake()
    {
        SetParent("UIManager");

        SingletonMonoBehaviour<UIVirtualStick>.Instance.Create();
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.Create();
        Singleton<ItemBeltManager>.Instance.Initialize();
        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.Create();
        SingletonMonoBehaviour<UIBtlStatusBar>.Instance.Create();
        SingletonMonoBehaviour<UIBtlBuffIcon>.Instance.Create();
        SingletonMonoBehaviour<UIBtlBurstGauge>.Instance.Create();
        SingletonMonoBehaviour<UIBtlMinimap>.Instance.Create();
        SingletonMonoBehaviour<UIBtlMemberInfo>.Instance.Create();
        SingletonMonoBehaviour<UIBtlMemberInfoParty>.Instance.Create();
		SingletonMonoBehaviour<UILockonTarget>.Instance.Create();
		SingletonMonoBehaviour<UIBtlAimCursor>.Instance.Create();
        SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.Create();
        SingletonMonoBehaviour<UIBtlInstructionManager>.Instance.Create();

		// Parts are created above, before being registered here.
		visible_handler_manager = new VisibleHandlerManager();
		visible_handler_manager.Register( SingletonMonoBehaviour<UIVirtualStick>.Instance, UI_VIEW_TYPES.VirtualStick );
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlSkillPanels>.Instance, UI_VIEW_TYPES.SkillPanels );
		visible_handler_manager.Register( Singleton<ItemBeltManager>.Instance, UI_VIEW_TYPES.ItemBelt );
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlMissionTime>.Instance, UI_VIEW_TYPES.MissionTime );	
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlStatusBar>.Instance, UI_VIEW_TYPES.StatusBar );
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlBuffIcon>.Instance, UI_VIEW_TYPES.BuffIcon );
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlBurstGauge>.Instance, UI_VIEW_TYPES.BurstGauge );
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlMinimap>.Instance, UI_VIEW_TYPES.MiniMap );
		// The minimap object is registered twice, so it answers to both MiniMap and BigMap
		// filters.
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlMinimap>.Instance, UI_VIEW_TYPES.BigMap );
        visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlBuffList>.Instance, UI_VIEW_TYPES.BuffList );
        visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlMemberInfo>.Instance, UI_VIEW_TYPES.MemberInfo );
        // Solo and party member info share the MemberInfo type and are toggled together.
        visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlMemberInfoParty>.Instance, UI_VIEW_TYPES.MemberInfo );
		visible_handler_manager.Register( SingletonMonoBehaviour<UILockonTarget>.Instance, UI_VIEW_TYPES.LockOnTarget );
		visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlAimCursor>.Instance, UI_VIEW_TYPES.AimCursor );
        visible_handler_manager.Register( SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance, UI_VIEW_TYPES.NavigationWindow);

        // These two are created but not registered, so the visibility calls here do not affect
        // them.
        SingletonMonoBehaviour<UIMissionText>.Instance.Create();
        SingletonMonoBehaviour<UIBtlCountDown>.Instance.Create();
    }

    void Start()
    {
        // Every registered part starts hidden.
        Visible = false;
    }

    /// <summary>
    /// Write-only: it forwards to the manager, and the current visibility cannot be read back here.
    /// </summary>
    public bool Visible
    {
        set
        {
			visible_handler_manager.SetVisible( value );
        }
    }
	/// <summary>
	/// Affects only parts registered under _filter_type; others keep their state.
	/// </summary>
	public void SetVisibleFilterType( bool _is_visible, UI_VIEW_TYPES _filter_type )
    {
		visible_handler_manager.SetVisible( _is_visible, _filter_type );
    }
}
