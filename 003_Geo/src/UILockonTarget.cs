/*
 * Keeps two lock-on markers, one for enemies and one for everything else, keyed by a bool that is
 * true only for FieldObjectType.Enemy. Each marker's state is stored next to it; any state but
 * None shows the marker and None hides it. Callers place a marker by screen position with
 * SetNodePos, and AttachVisibleHandler hands the shared root to the visibility system whatever the
 * view type.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;

/// <summary>
/// ロックオン対象の表示. 敵用と味方用のマーカーを持ち、対象の画面位置へ置く.
/// </summary>
public class UILockonTarget : SingletonMonoBehaviour<UILockonTarget>, IVisibleHandler
{
	private const string PATH_ROOT = "BattleUI/LockonTarget";
	private const string PATH_ENEMY = "BattleUI/LockonTarget/Enemy";
	private const string PATH_PLAYER = "BattleUI/LockonTarget/Player";

	private GameObject gobj_root;
	/// <summary>
	/// Both maps use true for the enemy marker and false for the other marker; Awake fills both
	/// keys.
	/// </summary>
	private Dictionary<bool, GameObject> dict_node = new Dictionary<bool, GameObject>();
	private Dictionary<bool, CameraLockonState> dict_state = new Dictionary<bool, CameraLockonState>();

	void Awake()
	{
		// UIBtlManager配下に変更
		this.SetParent( "UIBtlManager" );

		gobj_root = UIManager.FindChildObject( PATH_ROOT );
		dict_node[ true ] = UIManager.FindChildObject( PATH_ENEMY );
		// Any type other than Enemy, players included, uses this marker.
		dict_node[ false ] = UIManager.FindChildObject( PATH_PLAYER );
		// Filling both state keys here also hides both markers until a state is set.
		SceneInitalize();
	}

	public GameObject AttachVisibleHandler( VisibleHandler _visible_handler, UI_VIEW_TYPES _type )
	{
		return gobj_root;
	}

	/// <summary>
	/// シーン開始時. 全てのマーカーを消す.
	/// </summary>
	public void SceneInitalize()
	{
		set_state( true, CameraLockonState.None );
		set_state( false, CameraLockonState.None );
	}

	/// <summary>
	/// マーカーを出しているか(候補表示かロックオン中).
	/// </summary>
	public bool IsShowState( FieldObjectType _type )
	{
		return get_state( _type ) != CameraLockonState.None;
	}

	/// <summary>
	/// ロックオン中の表示か.
	/// </summary>
	public bool IsVisibleLockon( FieldObjectType _type )
	{
		return get_state( _type ) == CameraLockonState.Lockon;
	}

	/// <summary>
	/// 表示状態を変える.
	/// </summary>
	public void ChangeLockon( FieldObjectType _type, CameraLockonState _state )
	{
		set_state( is_enemy( _type ), _state );
	}

	/// <summary>
	/// マーカーを消す.
	/// </summary>
	public void Disable( FieldObjectType _type )
	{
		set_state( is_enemy( _type ), CameraLockonState.None );
	}

	/// <summary>
	/// マーカーを画面位置へ置く.
	/// </summary>
	public void SetNodePos( FieldObjectType _type, Vector3 _screen_pos )
	{
		// Indexes directly and relies on Awake having stored both keys, even when a lookup found
		// nothing and stored null.
		GameObject node = dict_node[ is_enemy( _type ) ];
		if( null != node ) {
			node.transform.position = _screen_pos;
		}
	}

	private static bool is_enemy( FieldObjectType _type )
	{
		return _type == FieldObjectType.Enemy;
	}

	private CameraLockonState get_state( FieldObjectType _type )
	{
		CameraLockonState state;
		// If the key were missing, state would keep the enum's default value.
		dict_state.TryGetValue( is_enemy( _type ), out state );
		return state;
	}

	private void set_state( bool _is_enemy, CameraLockonState _state )
	{
		dict_state[ _is_enemy ] = _state;
		GameObject node;
		// The state is stored even when the marker object is missing, so IsShowState and
		// IsVisibleLockon still answer from it.
		if( dict_node.TryGetValue( _is_enemy, out node ) && null != node ) {
			node.SetActive( _state != CameraLockonState.None );
		}
	}
}
