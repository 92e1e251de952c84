using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// menu executor manager
/// think of different execute stack of menu
/// </summary>
public class MenuExecutorManager : IMenuExecutorManager
{
	private Dictionary< MenuHierarchyType, MenuExecutor > executor_cache_dictionary = null;
	private MenuExecutor current_executor = null;
	
	//constructor
	public MenuExecutorManager()
	{
		executor_cache_dictionary = new Dictionary<MenuHierarchyType, MenuExecutor>();
	}

	/// <summary>
	/// active execute update
	/// </summary>
	public void Update()
	{
		if ( current_executor != null )
		{
			current_executor.Update();
		}
	}
	/// <summary>
	/// menu execute operation
	/// </summary>
	/// <param name="_menu">menu is execute  entity</param>
	public void Execute( IMenuBehaviour _menu )
	{
		if ( _menu == null )
		{
			return;
		}
		
		// Only one executor per hierarchy type; a menu whose type is already cached is silently
		// dropped.
		if ( executor_cache_dictionary.ContainsKey( _menu.hierarchyType ) == true )
		{
			return;
		}
		
		if ( current_executor != null && current_executor.menuType == _menu.hierarchyType )
		{
			current_executor.Execute( _menu );
			return;
		}
		
		if ( current_executor != null )
		{
			current_executor.OnSuspendMenu();
			// The suspended executor is cached by its type, and the new executor records that type
			// so closing can return to it.
			executor_cache_dictionary.Add( current_executor.menuType, current_executor );
			current_executor = new MenuExecutor( _menu.hierarchyType, current_executor.menuType );
		} else {
			current_executor = new MenuExecutor( _menu.hierarchyType, MenuHierarchyType.None );
		}
		
		current_executor.Execute( _menu );
	}
	/// <summary>
	/// need user operation to close menu
	/// </summary>
	/// <returns><c>true</c>, if current menu was closed, <c>false</c> otherwise.</returns>
	public bool CloseCurrentMenu()
	{
		if ( current_executor == null )
		{
			return false;
		}
		
		bool is_close = current_executor.CloseCurrentMenu();
		
		if ( !is_close )
		{
			return is_close;
		}
		
		// The executor still has menus on its stack, so it stays current.
		if ( current_executor.isExecute == true )
		{
			return is_close;
		}
		
		//executing menu is change
		resum_prev_execute();
		
		return is_close;
	}


	/// <summary>
	/// force close all menu
	/// all of execute menu are closed immediately
	/// </summary>
	public void ForceCloseAll()
	{
		if ( current_executor != null )
		{
			current_executor.ForceClose();
			current_executor = null;
		}

		Dictionary< MenuHierarchyType, MenuExecutor >.Enumerator it = executor_cache_dictionary.GetEnumerator();
		while (it.MoveNext())
		{
			it.Current.Value.ForceClose();
		}

		executor_cache_dictionary.Clear();
	}

	//execute menu reuse method
	private void resum_prev_execute()
	{
		if ( current_executor == null )
		{
			return;
		}
		
		// With no cached predecessor the chain ends and no executor is current.
		if ( executor_cache_dictionary.ContainsKey( current_executor.prevMenuType ) == false )
		{
			current_executor = null;
			return;
		}
		
		current_executor = executor_cache_dictionary[ current_executor.prevMenuType ];
		// The resumed executor leaves the cache, so its type can be executed again later.
		executor_cache_dictionary.Remove( current_executor.menuType );
		
		current_executor.OnResumMenu();
	}
}
