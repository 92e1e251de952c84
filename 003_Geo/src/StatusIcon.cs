/*
 * Controls one attribute or status-effect icon. Its references come either from the inspector or
 * from the constructor, which finds the "image", "base" and "image_weak" children of a given
 * object and gives the base the HeadGear sprite. Changing the icon sets the sprite for a supported
 * type and shows the icon. A negative value tints the base with color_weak and turns on the weak
 * marker; any other value uses a white base. Unsupported types hide the icon.
 */
using Geo.Common;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class StatusIcon
{


	private const string PATH_IMAGE = "image";
	private const string PATH_BASE = "base";
	private const string PATH_WEAK = "image_weak";


	//============================================================
	// メンバ変数.
	//============================================================
	[SerializeField]
	private GameObject game_object;
	[SerializeField]
	private GameObject gobj_weak;
	[SerializeField]
	private Image image_base;
	[SerializeField]
	private Image image_icon;
	/// <summary>
	/// Applied to the base image only when the shown value is negative.
	/// </summary>
	private readonly Color color_weak = new Color32( 255, 200, 190, 255 );


	//============================================================
	// 生成処理.
	//============================================================
	public StatusIcon()
	{
	}


	/// <summary>
	/// A null object returns early and leaves every reference unset, so later calls on this
	/// instance need those references from elsewhere.
	/// </summary>
	public StatusIcon( GameObject _game_object_icon )
	{
		if( null == _game_object_icon )
		{
			return;
		}
		game_object = _game_object_icon;

		GameObject obj = find_gameobject(PATH_IMAGE);
		image_icon = obj.GetComponent<Image>();

		obj = find_gameobject(PATH_BASE);
		image_base = obj.GetComponent<Image>();

		gobj_weak = find_gameobject(PATH_WEAK);

		image_base.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusBase(GameParameter.ArmsCategory.HeadGear);
	}


	private GameObject find_gameobject( string _path )
	{
		// Transform.Find with a plain name searches only direct children; a missing child returns
		// null, and the next line then throws.
		Transform obj = game_object.transform.Find( _path );
		return obj.gameObject;
	}


	//============================================================
	// 変更処理.
	//============================================================
	public void ChangeBase(GameParameter.ArmsCategory _parts_type)
	{
		image_base.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusBase(_parts_type);
	}


	public void Hide()
	{
		game_object.SetActive( false );
		gobj_weak.SetActive( false );
	}


	private void show( int _value )
	{
		game_object.SetActive( true );
		// A value of 0 counts as not weak and gets a white base.
		if( _value < 0 )
		{
			image_base.color = color_weak;
			gobj_weak.SetActive( true );
		}
		else
		{
			image_base.color = Color.white;
			gobj_weak.SetActive( false );
		}
	}


	public void ChangeIconAttribute( AttributeType _type, int _value )
	{
		switch( _type )
		{
			// Only these four attributes have icons; any other attribute hides the whole icon.
			case AttributeType.Fire:
			case AttributeType.Ice:
			case AttributeType.Thunder:
			case AttributeType.God:
				image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconAttribute( _type );
				show( _value );
				break;

			default:
				Hide();
				break;
		}
	}


	public void ChangeIconStatusEffect( StatusEffectType _type, int _value )
	{
		switch( _type )
		{
			// Only Venom and Hold are shown; any other effect hides the icon.
			case StatusEffectType.Venom:
			case StatusEffectType.Hold:
				image_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusEffect( _type );
				show( _value );
				break;

			default:
				Hide();
				break;
		}
	}
}
