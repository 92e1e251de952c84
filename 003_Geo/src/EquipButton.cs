/*
 * Fills one slot button of the equipment list from an EquipButtonData. Change stores the data,
 * writes the name and icon, picks a layout by part kind, fills the status icon row and toggles the
 * lock look. For weapon and bullet parts the status row is filled in a fixed order: positive
 * attributes, positive status effects, negative attributes, then negative status effects. One
 * running slot index is shared by the four passes, and leftover slots are hidden. OnPlay and
 * OnStop only recolor the name and main status text, and the last two methods forward to the
 * wrapped BlinkAlphaButton. Change must run before anything reads buttonData, since the layout
 * helpers read that property.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using WordsAndText;

public class EquipButton : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// Constant define.

	private const int MAX_STATUS_ICON = 5;

    /// <summary>
    /// Used for Blades, Guns, Shields and Bullets, which also show a main status line; Upgrades and
    /// avatar parts put the name at POS_NAME_NORMAL.
    /// </summary>
    private const float POS_NAME_BUTTON_BIG = 40.0f;
    private const float POS_NAME_NORMAL     = 0.0f;

    //--------------------------------------------------------------------------
    // Class define.

	[Serializable]
	public class AttachObject
	{
		public ButtonType Type;

		public BlinkAlphaButton Button;

        // アイテムアイコン
        public ItemIcon ItemIcon;

		// 現在装備してる装備名
		public Text Name;

		// 装備してるかどうか表すアイコン
		public GameObject EquipIcon;

		/// <summary>
		/// Its Text and GameObject are used without null checks for weapon and bullet parts, so
		/// both must be assigned there; IconImage may be left empty, and the sprite step is then
		/// skipped.
		/// </summary>
		public AttachMainStatus MainStatusIcon;

		/// <summary>
		/// change_status_icon switches this on without a null check, while the Upgrades and avatar
		/// layouts hide it only when it is assigned.
		/// </summary>
		public GameObject SubStatusObject;
		/// <summary>
		/// Only ever hidden here, for Upgrades and avatar parts and only when assigned; weapon
		/// layouts leave its active state as it was.
		/// </summary>
		public GameObject BarObject;


		// 装備選択枠のロックしている見た目
		public LockObject LockObject;

        /// <summary>
        /// Each element must be assigned, because every slot gets ChangeBase and is then either
        /// filled or hidden.
        /// </summary>
        public StatusIcon[] StatusIcon = new StatusIcon[MAX_STATUS_ICON];
	}

	[Serializable]
	public class AttachMainStatus
	{
		public GameObject GameObject;
		public Image      IconImage;
		public Image      BaseImage;
		public Text       Text;
	}

	[Serializable]
	public class LockObject
	{
		// ロックフィルタ
		public Image LockFilter;

		// ロックアイコン
		public Image LockIcon;
	}

	/// <summary>
	/// Big is pinned to 0 and Max follows the last size, so Max equals the number of sizes.
	/// </summary>
	public enum ButtonType
	{
		Big = 0,

		Medium,
		Small,

		Max,
	}

	/// <summary>
	/// Selects which sign a fill pass accepts: Up takes values above zero, Down takes values below
	/// zero.
	/// </summary>
	private enum StatusIconType
	{
		Up,
		Down,
	}
	//--------------------------------------------------------------------------
	// Field.

	[SerializeField]
	private AttachObject attach_object;

	//--------------------------------------------------------------------------
	// Color define.

	private static Color color_select           = new Color32( 110, 050, 010, 255 );
	/// <summary>
	/// When deselected, the name text uses this off-white while the main status text returns to
	/// plain white, so the two differ when idle.
	/// </summary>
	private static Color color_deselect_label   = new Color32( 255, 245, 210, 255 );
	private static Color color_deselect         = Color.white;

	//--------------------------------------------------------------------------
	// Accessor.

	public EquipButtonData buttonData	{ get; private set; }
	public BlinkAlphaButton Button		{ get { return attach_object.Button; } }

    //--------------------------------------------------------------------------
    // The function to be called from the outside.

    //--------------------------------------------------------------------------
    public void OnPlay()
    {
        // Name is recolored without a check, so it must be assigned; the main status text is
        // optional here.
        attach_object.Name.color = color_select;
        if ( null != attach_object.MainStatusIcon.Text )
        {
            attach_object.MainStatusIcon.Text.color = color_select;
        }
    }

    //--------------------------------------------------------------------------
    public void OnStop()
    {
        attach_object.Name.color = color_deselect_label;
        if ( null != attach_object.MainStatusIcon.Text )
        {
            attach_object.MainStatusIcon.Text.color = color_deselect;
        }
    }

    //--------------------------------------------------------------------------
    public void Change( EquipButtonData _button_data, bool _is_equip )
    {
        // A null argument leaves the button showing its previous data and keeps buttonData
        // unchanged.
        if( _button_data == null )
            return;

        // Stored first because the avatar branch of change_of_each_parts, the status icon fillers
        // and set_lock_data all read buttonData rather than the argument.
        buttonData = _button_data;

        // 装備名.
        attach_object.Name.text = _button_data.Name;

        change_of_each_parts( _button_data );

        // 表示アイコン情報.
        attach_object.ItemIcon.SetIcon( _button_data.iconParam );

        // 装備アイコンをオンオフ.
        if ( null != attach_object.EquipIcon )
        {
            // When assigned, EquipIcon mirrors _is_equip on every Change, so a reused button never
            // keeps an old mark.
            attach_object.EquipIcon.SetActive( _is_equip );
        }

        // スロットロック状態の見た目を更新.
        set_lock_data();
    }

    //--------------------------------------------------------------------------
    private void change_of_each_parts( EquipButtonData _button_data )
    {
        // anchoredPosition is a Vector2 value, so the edited copy must be written back for the
        // move to take effect; only y changes and x keeps its laid-out value.
        var name_pos    = attach_object.Name.rectTransform.anchoredPosition;

        // 神機パーツか防具パーツか判定.
        if ( _button_data.armsCategory != GameParameter.ArmsCategory.None )
        {
            // Arms categories without a case below skip the switch entirely and leave the previous
            // layout untouched.
            GameParameter.ArmsCategory arms_category = _button_data.armsCategory;

            // 神機パーツの表示を更新
            switch( arms_category )
            {
                case GameParameter.ArmsCategory.Blades:
                case GameParameter.ArmsCategory.Guns:
                case GameParameter.ArmsCategory.Shields:
                {
                    // The text is written and the root activated; if IconImage is assigned and the
                    // slot holds no item, the root is hidden again. If IconImage is unassigned,
                    // the root stays visible even for an empty slot.
                    attach_object.MainStatusIcon.Text.text = _button_data.mainStatus;
                    attach_object.MainStatusIcon.GameObject.SetActive( true );
                    if ( null != attach_object.MainStatusIcon.IconImage )
                    {
                        if ( _button_data.itemParameter != null )
                        {
                            // The sprite comes from the battle sprite manager keyed by arms
                            // category, so Blades, Guns and Shields each get their own stat icon.
                            attach_object.MainStatusIcon.IconImage.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusArms( arms_category );
                            attach_object.MainStatusIcon.GameObject.SetActive(true);
                        }
                        else
                        {
                            attach_object.MainStatusIcon.GameObject.SetActive(false);
                        }
                    }

                    // Fills the sub status row; see change_status_icon for the slot order.
                    change_status_icon( arms_category );

                    // 神機パーツの時のみ高さ変更.
					name_pos.y = POS_NAME_BUTTON_BIG;
					attach_object.Name.rectTransform.anchoredPosition = name_pos;
                }
                break;

                // Same steps as the Blades, Guns and Shields case, including the raised name
                // position.
                case GameParameter.ArmsCategory.Bullets:
                {
                    attach_object.MainStatusIcon.Text.text = _button_data.mainStatus;
                    attach_object.MainStatusIcon.GameObject.SetActive( true );
                    if ( null != attach_object.MainStatusIcon.IconImage )
                    {
                        if ( _button_data.itemParameter != null )
                        {
                            attach_object.MainStatusIcon.IconImage.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.IconStatusArms( arms_category );
                            attach_object.MainStatusIcon.GameObject.SetActive(true);
                        }
                        else
                        {
                            attach_object.MainStatusIcon.GameObject.SetActive(false);
                        }
                    }

                    change_status_icon( arms_category );

                    // 神機パーツの時のみ高さ変更.
                    name_pos.y = POS_NAME_BUTTON_BIG;
                    attach_object.Name.rectTransform.anchoredPosition = name_pos;
                }
                break;

                // Shows neither the main status, nor the sub status row, nor the bar, and the name
                // drops to the normal height.
                case GameParameter.ArmsCategory.Upgrades:
                {
                    // OSは表示しない
                    if ( null != attach_object.MainStatusIcon.GameObject )
                    {
                        attach_object.MainStatusIcon.GameObject.SetActive( false );
                    }

                    if ( null != attach_object.SubStatusObject )
                    {
                        attach_object.SubStatusObject.SetActive( false );
                    }

					if ( null != attach_object.BarObject )
					{
						attach_object.BarObject.SetActive( false );
					}

                    name_pos.y = POS_NAME_NORMAL;
					attach_object.Name.rectTransform.anchoredPosition = name_pos;
                }
                break;
            }
        }
        else if( buttonData.avatarCategory != GameParameter.AvatarType.None )
        {
            // Avatar parts get the same compact layout as Upgrades. This branch reads buttonData,
            // which Change has already set to the same object. A part that is neither arms nor
            // avatar runs no branch and keeps the previous layout.
            if ( null != attach_object.MainStatusIcon.GameObject )
            {
                attach_object.MainStatusIcon.GameObject.SetActive( false );
            }

            if ( null != attach_object.SubStatusObject )
            {
                attach_object.SubStatusObject.SetActive( false );
            }

			if ( null != attach_object.BarObject )
			{
				attach_object.BarObject.SetActive( false );
			}

            name_pos.y = POS_NAME_NORMAL;
            attach_object.Name.rectTransform.anchoredPosition = name_pos;
        }
    }

    private void change_status_icon( GameParameter.ArmsCategory _arms_category )
    {
        // Every slot's base look is switched to the category before any slot is filled, so slots
        // hidden later also carry the new base.
        for( int i=0 ; i < attach_object.StatusIcon.Length ; ++i )
        {
            attach_object.StatusIcon[i].ChangeBase( _arms_category );
        }

        // One index is threaded through all four passes so each pass continues at the next free
        // slot. Example: attribute values +3 and -2 with one status effect of +1 put +3 in slot 0,
        // +1 in slot 1 and -2 in slot 2, and slots 3 and 4 are hidden.
        int icon_index = 0;
        this.change_attribute_icon( ref icon_index, StatusIconType.Up );
        this.change_status_effect_icon( ref icon_index, StatusIconType.Up );

        this.change_attribute_icon( ref icon_index, StatusIconType.Down );
        this.change_status_effect_icon( ref icon_index, StatusIconType.Down );

        // 残りハージョン.
        for( ; icon_index < attach_object.StatusIcon.Length ; ++icon_index )
        {
            attach_object.StatusIcon[icon_index].Hide();
        }

        // Turned on without a null check, so SubStatusObject must be assigned for weapon and
        // bullet parts.
        attach_object.SubStatusObject.SetActive( true );
    }

    private void change_attribute_icon( ref int _index, StatusIconType _icon_type )
    {
        // Two bounds apply: _index ends the pass once every slot is used, and i caps how many data
        // entries are read at the slot count.
        for( int i=0 ; _index < attach_object.StatusIcon.Length && i < attach_object.StatusIcon.Length ; ++i )
        {
            AttributeType attribute_type;
            int value = buttonData.GetAttributeData( i, out attribute_type );

            // 無効がきたら終端
            if ( attribute_type == AttributeType.Invalid || value == 0 )
            {
                // GetAttributeData returns Invalid and 0 past the end of its list, which is how
                // the scan ends; a zero value also stops it.
                break;
            }

            // A value of the wrong sign is skipped without using a slot, and the pass for the
            // other sign picks it up later.
            switch( _icon_type )
            {
                case StatusIconType.Up:
                {
                    if ( value > 0 )
                    {
                        attach_object.StatusIcon[_index].ChangeIconAttribute( attribute_type, value );
                        ++_index;
                    }
                }
                break;

                case StatusIconType.Down:
                {
                    if ( value < 0 )
                    {
                        attach_object.StatusIcon[_index].ChangeIconAttribute( attribute_type, value );
                        ++_index;
                    }
                }
                break;

                default:
                    break;
            }
        }
    }

    private void change_status_effect_icon( ref int _index, StatusIconType _icon_type )
    {
        // Mirrors change_attribute_icon for status effects, with the same bounds, stop condition
        // and sign filter.
        for( int i=0 ; _index < attach_object.StatusIcon.Length && i < attach_object.StatusIcon.Length ; ++i )
        {
            StatusEffectType type;
            int value = buttonData.GetStatusEffectData( i, out type );

            // 無効がきたら終端
            if ( type == StatusEffectType.Invalid || value == 0 )
            {
                break;
            }

            switch( _icon_type )
            {
                case StatusIconType.Up:
                {
                    if ( value > 0 )
                    {
                        attach_object.StatusIcon[_index].ChangeIconStatusEffect( type, value );
                        ++_index;
                    }
                }
                break;

                case StatusIconType.Down:
                {
                    if ( value < 0 )
                    {
                        attach_object.StatusIcon[_index].ChangeIconStatusEffect( type, value );
                        ++_index;
                    }
                }
                break;

                default:
                    break;
            }
        }
    }

    private void set_lock_data()
    {
        // The filter and the icon are switched together from isSlotLock; either may be left
        // unassigned.
        bool is_lock = buttonData.isSlotLock;

        if ( null != attach_object.LockObject.LockFilter )
        {
            attach_object.LockObject.LockFilter.gameObject.SetActive( is_lock );
        }

        if ( null != attach_object.LockObject.LockIcon )
        {
            attach_object.LockObject.LockIcon.gameObject.SetActive( is_lock );
        }
    }

    public void RegisterButtonEvent( CallbackButtonType _type, BlinkAlphaButton.CallbackEvent _event )
    {
        // Forwards to the wrapped button; callers register each callback type through this method.
        attach_object.Button.SetCallbackEvent( _type, _event );
    }

    public void SetEnableButton( bool _enable )
    {
        attach_object.Button.SetEnable( _enable, false );
    }
}
