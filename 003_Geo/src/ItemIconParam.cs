/*
 * Holds the immutable inputs that ItemIcon.SetIcon reads: three IconImage layers (main, sub and
 * base), a layout type and optional custom sizes. An image counts as present only when it has a
 * sprite, and a parameter is usable when its main or sub image is present.
 */
using UnityEngine;
using Geo.Titan;
using Geo.Common;

/// <summary>
/// アイコンイメージパラメーター.
/// </summary>
public struct IconImage
{
    /// <summary>
    /// Has no sprite, so isValid is false; used to fill a layer that is not shown.
    /// </summary>
    public static readonly IconImage INVALID_ICON_IMAGE = new IconImage( null, Color.white, null );

    public Sprite  Sprite { get; private set; }
    public Color   Color { get; private set; }
    public Material Material { get; private set; }

    /// <summary>
    /// 有効な値であるか.
    /// </summary>
    /// <value></value>
    public bool isValid { get{ return ( Sprite != null ); } }

    public IconImage( Sprite _sprite, Color _color, Material _material )
    {
        Sprite = _sprite;
        Color = _color;
        Material = _material;
    }


}



//--------------------------------------------------------------------
/// <summary>
///  アイコン作成のためのパラメーター.
/// </summary>
//--------------------------------------------------------------------
public struct ItemIconParam
{
    /// <summary>
    /// The default struct value. Every image has a null sprite, so isVaild is false and SetIcon
    /// hides the icon, and all sizes are 0.
    /// </summary>
    public static readonly ItemIconParam    INVALID_PARAM   = new ItemIconParam();

    public ItemIconType                    iconType { get; private set; }
    public IconImage                       iconImage1 { get; private set; }
    public IconImage                       iconImage2 { get; private set; }
    public IconImage                       iconImageBase { get; private set; }
    public float                           baseIconSize { get; private set; }
    public float                           mainIconSize { get; private set; }
    public float                           subIconSize { get; private set; }

    /// <summary>
    /// 有効な値であるか.
    /// </summary>
    /// <value></value>
    public bool isVaild { get{ return ( iconImage1.isValid || iconImage2.isValid ); } }

    /// <summary>
    /// Shortcut for a single sprite: Single layout, no sub image, and the base image taken from the
    /// icon master data for the Item base type.
    /// </summary>
    public ItemIconParam( Sprite _sprite, Color _color, Material _material )
    {
        iconType = ItemIconType.Single;
        iconImage1 = new IconImage( _sprite, _color, _material );
        iconImage2 = IconImage.INVALID_ICON_IMAGE;
        iconImageBase = Singleton<ItemIconMasterDataManager>.Instance.CreateIconImageBase( ItemIconBaseType.Item );
        subIconSize = mainIconSize = baseIconSize = 0f;
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="_icon_type">アイコン描画タイプ.</param>
    /// <param name="_main_image">メインアイコン.</param>
    /// <param name="_sub_image">サブアイコン.</param>
    /// <param name="_base_image">ベースアイコン.</param>
    public ItemIconParam( ItemIconType _icon_type, IconImage _main_image, IconImage _sub_image, IconImage _base_image )
    {
        iconType = _icon_type;
        iconImage1 = _main_image;
        iconImage2 = _sub_image;
        iconImageBase = _base_image;
        // Sizes start at 0, which ItemIcon treats as "use the default size".
        subIconSize = mainIconSize = baseIconSize = 0f;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// イメージのカスタムサイズを定義できます.
    /// 値が0以下の場合はデフォルトのサイズとして扱います.
    /// </summary>
    /// <param name="_base_icon_size">ベースのアイコンのサイズ.</param>
    /// <param name="_main_icon_size">メインのアイコンのサイズ.</param>
    /// <param name="_sub_icon_size">サブのアイコンのサイズ.</param>
    //--------------------------------------------------------------------
    public void SetCustomSize( float _base_icon_size, float _main_icon_size, float _sub_icon_size )
    {
        // Because this is a struct method, it changes only the variable it is called on; copies
        // already handed to an ItemIcon keep their earlier sizes.
        baseIconSize   = _base_icon_size;
        mainIconSize   = _main_icon_size;
        subIconSize    = _sub_icon_size;
    }
}
