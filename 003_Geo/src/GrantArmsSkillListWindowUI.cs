/*
 * Holds the scene references for the grant skill list popup; GrantArmsSkillListWindow reads them.
 * The chance rows and skill list items are filled by index from these lists, so their order sets
 * the display order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 神機特性などシーンにあるパーツを変更する際に行う
/// </summary>
public class GrantArmsSkillListWindowUI : MonoBehaviour
{
	[SerializeField][HeaderAttribute("ウィンドウ")]
	public PopUpWindow		Window;
	[SerializeField][HeaderAttribute("テキスト類")]
	public Text				TitleLabel;
	[SerializeField]
	public Text				PercentageLabel;
	[SerializeField]
	public Text				PercentageHelp;
	[SerializeField][HeaderAttribute("ボタン")]
	public CommonButton		CloseButton;
	[SerializeField][HeaderAttribute("スクロールアイテム")]
	public ItemReuseScroll	ItemScroll;
	[SerializeField]
	public ItemReuseScrollBar	ScrollBar;
	[SerializeField][HeaderAttribute("確率表記")]
	public List<ArmsSkillLevelPercentageUI>	ArmsSkillLevelPercentages = new List<ArmsSkillLevelPercentageUI>();
	[SerializeField][HeaderAttribute("神機特性リスト")]
	public List<EquipSkillListItem>	ArmsSkillListItem = new List<EquipSkillListItem>();
}
