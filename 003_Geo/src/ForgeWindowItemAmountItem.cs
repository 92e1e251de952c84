/*
 * One row of the material list: serialized references to an icon and two text fields, which
 * receive the icon, the name and the owned-count string that the list's scroll callback passes in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordsAndText;

/// <summary>
/// 素材一覧の単一アイテム
/// </summary>
public class ForgeWindowItemAmountItem : MonoBehaviour
{
	[SerializeField]
	private ItemIcon	itemIcon;
	[SerializeField]
	private Text		textName;
    [SerializeField]
    private Text        textValue;

	/// <summary>
	/// アイコンをセット
	/// </summary>
	public void ChangeIcon( ItemIconParam _param )
	{
		itemIcon.SetIcon( _param );
	}

	/// <summary>
	/// 名前をセット
	/// </summary>
	public void ChangeName( string _name )
	{
		textName.text	= _name;
	}

	/// <summary>
	/// 所持数
	/// </summary>
    public void ChangeValue(string _value)
    {
        textValue.text = _value;
    }
}
