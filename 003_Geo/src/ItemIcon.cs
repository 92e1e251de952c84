/*
 * Builds a layered item icon from a base image, a main image and a sub image that are children of
 * one GameObject. SetIcon takes an ItemIconParam and hides the whole object when neither the main
 * nor the sub sprite is set. Otherwise it sizes the base image, derives a scale rate from it, and
 * lets one per-type helper switch on, place and size the main and sub images. Afterwards the
 * sprites, colors and materials are copied in, and any image whose sprite is missing is switched
 * off again. The image references come either from the Inspector through serialization or from the
 * constructor, which looks the children up by name.
 */
using UnityEngine;
using System.Collections;

//--------------------------------------------------------------------
//  アイテムアイコン.
//--------------------------------------------------------------------
[System.Serializable]
public class ItemIcon
{
    /// <summary>
    ///  ベースアイコンへのパス.
    /// </summary>
    public const string                 PATH_IMAGE_BASE         = "base";
    /// <summary>
    ///  メインアイコンへのパス.
    /// </summary>
    public const string                 PATH_IMAGE_MAIN         = "image_main";
    /// <summary>
    ///  サブアイコンへのパス.
    /// </summary>
    public const string                 PATH_IMAGE_SUB          = "image_sub";

    /// <summary>
    /// Reference sizes at scale 1: the base is 82 wide, the main image 78 and the sub image 36.
    /// Every image is sized as a square.
    /// </summary>
    private const float                 ITEM_BASE_SIZE          = 82f;
    private const float                 ITEM_MAIN_SIZE          = 78f;
    private const float                 ITEM_SUB_SIZE           = 36f;
    private static readonly Vector2     ITEM_MAIN_POS           = new Vector2( 0f, 0f );
    /// <summary>
    /// Offsets from the centre. In the item layout the sub image sits up and to the left. The
    /// double layout puts main and sub side by side, 40 apart, and the displaced stack moves the
    /// main image 4 up and 4 left.
    /// </summary>
    private static readonly Vector2     ITEM_SUB_POS            = new Vector2( -18f, 18f );
    private static readonly Vector2     ITEM_DOUBLE_MAIN_POS    = new Vector2( -30f, 0f );
    private static readonly Vector2     ITEM_DOUBLE_SUB_POS     = new Vector2( 10f, 0f );
    private static readonly Vector2     ITEM_STACK_DISPLACE_MAIN_POS    = new Vector2( -4f, 4f );

    //  オブジェクトの親.
    [SerializeField]
    private GameObject                  game_object             = null;
    //  メインイメージ.
    [SerializeField]
    private UnityEngine.UI.Image        image_main              = null;
    //  サブイメージ.
    [SerializeField]
    private UnityEngine.UI.Image        image_sub               = null;
    //  ベースイメージ.
    [SerializeField]
    private UnityEngine.UI.Image        image_base              = null;
    // 現行パラメーター
    private ItemIconParam               item_icon_param;

    //--------------------------------------------------------------------
    /// <summary>
    ///  コンストラクタ.
    ///  Inspector のコンストラクタ.
    /// </summary>
    //--------------------------------------------------------------------
    public ItemIcon()
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  コンストラクタ.
    /// </summary>
    /// <param name="_game_object">親ゲームオブジェクト.</param>
    //--------------------------------------------------------------------
    public ItemIcon( GameObject _game_object )
    {
        // The children base, image_main and image_sub must be direct children of this object for
        // the Transform.Find lookups below to reach them.
        game_object = _game_object;

        GameObject  main_image = find_gameobject( PATH_IMAGE_MAIN );
        image_main  = main_image.GetComponent<UnityEngine.UI.Image>();

        GameObject  sub_image = find_gameobject( PATH_IMAGE_SUB );
        image_sub   = sub_image.GetComponent<UnityEngine.UI.Image>();

        GameObject  base_image = find_gameobject( PATH_IMAGE_BASE );
        image_base  = base_image.GetComponent<UnityEngine.UI.Image>();
    }


    /// <summary>
    /// メインアイコンの大きさ.
    /// </summary>
    /// <value>メインアイコンの大き.</value>
    public float mainImageSize { get{ return ( null == image_main ) ? 0f : image_main.rectTransform.sizeDelta.x; } }
    /// <summary>
    /// サブアイコンの大きさ.
    /// </summary>
    /// <value>サブアイコンの大き.</value>
    public float subImageSize{ get{ return ( null == image_sub ) ? 0f : image_sub.rectTransform.sizeDelta.x; } }
    /// <summary>
    /// ベースアイコンの大きさ.
    /// </summary>
    /// <value>ベースアイコンの大き.</value>
    public float baseImageSize{ get{ return ( null == image_base ) ? 0f : image_base.rectTransform.sizeDelta.x; } }

    //--------------------------------------------------------------------
    /// <summary>
    /// つけた名前のゲームオブジェクトを検索する.
    /// </summary>
    /// <param name="_path">Gameobjectの名称.</param>
    /// <returns>対象の場所以下を検索したものが返ってきます.</returns>
    //--------------------------------------------------------------------
    public GameObject find_gameobject( string _path )
    {
        // Returns null when no child matches the path; game_object must already be set.
        Transform   find_object = game_object.transform.Find( _path );
        if ( null == find_object ){
            return null;
        }
        return find_object.gameObject;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// アイコンを設定.
    /// </summary>
    /// <param name="_param">アイコンつくるためのパラメータ</param>
    //--------------------------------------------------------------------
    public void SetIcon( ItemIconParam _param )
    {
        // Stored so the per-type helpers can read the custom sizes without being passed the
        // parameter.
        item_icon_param = _param;

        // A parameter with neither a main nor a sub sprite hides the whole icon and leaves the
        // images as they were.
        if ( !_param.isVaild )
        {
            game_object.SetActive( false );
            return;
        }
        if ( !game_object.activeSelf )
        {
            game_object.SetActive( true );
        }

        // Stays 1 unless the base image is shown without a custom size, in which case it follows
        // the base's current width.
        float       size_rate   = 1f;

        // When the parameter has no base sprite, the base image is not touched at all and keeps
        // whatever sprite, size and color it had.
        if ( item_icon_param.iconImageBase.isValid )
        {
            image_base.rectTransform.anchoredPosition = ITEM_MAIN_POS;

            // ベースアイコンサイズ
            float   base_icon_size  = ITEM_BASE_SIZE;
            //  カスタムサイズ.
            if ( 0f < _param.baseIconSize )
            {
                base_icon_size = _param.baseIconSize;
            }
            //  拡大率.
            else
            {
                // Derives the scale from the width the base already has. For example, a base laid
                // out at 123 wide gives 123 / 82 = 1.5, so the base stays 123 and the helpers size
                // the main image to 117 and the sub image to 54.
                size_rate = image_base.rectTransform.sizeDelta.x / ITEM_BASE_SIZE;
            }
            // With a custom base size, size_rate is still 1, so the custom value is used unscaled
            // and the main and sub defaults stay at 78 and 36.
            base_icon_size *= size_rate;
            image_base.rectTransform.sizeDelta = new Vector2( base_icon_size, base_icon_size );
            image_base.sprite = item_icon_param.iconImageBase.Sprite;
            image_base.color = item_icon_param.iconImageBase.Color;
        }


        // Each helper switches on the images it needs and sets their positions and sizes. An
        // unknown icon type returns here without copying any sprite, so the images keep what the
        // previous call set.
        switch ( _param.iconType )
        {
        case ItemIconType.Item:
        {
            item_type_setting( size_rate );
            break;
        }

        case ItemIconType.Single:
        {
            simple_type_setting( size_rate );
            break;
        }

        case ItemIconType.Double:
        {
            double_type_setting( size_rate );
            break;
        }

        case ItemIconType.Stack:
        {
            stack_type_setting( size_rate );
            break;
        }

        case ItemIconType.StackDisplace:
        {
            stack_displace_type_setting( size_rate );
            break;
        }

        default:
        {
            return;
        }
        }

        // Must run after the helper, which switches images on; a missing main sprite switches the
        // main image off again here.
        if ( item_icon_param.iconImage1.isValid )
        {
            image_main.sprite   = item_icon_param.iconImage1.Sprite;
            image_main.color    = item_icon_param.iconImage1.Color;
            // The material is reassigned only when it differs from the current one.
            if ( image_main.material != item_icon_param.iconImage1.Material )
            {
                image_main.material = item_icon_param.iconImage1.Material;
            }
        }
        else
        {
            image_main.gameObject.SetActive( false );
        }

        // Same rule for the sub image. In the Single layout the sub image is already inactive, so
        // a sub sprite given there is assigned but stays hidden.
        if ( item_icon_param.iconImage2.isValid )
        {
            image_sub.sprite    = item_icon_param.iconImage2.Sprite;
            image_sub.color     = item_icon_param.iconImage2.Color;
            if ( image_sub.material != item_icon_param.iconImage2.Material )
            {
                image_sub.material = item_icon_param.iconImage2.Material;
            }
        }
        else
        {
            image_sub.gameObject.SetActive( false );
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// アイテムのアイコンに各種設定.
    /// </summary>
    /// <param name="_size_rate">オートサイズの場合はサイズを取らなければならない.</param>
    //--------------------------------------------------------------------
    private void item_type_setting( float _size_rate )
    {
        // Both images are switched on here; SetIcon later switches off any image whose sprite is
        // missing.
        image_main.gameObject.SetActive( true );
        image_sub.gameObject.SetActive( true );

        image_main.rectTransform.anchoredPosition = ITEM_MAIN_POS;
        image_sub.rectTransform.anchoredPosition  = ITEM_SUB_POS;

        // The defaults scale with the base rate. A positive custom size from the parameter
        // replaces the scaled value outright, for example a mainIconSize of 60 gives 60 whatever
        // the rate.
        float   main_icon_size  = ITEM_MAIN_SIZE * _size_rate;
        float   sub_icon_size   = ITEM_SUB_SIZE * _size_rate;

        if ( 0 < item_icon_param.mainIconSize )
        {
            main_icon_size = item_icon_param.mainIconSize;
        }

        if ( 0 < item_icon_param.subIconSize )
        {
            sub_icon_size = item_icon_param.subIconSize;
        }

        image_main.rectTransform.sizeDelta  = new Vector2( main_icon_size, main_icon_size );
        image_sub.rectTransform.sizeDelta   = new Vector2( sub_icon_size, sub_icon_size );
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 単体のタイプのアイテムのアイコンに各種設定.
    /// </summary>
    /// <param name="_size_rate">オートサイズの場合はサイズを取らなければならない.</param>
    //--------------------------------------------------------------------
    private void simple_type_setting( float _size_rate )
    {
        image_main.gameObject.SetActive( true );
        // The sub image is hidden in this layout, whatever iconImage2 holds.
        image_sub.gameObject.SetActive( false );

        image_main.rectTransform.anchoredPosition = ITEM_MAIN_POS;

        // Only the main size is set here; the sub image keeps its previous size.
        float   main_icon_size  = ITEM_MAIN_SIZE * _size_rate;

        if ( 0 < item_icon_param.mainIconSize )
        {
            main_icon_size = item_icon_param.mainIconSize;
        }

        image_main.rectTransform.sizeDelta  = new Vector2( main_icon_size, main_icon_size );
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 二個組のアイテムのアイコンに各種設定.
    /// </summary>
    /// <param name="_size_rate">オートサイズの場合はサイズを取らなければならない.</param>
    //--------------------------------------------------------------------
    private void double_type_setting( float _size_rate )
    {
        image_main.gameObject.SetActive( true );
        image_sub.gameObject.SetActive( true );

        image_main.rectTransform.anchoredPosition   = ITEM_DOUBLE_MAIN_POS;
        image_sub.rectTransform.anchoredPosition    = ITEM_DOUBLE_SUB_POS;

        float   main_icon_size  = ITEM_MAIN_SIZE * _size_rate;
        // The sub image uses the main reference size, so both halves are 78 at rate 1, placed at
        // -30 and +10.
        float   sub_icon_size   = ITEM_MAIN_SIZE * _size_rate;

        if ( 0 < item_icon_param.mainIconSize )
        {
            main_icon_size = item_icon_param.mainIconSize;
        }

        if ( 0 < item_icon_param.subIconSize )
        {
            sub_icon_size = item_icon_param.subIconSize;
        }

        image_main.rectTransform.sizeDelta  = new Vector2( main_icon_size, main_icon_size );
        image_sub.rectTransform.sizeDelta   = new Vector2( sub_icon_size, sub_icon_size );
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// スタックタイプのアイテムのアイコンに各種設定.
    /// </summary>
    /// <param name="_size_rate">オートサイズの場合はサイズを取らなければならない.</param>
    //--------------------------------------------------------------------
    private void stack_type_setting( float _size_rate )
    {
        image_main.gameObject.SetActive( true );
        image_sub.gameObject.SetActive( true );

        image_main.rectTransform.anchoredPosition   = ITEM_MAIN_POS;
        // Both images share the centre and the 78 default size, so with no custom sizes they cover
        // each other exactly.
        image_sub.rectTransform.anchoredPosition    = ITEM_MAIN_POS;

        float   main_icon_size  = ITEM_MAIN_SIZE * _size_rate;
        float   sub_icon_size   = ITEM_MAIN_SIZE * _size_rate;

        if ( 0 < item_icon_param.mainIconSize )
        {
            main_icon_size = item_icon_param.mainIconSize;
        }

        if ( 0 < item_icon_param.subIconSize )
        {
            sub_icon_size = item_icon_param.subIconSize;
        }

        image_main.rectTransform.sizeDelta  = new Vector2( main_icon_size, main_icon_size );
        image_sub.rectTransform.sizeDelta   = new Vector2( sub_icon_size, sub_icon_size );
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// スタック＋ずらし表示タイプのアイテムのアイコンに各種設定.
    /// </summary>
    /// <param name="_size_rate">オートサイズの場合はサイズを取らなければならない.</param>
    //--------------------------------------------------------------------
    private void stack_displace_type_setting( float _size_rate )
    {
        image_main.gameObject.SetActive( true );
        image_sub.gameObject.SetActive( true );

        // Same as the stack layout, except that the main image is shifted by (-4, 4) from the sub
        // image at the centre.
        image_main.rectTransform.anchoredPosition   = ITEM_STACK_DISPLACE_MAIN_POS;
        image_sub.rectTransform.anchoredPosition    = ITEM_MAIN_POS;

        float   main_icon_size  = ITEM_MAIN_SIZE * _size_rate;
        float   sub_icon_size   = ITEM_MAIN_SIZE * _size_rate;

        if ( 0 < item_icon_param.mainIconSize )
        {
            main_icon_size = item_icon_param.mainIconSize;
        }

        if ( 0 < item_icon_param.subIconSize )
        {
            sub_icon_size = item_icon_param.subIconSize;
        }

        image_main.rectTransform.sizeDelta  = new Vector2( main_icon_size, main_icon_size );
        image_sub.rectTransform.sizeDelta   = new Vector2( sub_icon_size, sub_icon_size );
    }



    //--------------------------------------------------------------------
    /// <summary>
    /// オブジェクトの表示を切り替える.
    /// </summary>
    /// <param name="_visible">表示をするならTrue.</param>
    //--------------------------------------------------------------------
    public void SetVisible( bool _visible )
    {
        // Hiding only deactivates the object and leaves the image components' enabled flags as
        // they are.
        game_object.SetActive( _visible );

        if ( _visible )
        {
            // Showing also re-enables all three image components, undoing an earlier
            // SetImageEnabled(false).
            SetImageEnabled( _visible );
        }
    }

    //  内部イメージの表示/非表示.
    public void SetImageEnabled( bool _state )
    {
        // Toggles only the Image components; the GameObjects' active states, including those
        // SetIcon set, are left as they are.
        image_main.enabled = _state;
        image_sub.enabled  = _state;
        image_base.enabled = _state;
    }
}
