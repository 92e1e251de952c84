/*
 * Shows one of several inspector-assigned page objects at a time. current_index tracks the visible
 * page and stays INVALID_INDEX until InitalizeShowPage activates page 0 and hides the rest.
 * ChangePage, ChangeNextPage and ChangePrevPage hide the current page and then show another. Every
 * switch goes through AttachObject, which toggles the GameObject and notifies its PageObjectBase.
 */
using UnityEngine;

[System.Serializable]
public class AttachPage
{
	public const int INVALID_INDEX = -1;

	[SerializeField]
	AttachObject[]	page_objects;

	int current_index = INVALID_INDEX;

	public int pageObjectsCount {
		get { return page_objects.Length; }
	}
	public int currentIndex {
		get { return current_index; }
	}

	public void InitalizeShowPage( int _index )
	{
		if( null == page_objects || page_objects.Length <= 0 ) {
			return;
		}

		page_objects[0].SetActive( true );
		current_index = 0;

		for( int i=1; i<page_objects.Length; ++i ) {
			page_objects[i].SetActive( false );
		}
	}

	public void ChangePage( int _index )
	{
		if( null == page_objects || page_objects.Length <= 0 ) {
			return;
		}

		// Out-of-range indexes are ignored; current_index must already be valid, so
		// InitalizeShowPage has to run first.
		if( _index < 0 || _index >= page_objects.Length ) {
			return;
		}

		page_objects[current_index].SetActive( false );
		page_objects[_index].SetActive( true );
		current_index = _index;
	}

	public void ChangeNextPage()
	{
		// With fewer than two pages there is nothing to cycle; otherwise the next index is wrapped
		// into the page range by MathUtility.Wrap.
		if( null == page_objects || page_objects.Length < 2 ) {
			return;
		}

		page_objects[current_index].SetActive( false ); // 現在の表示オブジェクトを非表示

		// 次のインデックス計算
		current_index = MathUtility.Wrap( current_index + 1, 0, pageObjectsCount );
		page_objects[current_index].SetActive( true ); // 次の表示オブジェクトを表示
	}

	public void ChangePrevPage()
	{
		// Same guard as ChangeNextPage; the previous index is wrapped into the page range the same
		// way.
		if( null == page_objects || page_objects.Length < 2 ) {
			return;
		}

		page_objects[current_index].SetActive( false ); // 現在の表示オブジェクトを非表示

		// 前のインデックス計算
		current_index = MathUtility.Wrap( current_index - 1, 0, pageObjectsCount );
		page_objects[current_index].SetActive( true ); // 前の表示オブジェクトを表示
	}

	[System.Serializable]
	public class AttachObject
	{
		public PageObjectBase PageObject;
		/// <summary>
		/// The page is notified after its GameObject's active state has changed, and with the same
		/// flag.
		/// </summary>
		public void SetActive( bool _is_active )
		{
			PageObject.gameObject.SetActive( _is_active );
			PageObject.OnChangePageNotifier( _is_active );
		}
	}
}
