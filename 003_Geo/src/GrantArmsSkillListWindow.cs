/*
 * Controls a popup that lists the arms skills an enchant can add, with one row per skill level
 * showing that level's total chance. The caller fills the popup with SetLevelPercentage and
 * SetSkillList, then calls Open. A reusable scroll asks for row contents through a registered
 * callback that reads the stored skill array. Closing hides the window and then calls the close
 * callback given to the constructor. LevelPercentage is the level-and-chance pair passed in.
 * ArmsSkillLevelPercentageUI holds the two widgets of one chance row.
 */
using System;
using UnityEngine;

/// <summary>
/// 必要なレベルと確率のデータ
/// </summary>
public struct LevelPercentage
{
	public int Level;
	/// <summary>
	/// A fraction rather than a percent: SetLevelPercentage multiplies it by 100 for display.
	/// </summary>
	public float Percentage;

	public LevelPercentage( int _level, float _percentage )
	{
		Level = _level;
		Percentage = _percentage;
	}
}

/// <summary>
/// スキルレベルと確率の表示を制御
/// </summary>
public class ArmsSkillLevelPercentageUI : MonoBehaviour
{
	[SerializeField][HeaderAttribute("レベル")]
	public UIArmsSkillLevel			SkillLevel;
	[SerializeField]
	public UnityEngine.UI.Text		PercentageText;
}

/// <summary>
/// 神機特性確率のリスト、ポップアップウィンドウ
/// </summary>
public class GrantArmsSkillListWindow
{
	/// <summary>
	/// 閉じた時に呼ばれる、呼び出し元受け取るコールバック
	/// </summary>
	public delegate void CloseCallback();

	private GrantArmsSkillListWindowUI ui_object = null;
	private CloseCallback close_callback = null;
	/// <summary>
	/// Starts as an empty array, so the scroll callback can check indexes against it before any
	/// list is set.
	/// </summary>
	private IEquipSkillData[] skill_datas = new IEquipSkillData[0];
	/// <summary>
	/// Five rows for levels 5 down to 1, each with a chance of zero. Callers only receive copies of
	/// this array.
	/// </summary>
	private static readonly LevelPercentage[] percentage_default_datas = new LevelPercentage[]{
		new LevelPercentage( 5, 0f ),
		new LevelPercentage( 4, 0f ),
		new LevelPercentage( 3, 0f ),
		new LevelPercentage( 2, 0f ),
		new LevelPercentage( 1, 0f ),
	};
	
	/// <summary>
	/// 神機特性確率のリスト、ポップアップウィンドウ
	/// </summary>
	/// <param name="_ui_object">シーンにあるUIオブジェクト</param>
	/// <param name="_close_callback">閉じたときに呼ばれる、呼び出し元受け取るコールバック</param>
	public GrantArmsSkillListWindow( GrantArmsSkillListWindowUI _ui_object, CloseCallback _close_callback )
	{
		// The labels are set and the scroll callback registered once here, so later Set calls only
		// change the rows.
		ui_object = _ui_object;
		close_callback = _close_callback;
		// タイトル
		ui_object.TitleLabel.text = TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.GrantArmsSkillList );
		ui_object.PercentageLabel.text = TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.GrantArmsSkillProbability );
		ui_object.PercentageHelp.text = TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.GrantArmsListHelp );
		// スキル一覧リストのスクロールアイテム登録
		ui_object.ItemScroll.RegisterEvent( on_change_item_scroll_item );
	}

	/// <summary>
	/// スキル確率行の表示を確率データに設定
	/// </summary>
	/// <param name="_level_percentages">新しく表示する確率データの配列</param>
	public void SetLevelPercentage( LevelPercentage[] _level_percentages )
	{
		// 入力チェックし、不正の場合は空行で初期化状態にする
		// 確率行数より大きい場合
		if ( null != _level_percentages && _level_percentages.Length > ui_object.ArmsSkillLevelPercentages.Count ) {
			// An array with more entries than there are display rows is dropped as a whole, so
			// every row then shows the minus symbol.
			_level_percentages = null;
		}

		// 確率表示行をすべて初期化状態にする
		for ( int i = 0; i < ui_object.ArmsSkillLevelPercentages.Count; ++i ) {
			ArmsSkillLevelPercentageUI ui = ui_object.ArmsSkillLevelPercentages[i];
			// A row shows the minus symbol with an invalid level when no data reaches it or its
			// level is 0 or below. A positive level with a chance of zero or less shows that level
			// as invalid with a minus.
			if ( null == _level_percentages || _level_percentages.Length <= i || _level_percentages[i].Level <= 0 ) {
				ui.SkillLevel.SetInvalid();
				ui.PercentageText.text = TextDataManager.Instance.GetSymbolText( WordsAndText.SymbolTextID.Minus );
			} else {
				// 確率が入ってる場合
				LevelPercentage percentage = _level_percentages[i];
				// 確率が０以下の場合
				if ( percentage.Percentage <= 0f ) {
					ui.SkillLevel.SetLevelInvalid( percentage.Level );
					ui.PercentageText.text = TextDataManager.Instance.GetSymbolText( WordsAndText.SymbolTextID.Minus );
				} else {
					// レベルと確率にテキストをセットする
					ui.SkillLevel.SetLevel( percentage.Level );
					// Converts the fraction to a percent rounded to one decimal place. For
					// example, 0.15 becomes Round(150) * 0.1 = 15.0, displayed as "15.0" followed
					// by the percent symbol.
					float per = Mathf.Round( percentage.Percentage * 1000f ) * 0.1f;
					ui.PercentageText.text = per.ToString( "F1" ) + TextDataManager.Instance.GetSymbolText( WordsAndText.SymbolTextID.Percent );
				}
			}
		}
	}

	/// <summary>
	/// 神機特性確率の説明文を変更する
	/// </summary>
	/// <param name="_text">新しくつける説明文</param>
	public void SetPercentageHelpText( string _text )
	{
		ui_object.PercentageHelp.text = _text;
	}

	/// <summary>
	/// スキルの一覧を新しくセットする
	/// </summary>
	/// <param name="_datas">新しく表形式で表示するのデータ配列</param>
	public void SetSkillList( IEquipSkillData[] _datas )
	{
		if ( null == _datas ) {
			// A null list is treated as empty, so the scroll shows no rows.
			_datas = new IEquipSkillData[0];
		}
		skill_datas = _datas;
		ui_object.ItemScroll.SetDataSize( skill_datas.Length );
		// Selects the first entry after resizing. The scroll bar is shown only if the content is
		// tall enough to scroll.
		ui_object.ItemScroll.ForceDataSelect( 0 );
		ui_object.ScrollBar.SetVisible( ui_object.ItemScroll.isEnableScrollableMoveHeight );
	}

	/// <summary>
	/// リストに描画される行が変わったときに呼ばれる
	/// </summary>
	/// <param name="_data_number">データの番号</param>
	/// <param name="_array_index">行にふられているインデックス</param>
	private void on_change_item_scroll_item( int _data_number, int _array_index )
	{
		// Index checks against both the data and the row widgets; any out-of-range call leaves the
		// row as it was.
		if ( _data_number >= skill_datas.Length ) {
			return;
		}
		if ( _array_index >= ui_object.ArmsSkillListItem.Count ) {
			return;
		}
		IEquipSkillData data = skill_datas[_data_number];
		ui_object.ArmsSkillListItem[_array_index].SetData( data );
	}

	/// <summary>
	/// 閉じるを押したときの処理
	/// </summary>
	private void on_close_button()
	{
		// The window is hidden before the owner is notified.
		ui_object.Window.Hide();
		if ( null != close_callback ) {
			close_callback();
		}
	}

	/// <summary>
	/// ポップアップウィンドウを開く
	/// </summary>
	public void Open()
	{
		// The close button is re-bound on every open, before the window is shown.
		ui_object.CloseButton.SetResponse( on_close_button );
		ui_object.CloseButton.SetDestinationColor();
		ui_object.Window.Show();
	}

	/// <summary>
	/// ポップアップウィンドウをエフェクトなしで閉じる
	/// </summary>
	public void CloseImmediate()
	{
		ui_object.Window.HideImmediately();
	}

	/// <summary>
	/// レベルと確率の初期データを返す
	/// </summary>
	/// <returns>LevelPercentage[]型のデータ</returns>
	/// <remarks>値渡しで返すので呼び出し先から変更しても大丈夫</remarks>
	public static LevelPercentage[] CreateDefaultLevelPercentageData()
	{
		// LevelPercentage is a struct, so the copied array holds separate values, and editing it
		// leaves the defaults unchanged.
		LevelPercentage[] percentages = new LevelPercentage[percentage_default_datas.Length];
		Array.Copy( percentage_default_datas, percentages, percentage_default_datas.Length );
		return percentages;
	}
}
