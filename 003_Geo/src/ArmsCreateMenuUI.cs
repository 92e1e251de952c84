/*
 * Holds the Inspector-assigned prefabs, scene widgets, parent layers, buttons and texts for the
 * arms creation menu. It has no behaviour of its own; ArmsCreateMenu reads these public fields to
 * build and drive the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmsCreateMenuUI : MonoBehaviour {

	//--------------------------------------
	// 表示物
	//--------------------------------------
	[Header("部品のPrefab")]
	[SerializeField] public GameObject prefabFullScreenWindow = null;		// 枠
	/// <summary>
	/// Caption window prefab, instantiated once and shared by the forge and sort windows.
	/// </summary>
	[SerializeField] public GameObject prefabCaptionWindow = null;
	[SerializeField] public GameObject prefabSortWindow = null;				// 絞り込みウィンドウ
	[SerializeField] public GameObject prefabCategoryFilter = null;			// 武器種&フィルター
	[SerializeField] public GameObject prefabForgeWindow = null;			// 錬金画面
	/// <summary>
	/// Instantiated anew for each great-success cut-in and destroyed when its animation ends.
	/// </summary>
	[SerializeField] public GameObject prefabGreatSuccessCutIn = null;		// 錬金スペシャルカットイン
	
	[Header("部品となる汎用UI")]
	[SerializeField] public GameObject itemScroll = null;
	[SerializeField] public ArmsGradeUpDetail detail = null;
	[SerializeField] public UIBackFadeFilter fadeFilter = null;
	[SerializeField] public TargetArmsView targetArms = null;
	[SerializeField] public ArmsAttributeSelectorUI attributeSelector = null;
	[SerializeField] public AttributeEnhanceValueControll enhanceValueController = null;
	[SerializeField] public GameObject itemScrollSub = null;
	[SerializeField] public DetailSelectSkillInstall selectSkillInstall = null;
	
	[Header("表示階層")]
	[SerializeField] public Transform layerArmsSkillWindow = null;
	[SerializeField] public Transform layerCaption = null;						// キャプションウィンドウ
	[SerializeField] public Transform layerForge = null;						// 錬金画面レイヤー
	[SerializeField] public Transform layerCategoryFilter = null;				// 武器インベントリ用フィルターレイヤー
	[SerializeField] public Transform layerSort = null;							// ソート画面レイヤー
	/// <summary>
	/// Cut-in instances are parented here with zeroed local position.
	/// </summary>
	[SerializeField] public Transform layerCutInAnimation = null;				// カットインレイヤー

	//--------------------------------------
	// ボタン
	//--------------------------------------
	[Header("ボタン類")]
	[SerializeField] public CommonButton buttonCategoryLeft = null;		// 種類左
	/// <summary>
	/// Disabled in arms mode when no filter type applies; otherwise it opens the filter window.
	/// </summary>
	[SerializeField] public CommonButton buttonCategoryRight = null;		// 種類右
	[SerializeField] public CommonButton buttonSort = null;	// 絞り込み
	[SerializeField] public CommonButton buttonDecide = null;		// 決定
	[SerializeField] public CommonButton buttonPreview = null;					// プレビュー
	
    //Text
	[SerializeField] [Header("テキスト類")]
	public Text textButtonCategoryLeft;
	[SerializeField] public Text textButtonCategoryRight;
	[SerializeField] public Text textButtonSort = null;
	[SerializeField] public Text textButtonDecide = null;
	[SerializeField] public Text textButtonPreview = null;
	
	/// <summary>
	/// Label taken from menu text data; textNumFC receives the formatted amount.
	/// </summary>
	[SerializeField] public Text textLavelFC = null;
	[SerializeField] public Text textNumFC = null;
	
	[Header("その他原材料")]
	// カテゴリとか
	[SerializeField] public GameObject categoryAndSortRoot = null;
}
