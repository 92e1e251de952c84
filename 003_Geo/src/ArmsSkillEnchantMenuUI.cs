/*
 * Holds the scene references that ArmsSkillEnchantMenu reads to build and drive its menu. The
 * references are assigned in the Unity inspector, and this component only holds them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmsSkillEnchantMenuUI : MonoBehaviour
{
	#region - Set -

	/// <summary>
	/// These prefabs are instantiated by the menu's background window and by the category filter
	/// window during Initialize.
	/// </summary>
	[SerializeField][HeaderAttribute( "UI" )]
	public GameObject	PrefabBackground;			// 背景プレハブ
	[SerializeField]									// カテゴリフィルター
	public GameObject	prefabCategoryFilter;

	#endregion

	#region - 参照 -

	[SerializeField][HeaderAttribute("パーツオブジェクト")]
	public GameObject	ItemList;					// アイテム一覧
	[SerializeField]									// アイテム詳細
	public ItemDetail	ItemDetail;
	[SerializeField]									// 中間付加フェード
	public UIBackFadeFilter	FadeFilter;
	/// <summary>
	/// Activated by ShowResult and deactivated by CloseResult and Initialize.
	/// </summary>
	[SerializeField]									// 付加成功時に表示される親オブジェクト
	public GameObject	Result;
	[SerializeField]
	public AttachDetailCaption	ResultItemDetailCaption;
	/// <summary>
	/// Handed to the GrantArmsSkillListWindow that the menu's constructor creates.
	/// </summary>
	[SerializeField]									// 一覧
	public GrantArmsSkillListWindowUI UniqueSkillListWindow;

	#endregion

	#region - 深さ -

	[SerializeField][HeaderAttribute("表示階層")]
	public Transform LayerBack;
	/// <summary>
	/// The category filter popup is parented here at sibling index 0.
	/// </summary>
	[SerializeField]
	public Transform LayerFront;
	[SerializeField]
	public Transform LayerFrontMost;

	#endregion

	#region - ボタン -

	[SerializeField][HeaderAttribute("ボタン類")]
	public CommonButton UseButton;
	[SerializeField]
	public CommonButton DecideButton;
	[SerializeField]
	public CommonButton ReturnButton;
	[SerializeField]
	public CommonButton CategoryButtonLeft;		// 左カテゴリボタン
	[SerializeField]
	public CommonButton CategoryButtonRight;	// 右カテゴリボタン
	[SerializeField]
	public CommonButton SortButton;				// ソートボタン
	[SerializeField]
	public CommonButton ResultCenterButton;
	[SerializeField]
	public CommonButton ResultDecideButton;
	[SerializeField]
	public CommonButton ResultReturnButton;
	/// <summary>
	/// Shows the skill added to the item, filled by ShowResult or SetResultArmsSkillButton.
	/// </summary>
	[SerializeField]
	public EquipSkillButton ResultArmsSkillButton;

	#endregion

	#region - テキスト -

	[SerializeField][HeaderAttribute("テキスト類")]
	public Text TextUseButton;					// 使用テキスト
	[SerializeField]
	public Text TextDecideButton;				// 決定テキスト
	[SerializeField]
	public Text TextReturnButton;				// 戻るテキスト
	[SerializeField]
	public Text TextCategoryButtonLeft;			// 左カテゴリテキスト
	[SerializeField]
	public Text TextCategoryButtonRight;		// 右カテゴリテキスト
	[SerializeField]
	public Text TextSortButton;					// ソートテキスト
	[SerializeField]
	public Text TextResultCenterButton;
	[SerializeField]
	public Text TextResultDecideButton;
	[SerializeField]
	public Text TextResultReturnButton;
	[SerializeField]
	public Text TextResultCaption;
	[SerializeField]
	public Text TextExpirationDate;				// 有効期限テキスト

	#endregion
}
