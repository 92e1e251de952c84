/*
 * Fills the four text slots of an item detail header, each written as a caption followed by a
 * value in a rich-text color tag. Instance methods write one slot or clear them all, and writing
 * any slot shows the header root. The static helpers build DetailHeaderAnchorParameter values from
 * localized menu text and choose the layout. The item view puts rank top-left and bag amount
 * top-right, plus an expiry date bottom-left for billed limited arms or accessories. The shop view
 * shows the amount already held, the max stack, the rank and the expiry.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common;
using Geo.Common.GameParameter;
using WordsAndText;
using System;

public class DetailHeader
{
	private AttachDetailHeader attach_header;

	/// <summary>
	/// Expiry value color: NG when the parameter's isExpirationCheck flag is set, OK otherwise.
	/// </summary>
	private static readonly Color32 COLOR_EXPIRATION_DATE_OK = new Color32( 255, 245, 210, 255 );
	private static readonly Color32 COLOR_EXPIRATION_DATE_NG = new Color32( 225, 40,  40, 255 );

	public enum Anchor {
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}

	public DetailHeader( AttachDetailHeader _attach_header, ItemDetailShowType _show_type ) {
		attach_header = _attach_header;
	}

	// ヘッダー消し
	public void ClearHeader() {
		// Only the texts are blanked; the root's active state is left as it is.
		attach_header.TopLeftText.text = string.Empty;
		attach_header.TopRightText.text = string.Empty;
		attach_header.BottomLeftText.text = string.Empty;
		attach_header.BottomRightText.text = string.Empty;
	}

	/// <summary>
	/// The value's color tag takes the RGB bytes as two-digit lowercase hex and ignores alpha, e.g.
	/// caption "Rank:", value "3" and color (225,40,40) give
	/// "Rank:&lt;color=#e12828&gt;3&lt;/color&gt;".
	/// </summary>
	public void SetHeader( Anchor _anchor, string _caption, string _value, Color32 _color_value ) {
		string text = _caption;
		text += string.Format( "<color=#{1}{2}{3}>{0}</color>",
							   _value,
							   _color_value.r.ToString("x2"),
							   _color_value.g.ToString("x2"),
							   _color_value.b.ToString("x2") );

		Text out_text;
		switch( _anchor )
		{
		case Anchor.TopLeft:
			out_text = attach_header.TopLeftText;
			break;
		case Anchor.TopRight:
			out_text = attach_header.TopRightText;
			break;
		case Anchor.BottomLeft:
			out_text = attach_header.BottomLeftText;
			break;
		case Anchor.BottomRight:
			out_text = attach_header.BottomRightText;
			break;
		default:
			// An anchor outside the four known ones writes nothing and leaves visibility
			// unchanged.
			return;
		}

		out_text.text = text;
		SetVisible( true );
	}

	public void SetHeader( Anchor _anchor, DetailHeaderAnchorParameter _parameter ) {
		SetHeader( _anchor, _parameter.Caption, _parameter.Value, _parameter.ColorValue );
	}

	public void SetVisible( bool _visible ) {
		attach_header.RootTransform.gameObject.SetActive( _visible );
	}

	// ここから先は静的
	// 基本的なアイテムの表示内容設定
	public static void SetHeaderItem( DetailHeader _header, InventoryItemParameter _parameter ) {
		// A null header or parameter leaves the header untouched. This method never writes
		// BottomRight, and it skips BottomLeft for non-expiring items, so it does not clear text
		// already in those slots.
		if( null == _header ) {
			return;
		}

		if( null == _parameter ) {
			return;
		}

		_header.SetHeader( DetailHeader.Anchor.TopLeft,     CreateItemRankParameter( _parameter.itemRank ) );
		_header.SetHeader( DetailHeader.Anchor.TopRight,    CreateAmountBag( _parameter.Amount, _parameter.maxAmount ) );

		// 期限付きアイテムで無い場合は期限を表示しない
		if( false == IsExpirationItem( _parameter.itemType, _parameter.masterData.IsBilling ) ) {
			return;
		}

		_header.SetHeader( Anchor.BottomLeft, create_expiration_date_parameter( _parameter.expirationDate,
																				_parameter.isExpirationCheck ) );
	}

	// ショップに表示する際の情報
	public static void SetHeaderShop( DetailHeader _header, InventoryItemParameter _parameter ) {
		if( null == _header ) {
			return;
		}

		if( null == _parameter ) {
			return;
		}

		string colon_text = Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Colon );

		string caption_max_stack = string.Empty;
		InventoryType inventory_type;

		// Only BuyToBag and BuyToGarage produce a shop header; any other inventory type returns
		// before a single slot is written.
		switch( _parameter.itemInventoryType )
		{
		case ItemInventoryType.BuyToBag:
			{
				// 所持数文章
				caption_max_stack = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.BagAmount ) + colon_text;
				inventory_type = InventoryType.Bag;
			}
			break;

		case ItemInventoryType.BuyToGarage:
			{
				caption_max_stack = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.GarageAmount ) + colon_text;
				inventory_type = InventoryType.Garage;
			}
			break;

		default:
			return;
		}

		// The top-left value is how many items with this master ID the chosen inventory already
		// holds, as reported by InventoryDataManager, shown in white.
		_header.SetHeader( DetailHeader.Anchor.TopLeft,
						   caption_max_stack,
						   SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount( inventory_type, _parameter.masterID ).ToString(),
						   Color.white );

		// 最大所持数
		_header.SetHeader( Anchor.TopRight, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MaxStackOne ) + colon_text,
						   _parameter.maxAmount.ToString(),
						   Color.white );

		// The shop layout puts the rank bottom-left, so the expiry moves to bottom-right instead
		// of the bottom-left slot that SetHeaderItem uses.
		_header.SetHeader( Anchor.BottomLeft, CreateItemRankParameter( _parameter.itemRank ) );

		// 期限付きアイテムで無い場合は期限を表示しない
		if( false == IsExpirationItem( _parameter.itemType, _parameter.masterData.IsBilling ) ) {
			return;
		}
		_header.SetHeader( Anchor.BottomRight, create_expiration_date_parameter( _parameter.expirationDate,
																				 _parameter.isExpirationCheck ) );
	}

	// 項目の後に当てられる文字
	private static string text_colon() {
		return Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Colon );
	}

	/// <summary>
	/// Value is amount over maximum, e.g. 3 and 99 give "3/99"; CreateAmountGarage does the same
	/// under the garage caption.
	/// </summary>
	public static DetailHeaderAnchorParameter CreateAmountBag( int _amount, int _max_amount ) {
		return new DetailHeaderAnchorParameter {
			Caption    = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.BagAmount ) + text_colon(),
			Value      = string.Format( "{0}/{1}", _amount, _max_amount ),
			ColorValue = Color.white,
		};
	}

	public static DetailHeaderAnchorParameter CreateAmountGarage( int _amount, int _max_amount ) {
		return new DetailHeaderAnchorParameter {
			Caption    = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.GarageAmount ) + text_colon(),
			Value      = string.Format( "{0}/{1}", _amount, _max_amount ),
			ColorValue = Color.white,
		};
	}

	/// <summary>
	/// The value is the rank's underlying integer, colored by ItemRankColor for that rank.
	/// </summary>
	public static DetailHeaderAnchorParameter CreateItemRankParameter( ItemRank _item_rank ) {
		return new DetailHeaderAnchorParameter {
			Caption    = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ItemRank ) + text_colon(),
			Value      = ((int)_item_rank).ToString(),
			ColorValue = ItemRankColor.GetColor( _item_rank ),
		};
	}

	private static DetailHeaderAnchorParameter create_expiration_date_parameter( long _expiration_date, bool _is_expiration_check ) {
		// The long is read as DateTime ticks; the localized format string then receives year,
		// month, day and an empty fourth argument, and no caption is set.
		var expiration_date = new DateTime( _expiration_date );

		return new DetailHeaderAnchorParameter {
			Caption =    string.Empty,
			Value =      string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.EnchantScrollExpirationDate ),
										expiration_date.Year.ToString(), expiration_date.Month.ToString(), expiration_date.Day.ToString(), string.Empty ),
			ColorValue = _is_expiration_check ? COLOR_EXPIRATION_DATE_NG : COLOR_EXPIRATION_DATE_OK,
		};
	}
	/// <summary>
	/// A gender outside the three listed ones gives an empty value in white instead of failing.
	/// </summary>
	public static DetailHeaderAnchorParameter CreateGenderParameter( GenderType _gender_type ) {
		string  gender_text = string.Empty;

		switch( _gender_type )
		{
		case GenderType.Masculine:
			gender_text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.GenderTypeMasculine );
			break;
		case GenderType.Feminine:
			gender_text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.GenderTypeFeminine );
			break;
		case GenderType.Common:
			gender_text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.GenderTypeCommon );
			break;
		default:
			break;
		}

		return new DetailHeaderAnchorParameter {
			Caption    = string.Empty,
			Value      = gender_text,
			ColorValue = Color.white,
		};
	}

	/// <summary>
	/// Returns true only for billed items whose type is LimitedArms or LimitedAccessory; e.g. a
	/// billed plain Arms item returns false, so it shows no expiry.
	/// </summary>
	public static bool IsExpirationItem(ItemType _item_type,
										bool     _is_billing) {

		// 期限付きアイテム以外
		if( false == _is_billing ) {
			return false;
		}

		// 武器かアクセサリ以外のアイテムなら表示しない
		switch( _item_type )
		{
		case ItemType.LimitedArms:
		case ItemType.LimitedAccessory:
			return true;
		default:
			return false;
		}
	}
}
