/*
 * Registers the field screen with the window focus manager and tracks whether field controls are
 * usable: Initialize disables them, finishing field entry enables them, starting an exit disables
 * them, and Escape opens the sub-menu.
 */
using UnityEngine;

public class FieldUIManager : SingletonDeletable<FieldUIManager> , IWindow {
    
	public bool IsEnableControll{get;private set;}

    public WindowPriority Priority { get { return WindowPriority.Field3D; } }

    public void OnEscape()
    {
        SingletonMonoBehaviour<SubMenuManager>.Instance.ShowMenuWindow();
    }

	public void Initialize()
	{
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
		IsEnableControll = false;
	}

	public void OnCompleteFieldEntrant()
	{
		IsEnableControll = true;
	}

	public void OnStartFieldExit()
	{
		IsEnableControll = false;
	}

	public void CloseControl()
	{
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

}
