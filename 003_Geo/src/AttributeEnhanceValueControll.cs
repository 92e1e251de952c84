/*
 * Shows the before and after value of an attribute enhancement, along with the material and money
 * it costs. Initialize fills the fixed labels. SetEnhanceRange and SetEventReceiver set up the
 * shared plus/minus control, and currentValue reads its value back. SetEnhanceParameter redraws
 * all the numbers each time a new parameter arrives. Any need larger than the amount held turns
 * that figure red; otherwise material counts are brown, and the special item and money are light
 * yellow.
 */
using UnityEngine;
using Geo.Common;

/// <summary>属性強化：数値表示クラス</summary>
public class AttributeEnhanceValueControll : MonoBehaviour 
{
	[SerializeField] GameObject root_object;//!< ルートオブジェクト
	[SerializeField] ItemIcon icon_sample;//!< サンプル素材用Iコン
	[SerializeField] UnityEngine.UI.Text text_sample;//!< サンプル素材用テキスト
	[SerializeField] UnityEngine.UI.Text text_before_label;//!< 変化前ラベル
	[SerializeField] UnityEngine.UI.Text text_after_label;//!< 変化後ラベル
	[SerializeField] UnityEngine.UI.Text text_before_value;//!< 変化前値
	[SerializeField] UnityEngine.UI.Text text_after_value;//!< 変化後値
	[SerializeField] UnityEngine.UI.Text text_before_extend;//!< 拡張値	
	[SerializeField] UnityEngine.UI.Text text_after_extend;//!< 拡張値
	[SerializeField] UnityEngine.UI.Text text_need_num_label;//!< 必要数ラベル
	[SerializeField] UnityEngine.UI.Text text_item_label_e;//!< アイテムラベルE
	[SerializeField] UnityEngine.UI.Text text_item_label_d;//!< アイテムラベルD
	[SerializeField] UnityEngine.UI.Text text_item_label_c;//!< アイテムラベルC
	[SerializeField] UnityEngine.UI.Text text_item_label_b;//!< アイテムラベルB
	[SerializeField] UnityEngine.UI.Text text_item_label_a;//!< アイテムラベルA
	[SerializeField] UnityEngine.UI.Text text_item_value_e;//!< アイテム数E
	[SerializeField] UnityEngine.UI.Text text_item_value_d;//!< アイテム数D
	[SerializeField] UnityEngine.UI.Text text_item_value_c;//!< アイテム数C
	[SerializeField] UnityEngine.UI.Text text_item_value_b;//!< アイテム数B
	[SerializeField] UnityEngine.UI.Text text_item_value_a;//!< アイテム数A
	[SerializeField] ItemIcon icon_sp;//!< 特殊アイテムIコン
	[SerializeField] UnityEngine.UI.Text text_item_sp_name;//!< 特殊アイテム名称テキスト
	[SerializeField] UnityEngine.UI.Text text_item_value_sp;//!< 特殊アイテム数テキスト
	[SerializeField] PlusMinusValueUI plus_minus_value;//!< 増減値UI
	[SerializeField]UnityEngine.UI.Text text_enhance_value;
	[SerializeField] UnityEngine.UI.Text text_need_money_label;//!< 必要資金ラベル
	[SerializeField] UnityEngine.UI.Text text_need_money_value;//!< 必要資金数値
    /// <summary>
    /// Light yellow is the normal colour for the special item and money figures, and brown is the
    /// normal colour for the after value and material counts; red marks a change or a shortfall.
    /// </summary>
    readonly Color COLOR_LIGHT_YELLOW = new Color32(255, 245, 210, 255);
    readonly Color COLOR_BROWN = new Color32(60, 40, 35, 255);
    readonly Color COLOR_RED = new Color32(240, 0, 0, 255);
    /// <summary>現在の値</summary>
    public int currentValue {
        // Reads straight from the plus/minus control, so it reflects whatever the player has
        // stepped to since SetEnhanceRange last set the control up.
        get {
            return plus_minus_value.currentValue;
        }
    }
	
	/// <summary>表示設定</summary>
	public void SetVisible(bool _is_visible)
	{
		root_object.SetActive(_is_visible);
	}

	/// <summary>サンプル素材設定</summary>
	public void SetNeedMaterialSample(ItemIconParam _icon_param, string _sample_material_name)
	{
		icon_sample.SetIcon(_icon_param);
		text_sample.text = _sample_material_name;
	}

	/// <summary>初期化</summary>
	public void Initialize()
	{
		// Only fixed menu labels are set here; the values beside them stay untouched until
		// SetEnhanceParameter runs.
		text_need_money_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MoneyCost);		
		text_before_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Before);		
		text_after_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.After);		
		text_need_num_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NeedArmsEnhanceMaterialNum);		
		text_item_label_e.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MaterialSizeE);		
		text_item_label_d.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MaterialSizeD);		
		text_item_label_c.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MaterialSizeC);		
		text_item_label_b.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MaterialSizeB);		
		text_item_label_a.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MaterialSizeA);		
	}

	/// <summary>イベントレシーバー設定</summary>
	public void SetEventReceiver(IPlusMinusValueUser _plus_minus_user)
	{
		// Hands the plus/minus control its listener; this class does not react to the presses
		// itself.
		plus_minus_value.SetUser(_plus_minus_user);
		
	}

	/// <summary>強化設定</summary>
	public void SetEnhanceRange(int _limit_value)
	{
		// Only the limit comes from the caller; the other arguments are fixed here, so every call
		// starts the control from the same values.
		plus_minus_value.Initialize(0, 0, _limit_value,10);//10ずつ強化
	}

	/// <summary>特殊素材パラメーター設定</summary>
	public void SetSpecialMaterialParameter(ItemIconParam _icon_param, string _item_name)
	{
		icon_sp.SetIcon(_icon_param);
		text_item_sp_name.text = _item_name;
	}

	/// <summary>強化パラメーター</summary>
	public void SetEnhanceParameter(AttributeEnhanceParameter _param)
	{
        string value_before = string.Empty;
        string value_after = string.Empty;
        string type = string.Empty;

        // Guns values go through ItemMasterDataManager.ConvertGunsValue, show two decimal places
        // and get a multiply symbol beside them; for example, a converted 1.5 shows as "1.50".
        // Other categories print the raw integer and leave the extension text empty.
        if(_param.armsCategory==GameParameter.ArmsCategory.Guns)
        {
            value_before = string.Format("{0:f2}", ItemMasterDataManager.ConvertGunsValue(_param.paramBefore));
            value_after = string.Format("{0:f2}", ItemMasterDataManager.ConvertGunsValue(_param.paramAfter));
            type = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Multiply);
        }
        else
        {
            value_before = _param.paramBefore.ToString();
            value_after = _param.paramAfter.ToString();

        }
        // Both extension texts get the same symbol, so the before and after values read in the
        // same unit.
        text_before_extend.text = type;
        text_after_extend.text = type;

        text_before_value.text = value_before;

		text_after_value.text = value_after;

        // The raw before and after values are compared, not the formatted strings; for example,
        // 120 to 130 paints the after value and its symbol red, while equal values keep them
        // brown.
        if(_param.paramBefore!=_param.paramAfter)
        {
            text_after_value.color = COLOR_RED;
            text_after_extend.color = COLOR_RED;
        }
        else
        {
            text_after_value.color = COLOR_BROWN;
            text_after_extend.color = COLOR_BROWN;
        }

		// Each count shows the needed amount with digit grouping (for example, 12345 as "12,345"
		// under a culture that uses commas), and turns red when the held count is lower.
		text_item_value_e.text = _param.itemNeedNumE.ToString("#,0");
        cheack_set_value_brown(ref text_item_value_e, _param.itemCurrentNumE, _param.itemNeedNumE);
		
		text_item_value_d.text = _param.itemNeedNumD.ToString("#,0");
        cheack_set_value_brown(ref text_item_value_d, _param.itemCurrentNumD, _param.itemNeedNumD);

		text_item_value_c.text = _param.itemNeedNumC.ToString("#,0");
        cheack_set_value_brown(ref text_item_value_c, _param.itemCurrentNumC, _param.itemNeedNumC);
		
		text_item_value_b.text = _param.itemNeedNumB.ToString("#,0");
        cheack_set_value_brown(ref text_item_value_b, _param.itemCurrentNumB, _param.itemNeedNumB);

		text_item_value_a.text = _param.itemNeedNumA.ToString("#,0");
        cheack_set_value_brown(ref text_item_value_a, _param.itemCurrentNumA, _param.itemNeedNumA);
		
		// The special item and money use the light-yellow variant, so their normal colour differs
		// from the material rows.
		text_item_value_sp.text = _param.itemNeedNumSP.ToString("#,0");
        cheack_set_value_light_yellow(ref text_item_value_sp, _param.itemCurrentNumSP, _param.itemNeedNumSP);
		
		text_need_money_value.text = _param.needFC.ToString("#,0");
        cheack_set_value_light_yellow(ref text_need_money_value, _param.hasFC, _param.needFC);
	}

    /// <summary>茶色対応テキストを設定（足りなかったらRedになる）</summary>
    bool cheack_set_value_brown(ref UnityEngine.UI.Text _text, int _current_ammount, int _need_ammount)
    {
        // Red only when the need strictly exceeds the held amount: a need of 5 with 5 held stays
        // brown, and a need of 5 with 3 held turns red. Returns whether the amount suffices.
        if (_need_ammount > _current_ammount)
        {
            _text.color = COLOR_RED;
            return false;
        }
        _text.color = COLOR_BROWN;
        return true;
    }

    /// <summary>薄黄色対応テキストを設定</summary>
    bool cheack_set_value_light_yellow(ref UnityEngine.UI.Text _text, int _current_ammount, int _need_ammount)
    {
        // Same rule as the brown variant, but the sufficient case is light yellow.
        if(_need_ammount > _current_ammount)
        {
            _text.color = COLOR_RED;
            return false;
        }
        _text.color = COLOR_LIGHT_YELLOW;
        return true;
    }
    /// <summary>
    /// Long overload of the same check for money amounts, so values beyond int range compare
    /// without narrowing.
    /// </summary>
    bool cheack_set_value_light_yellow(ref UnityEngine.UI.Text _text, long _current_money, long _need_money)
    {
        if (_need_money > _current_money)
        {
            _text.color = COLOR_RED;
            return false;
        }
        _text.color = COLOR_LIGHT_YELLOW;
        return true;
    }

}
