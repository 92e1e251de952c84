/*
 * Wraps one instance of a full-screen window prefab that has a title text and an exit button. An
 * instance comes either from AttachPrefab, which instantiates a given prefab at once, or from
 * CreateObjectAndInstantiateReq. That method loads the prefab through ResourceManager, and when
 * the load finishes it keeps the resource holder, instantiates, binds the children and calls the
 * stored creation callback with the kickback id. Both paths set the exit label from the text data.
 * The setters use the bound button and texts, so they belong after one of these paths. The exit
 * callback is remembered so SetExitButtonEnable can restore it after disabling.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonFullScreenWindow
{
	//エレメントへのパス
	private const string PATH_PREFAB = "Prefabs/CommonFullScreenWindow";
	private const string PATH_TITLE_TEXT = "FullScreenTitle/text";
	private const string PATH_EXIT_BUTTON = "FullScreenExitButton";
	private const string PATH_TEXT = "/text";

	/// <summary>
	/// The id looked up in the Choice text category for the exit button's label.
	/// </summary>
	private const int exit_text_id = 9;//やめるになるID
	public GameObject windowObject { get; private set; }
	//! コールバック
	public delegate void CallbackCreatedObject( int _id );
	private CallbackCreatedObject callback_created;

	//! for button
	CommonButton exit_button;
	Text text_title;
	Text text_exit_button;
	
	/// <summary>
	/// Holds the loaded prefab's resource holder; entries are added only on the async load path.
	/// </summary>
	private ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

	CommonButton.CommonCallback exit_button_callback;
	CommonButton.CallbackWithInteger exit_button_callback_with_integer;
	int exit_button_callback_number;

	public void AttachPrefab( GameObject _pefab )
	{
		if( null == _pefab ) return;

		// The child lookups below are relative to this new instance, so it must be assigned first.
		windowObject = (GameObject) GameObject.Instantiate( _pefab );

		GameObject gobj = find_child_object( PATH_EXIT_BUTTON );

		exit_button = gobj.GetComponent<CommonButton>();

		GameObject text_exit_button_gobj = find_child_object( PATH_EXIT_BUTTON + PATH_TEXT );

		text_exit_button = text_exit_button_gobj.GetComponent<Text>();

		//exit文言取得
		text_exit_button.text = TextDataManager.Instance.GetCategorizeTextData( WordsAndTextCategory.Choice, exit_text_id );

		GameObject text_title_gobj = find_child_object( PATH_TITLE_TEXT );

		text_title = text_title_gobj.GetComponent<Text>();
	}

	public void CreateObjectAndInstantiateReq( CallbackCreatedObject _callback_created ,int _kickback_id)
	{
		ResourceManager.Instance.LoadResourceAsync<GameObject>( PATH_PREFAB, _kickback_id, load_object_callback, ResourceManager.ResourceLocation.Auto );
		// The callback is read only in init_load_finish, once the load completes.
		this.callback_created = _callback_created;
	}

	private void load_object_callback( ResourceHolder _load_object, int _kickback_id )
	{
		GameObject load_object = ResourceHolder.GetResource<GameObject>( _load_object );

		// If the load yields no GameObject, nothing is instantiated and the creation callback is
		// never called.
		if( null == load_object ) return;

		resource_holder_manager.Add( _load_object );

		init_load_finish( load_object, _kickback_id );
	}

	private void init_load_finish( GameObject _load_object, int _kickback_id )
	{
		this.windowObject = (GameObject) GameObject.Instantiate( _load_object );

		GameObject gobj = find_child_object( PATH_EXIT_BUTTON );

		exit_button = gobj.GetComponent<CommonButton>();

		GameObject text_exit_button_gobj = find_child_object( PATH_EXIT_BUTTON + PATH_TEXT );

		text_exit_button = text_exit_button_gobj.GetComponent<Text>();

		//exit文言取得
		text_exit_button.text = TextDataManager.Instance.GetCategorizeTextData( WordsAndTextCategory.Choice, exit_text_id );

		GameObject text_title_gobj = find_child_object( PATH_TITLE_TEXT );

		text_title = text_title_gobj.GetComponent<Text>();

		callback_created( _kickback_id );
	}

	private GameObject find_child_object( string _path_from_window_object )
	{
		// 相対パスからオブジェクト探索
		Transform child_transform = this.windowObject.transform.Find( _path_from_window_object );

		// Returns null when the relative path does not exist under the window instance.
		if( child_transform == null ) return null;

		return child_transform.gameObject;
	}

	public void SetParentAndSiblingIndex( Transform _target_parent, int _sibling_index )
	{
		if( null == this.windowObject ) return;

		this.windowObject.transform.SetParent( _target_parent, false );
		var rect_transform = this.windowObject.transform.GetComponent<RectTransform>();
		// The window is re-anchored at the centre after parenting; SetParent keeps local values
		// because of the false argument.
		rect_transform.anchoredPosition = UIManager.AnchorPosition( AnchorHoriz.Center, AnchorVert.Center );
		// The sibling index sets the draw order among the new parent's children.
		this.windowObject.transform.SetSiblingIndex( _sibling_index );
	}

	public void SetExitButtonResponse( CommonButton.CallbackWithInteger _callback, int _recall_num )
	{
		exit_button_callback_with_integer = _callback;
		exit_button_callback_number = _recall_num;
		// Only one of the two stored callbacks is kept non-null, so re-enabling restores the most
		// recently set one.
		exit_button_callback = null;
		exit_button.SetResponse( _callback, _recall_num );
	}

	public void SetExitButtonResponse( CommonButton.CommonCallback _callback )
	{
		exit_button_callback = _callback;
		exit_button_callback_with_integer = null;
		exit_button.SetResponse( _callback );
	}

	public void SetExitButtonEnable( bool _enable )
	{
		if( _enable )
		{
			// If no response was ever set, enabling does nothing.
			if( exit_button_callback != null)
				exit_button.SetResponse( exit_button_callback );
			else if( exit_button_callback_with_integer != null)
				exit_button.SetResponse( exit_button_callback_with_integer, exit_button_callback_number );
		}
		else
		{
			exit_button.SetNonResponse();
		}
	}

	public void SetTitleText( string _title_text, Color _color )
	{
		this.text_title.text = _title_text;
		this.text_title.color = _color;
	}

	public void SetExitButtonText( string _button_text )
	{
		this.text_exit_button.text = _button_text;
	}

	public void SetExitButtonDeactive()
	{
		exit_button.SetDeactive();
	}

}
