using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// die execute of menu
/// menu manage stack box where manage by menu executor manger
/// this class execute the managering of different stack
/// </summary>
public class MenuExecutor
{
	//type of execute menu
	public MenuHierarchyType menuType{ get; private set; }
	public MenuHierarchyType prevMenuType{ get;  private set; }

	//prev menu information
	private Stack< IMenuBehaviour > menu_stack = null;
	//active execute menu
	private IMenuBehaviour current_menu = null;


	//constructor
	public MenuExecutor( MenuHierarchyType _current_type, MenuHierarchyType _prev_type )
	{
		menuType = _current_type;
		prevMenuType = _prev_type;
		menu_stack = new Stack< IMenuBehaviour >( );
	}

	/// <summary>
	/// get is empty stock
	/// </summary>
	private bool is_empty_stack{ get { return menu_stack.Count <= 0; } }
	/// <summary>
	/// get is executing.
	/// </summary>
	public bool isExecute{ get { return ( null == current_menu ) ? false : true; } }
	
	/// <summary>
	/// menu execute ( menu is entity )
	/// </summary>
	/// <param name="_menu">_menu.</param>
	public void Execute( IMenuBehaviour _menu )
	{
		// The running menu is suspended and stacked, so closing the new one later resumes it.
		if ( current_menu != null )
		{
			current_menu.OnSuspendMenu();
			menu_stack.Push( current_menu );
		}

		current_menu = _menu;
		current_menu.OnExecute();
	}


	/// <summary>
	/// executing active menu update
	/// </summary>
	public void Update()
	{
		if ( current_menu != null )
		{
			current_menu.Update();
		}
	}
	/// <summary>
	/// menu have stock executing menu to suspend
	/// </summary>
	public void OnSuspendMenu()
	{
		if ( current_menu != null )
		{
			current_menu.OnSuspendMenu();
		}
	}
	/// <summary>
	/// suspend menu reuse 
	/// </summary>
	public void OnResumMenu()
	{
		if ( current_menu != null )
		{
			current_menu.OnResumMenu();
		}
	}
	/// <summary>
	/// close menu need user operation
	/// </summary>
	/// <returns><c>true</c>, if current menu was closed, <c>false</c> otherwise.</returns>
	public bool CloseCurrentMenu()
	{
		if ( current_menu == null )
		{
			return false;
		}
	
		bool is_close = current_menu.OnClose();
	
		if ( is_close == false )
		{
			return false;
		}
	
		// Cleared first so the executor counts as idle when the stack is empty.
		current_menu = null;
	
		if (! is_empty_stack )
		{
			current_menu = menu_stack.Pop();
			current_menu.OnResumMenu();
		}
	
		return true;
	}

	/// <summary>
	/// force Close menu
	/// </summary>
	public void ForceClose()
	{
		if ( current_menu == null )
		{
			return;
		}
		
		current_menu.OnForceClose();
		current_menu = null;
		
		// Stacked menus get OnForceClose only, never a resume, popped from newest to oldest.
		while (! is_empty_stack )
		{
			current_menu = menu_stack.Pop();
			current_menu.OnForceClose();
		}
		current_menu = null;
	}
}
