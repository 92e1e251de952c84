using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Geo.Common;
using WordsAndText;

///
/// この複合画面をコントロールするのに必要な値は全てここに詰める
///
public class ForgeWindowParameter
{
	/// <summary>
	/// This is a public field, unlike the other members. It is set through SetMoneyCaption or
	/// directly.
	/// </summary>
	public string		textMoneyCaption;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_show_type">表示タイプ</param>
	public ForgeWindowParameter( ForgeWindow.ShowType _show_type )
	{
		showType	= _show_type;
	}

	/// <summary>
	/// 単体の神機特性
	/// </summary>
	public EquipSkill singleArmsSkill { get; private set; }

	/// <summary>
	/// 複数の神機特性
	/// </summary>
	public EquipSkill[] arrayArmsSkill { get; private set; }

	/// <summary>
	/// 素材一覧
	/// </summary>
	public InventoryItemParameter[] arrayInventoryParam { get; private set; }

	/// <summary>
	/// 表示タイプ
	/// </summary>
	public ForgeWindow.ShowType showType { get; private set; }

	/// <summary>
	/// 素材アイコンの詳細情報
	/// </summary>
	public ItemButtonData itemData { get; private set; }

	/// <summary>
	/// 上テキスト
	/// </summary>
	public string textTop { get; private set; }

	/// <summary>
	/// 中央テキスト
	/// </summary>
	public string textCenter { get; private set; }

	/// <summary>
	/// 下テキスト
	/// </summary>
	public string textBottom { get; private set; }

	/// <summary>
	/// 最終確認ウィンドウのパラメーター
	/// </summary>
	public CaptionAndButtonWindowParameter captionWindowParameter { get; private set; }

	/// <summary>
	/// 現在の仮想通貨
	/// </summary>
	public int currentVirtualMoney{ get; private set; }

	/// <summary>
	/// 使用する仮想通貨
	/// </summary>
	public int costVirtualMoney{ get; private set; }

	/// <summary>
	/// 通常の成功率
	/// </summary>
	public float baseRate { get; private set; }

	/// <summary>
	/// 大成功の成功率
	/// </summary>
	public float submitRate { get; private set; }

	/// <summary>
	/// 表示用の文字列にした基本成功率
	/// </summary>
	public string textBaseRate
	{
		get {
			// Rates are fractions. They are floored, not rounded, so 0.755 shows as "75" followed
			// by the Percent symbol.
			return string.Format( "{0}{1}"
							,Mathf.FloorToInt(baseRate * 100.0f)
							,Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Percent ) );

		}
	}

	/// <summary>
	/// 表示用の文字列にした大成功成功率
	/// </summary>
	public string textSubmitRate
	{
		get {
			return string.Format( "{0}{1}"
							,Mathf.FloorToInt(submitRate * 100.0f)
							,Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Percent ) );
			
		}
	}

	/// <summary>
	/// アップグレード効果のタイトル
	/// </summary>
	public string textAttribute { get; private set; }

	/// <summary>
	/// アップグレード前の値
	/// </summary>
	public int beforeValue { get; private set;}

	/// <summary>
	/// アップグレード後の値
	/// </summary>
	public int afterValue { get; private set; }

	/// <summary>
	/// ガンズの値かどうか
	/// </summary>
	public bool isGunsValue { get; private set; }

	/// <summary>
	/// 現在ついている神機特性
	/// </summary>
	public ArmsSkillCollection currentArmsSkill { get; private set; }

	/// <summary>
	/// 比較用の神機特性
	/// </summary>
	public ArmsSkillCollection comparisonArmsSkill { get; private set; }


	/// <summary>
	/// 素材アイコンのパラメーターを入れる
	/// </summary>
	public void SetItemParameter( InventoryItemParameter _parameter )
	{
		// The second argument is passed as 0 for every material icon.
		itemData	= new ItemButtonData( _parameter, 0 );
	}

	/// <summary>
	/// 上・中央・下のテキスト
	/// </summary>
	public void SetText( string _top, string _center, string _bottom )
	{
		textTop		= _top;
		textCenter	= _center;
		textBottom	= _bottom;
	}

	/// <summary>
	/// マネー枠のキャプションを変更する
	/// </summary>
	public void SetMoneyCaption( string _caption_text )
	{
		textMoneyCaption	= _caption_text;
	}

	/// <summary>
	/// 使用する神機特性
	/// </summary>
	public void SetArmsSkills( EquipSkill[] _array_skill_data )
	{
		arrayArmsSkill = _array_skill_data;
	}

	/// <summary>
	/// 神機特性
	/// </summary>
	public void SetSingleArmsSkill( EquipSkill _arms_skill )
	{
		singleArmsSkill	= _arms_skill;
	}

	/// <summary>
	/// 使用する素材
	/// </summary>
	public void SetInventoryParams( InventoryItemParameter[] _array_inventory_param )
	{
		arrayInventoryParam	= _array_inventory_param;
	}

	/// <summary>
	/// 最終確認ウィンドのパラメーター
	/// </summary>
	public void SetCaptionAndButtonWindowParameter( CaptionAndButtonWindowParameter _parameter )
	{
		captionWindowParameter	= _parameter;
	}

	/// <summary>
	/// 課金石使用
	/// </summary>
	public void SetVirtualMoneyUse(	int _current_virtual_money, int _cost_virtual_money
									,float _base_rate , float _submit_rate )
	{
		currentVirtualMoney	= _current_virtual_money;
		costVirtualMoney	= _cost_virtual_money;
		baseRate			= _base_rate;
		submitRate			= _submit_rate;
	}

	/// <summary>
	/// 属性強化
	/// </summary>
	public void SetAttributeEnhanceParam( string _attribute, int _before_value, int _after_value, bool _is_guns_value )
	{
		textAttribute	= _attribute;
		beforeValue		= _before_value;
		afterValue		= _after_value;
        isGunsValue     = _is_guns_value;
	}

	/// <summary>
	/// 神機特性アタッチ
	/// </summary>
	public void SetArmsSkill( ArmsSkillCollection _current, ArmsSkillCollection _comparison )
	{
		currentArmsSkill		= _current;
		comparisonArmsSkill		= _comparison;
	}
}
