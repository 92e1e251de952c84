/*
 * Drives the action buttons of the shop screen. The constructor finds the button objects under
 * "Buttons" below ShopMenuManager, sets their labels, arms the left and right buttons with
 * callback_button, and wraps the category and filter buttons in ItemCategoryAndFilterButton.
 * ItemChangeButton is called when the shown item changes; it hides the left button and sets the
 * right button's label and responsiveness from the current shop type, the item's price and whether
 * the item is equipped. A right-button press plays a sound and opens the amount popup for that
 * shop type. The shop type is read from ShopMenuManager on every use, so it must be set there
 * before these methods run.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;


/// <summary>
/// 各画面でのショップボタンの設定を捌く
/// </summary>
public class ShopMenuButtons
{
    /// <summary>
    /// The values serve both as array_button indices and as the number passed through SetResponse,
    /// which callback_button casts back.
    /// </summary>
    public enum ButtonType
    {
        ButtonLeft,     // 左ボタン(プレビュー用)
        ButtonRight,    // 右ボタン(購入または売却)
        /// <summary>
        /// Sizes array_button and bounds the loops; it is not a real button.
        /// </summary>
        Max,
    }

    /// <summary>
    /// ボタンオブジェクトパス
    /// </summary>
    private const string PATH_ROOT                  = "Buttons";
    private const string PATH_BUTTON_LEFT           = "/ShopButtonLeft";
    private const string PATH_BUTTON_RIGHT          = "/ShopButtonRight";
    private const string PATH_BUTTON_CATEGORY       = "/ShopCategoryButtonLeft";
    private const string PATH_BUTTON_FILTER         = "/ShopCategoryButtonRight";
    /// <summary>
    /// Each path is appended to PATH_ROOT, for example "Buttons/ShopButtonRight/text" for the right
    /// button's label.
    /// </summary>
    private const string PATH_TEXT                  = "/text";

    private ItemCategoryAndFilterButton category_and_filter_button;

    /// <summary>
    /// 各種テキスト
    /// </summary>
    private Text text_button_right;
    private Text text_button_category;
    private Text text_button_filter;
    
    private CommonButton[] array_button = new CommonButton[(int)ButtonType.Max];

    /// <summary>
    /// Read from the manager on every access, never cached.
    /// </summary>
    private ShopType    current_shop_type { get { return SingletonMonoBehaviour<ShopMenuManager>.Instance.currentShopType; } }

    private bool get_button(ButtonType _button_type,out CommonButton _button)
    {
        int index = (int)_button_type;
        // Both enum members used by callers are in range, so the false result is reached only for
        // values cast from outside the enum.
        if (index < 0 || index >= (int)ButtonType.Max)
        {
            _button = null;
            return false;
        }

        _button = this.array_button[(int)_button_type];
        return true;
    }

    public ShopMenuButtons()
    {
        for (int i = 0; i < (int)ButtonType.Max; i++)
        {
            ButtonType button_type = (ButtonType)i;
            string path_root = PATH_ROOT;
            // The right button starts with an empty label; ItemChangeButton sets it to the buy or
            // sell text.
            string text      = string.Empty;
            switch (button_type)
            {
                case ButtonType.ButtonLeft:
                    path_root += PATH_BUTTON_LEFT;
                    text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Preview);
                    break;
                case ButtonType.ButtonRight:
                    path_root += PATH_BUTTON_RIGHT;
                    break;
                default:
                    continue;
            }

            // Expects the object to exist; its result is used without a null check.
            GameObject button_obj = SingletonMonoBehaviour<ShopMenuManager>.Instance.FindChildObject(path_root);
            this.array_button[i] = button_obj.GetComponent<CommonButton>();

            GameObject text_obj = SingletonMonoBehaviour<ShopMenuManager>.Instance.FindChildObject(path_root + ShopMenuButtons.PATH_TEXT);
            Text text_ui = text_obj.GetComponent<Text>();
            if (null != text_ui)
            {
                text_ui.text = text;
            }
        }

        // Kept so ItemChangeButton can change the label whenever the item or shop type changes.
        this.text_button_right = SingletonMonoBehaviour<ShopMenuManager>.Instance.FindChildObject(ShopMenuButtons.PATH_ROOT + ShopMenuButtons.PATH_BUTTON_RIGHT + ShopMenuButtons.PATH_TEXT).GetComponent<Text>();

        for (int i = 0; i < this.array_button.Length; ++i)
        {
            // Each button is armed with its own ButtonType value as the index.
            this.array_button[i].SetResponse(this.callback_button, i);
        }

        // カテゴリボタン、フィルターボタンの設置
        CommonButton left_button = SingletonMonoBehaviour<ShopMenuManager>.Instance.FindChildObject(ShopMenuButtons.PATH_ROOT + ShopMenuButtons.PATH_BUTTON_CATEGORY).GetComponent<CommonButton>();
        CommonButton right_button = SingletonMonoBehaviour<ShopMenuManager>.Instance.FindChildObject(ShopMenuButtons.PATH_ROOT + ShopMenuButtons.PATH_BUTTON_FILTER).GetComponent<CommonButton>();
        this.text_button_category = SingletonMonoBehaviour<ShopMenuManager>.Instance.FindChildObject(ShopMenuButtons.PATH_ROOT + ShopMenuButtons.PATH_BUTTON_CATEGORY + ShopMenuButtons.PATH_TEXT).GetComponent<Text>();
        this.text_button_filter = SingletonMonoBehaviour<ShopMenuManager>.Instance.FindChildObject(ShopMenuButtons.PATH_ROOT + ShopMenuButtons.PATH_BUTTON_FILTER + ShopMenuButtons.PATH_TEXT).GetComponent<Text>();
        // Category and filter buttons are handled by the wrapper, which the remaining methods
        // call.
        this.category_and_filter_button = new ItemCategoryAndFilterButton(left_button, this.text_button_category, right_button, this.text_button_filter);
    }

    public void SetCategory(ItemCategoryAndFilterType _category_type)
    {
        this.category_and_filter_button.SetCategoryType(_category_type);
    }

    public void SetFilter(ItemCategoryAndFilterType _filter_type)
    {
        this.category_and_filter_button.SetFilterType(_filter_type);
    }
    public void ItemChangeButton(ItemButtonData _item_button_data)
    {
        CommonButton button_left  = null;
        CommonButton button_right = null;
        if (!this.get_button(ButtonType.ButtonLeft, out button_left))
        {
            return;
        }

        if (!this.get_button(ButtonType.ButtonRight, out button_right))
        {
            return;
        }

        // With no item or no item parameter, both buttons are hidden and their response state is
        // left unchanged.
        if(null == _item_button_data || null == _item_button_data.Parameter)
        {
            // 右ボタンだけでOKだが、左ボタンもたまたま非表示処理になったのでサービスで記載。
            button_left.gameObject.SetActive(false);
            button_right.gameObject.SetActive(false);
            return;
        }

        InventoryItemParameter parameter = _item_button_data.Parameter;

        // 左ボタンは非表示
        button_left.gameObject.SetActive(false);
        // Whenever an item is given, the left button is hidden and stops responding.
        button_left.SetNonResponse();

        button_right.gameObject.SetActive(true);

        // The right button is made visible before this switch; for any other shop type its label
        // and response state stay as they were.
        switch (this.current_shop_type)
        {
            case ShopType.BuyToBag:
            case ShopType.BuyToGarage:
                this.text_button_right.text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Buy);
                // Strictly greater, so an item costing exactly the credit can be bought; for
                // example, price 500 with credit 400 deactivates the button.
                if (_item_button_data.Parameter.masterData.BuyPrice >  SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit)
                {
                    button_right.SetDeactive();
                    break;
                }

                button_right.SetResponse(this.callback_button, (int)ButtonType.ButtonRight);
                break;

            case ShopType.SellFromBag:
                this.text_button_right.text = this.text_button_right.text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Sell);

                // 装備しているパーツかどうか
                RoughItemType type = ItemMasterDataManager.ConvertRoughItemType(parameter.itemType);
                // An equip-type item that GameManager reports as equipped cannot be sold, so the
                // button is deactivated.
                if (type == RoughItemType.Equip && SingletonMonoBehaviour<GameManager>.Instance.IsEquipParts(parameter.uniqueID))
                {
                    // 装備しているのでボタンリクエスト不可能
                    button_right.SetDeactive();
                    break;
                }

                button_right.SetResponse(this.callback_button, (int)ButtonType.ButtonRight);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// ポップアップ表示分け
    /// </summary>
    /// <param name="_number"></param>
    private void callback_button(int _number)
    {
        // The number is the index given to SetResponse, so it maps back to a ButtonType.
        ButtonType btype = (ButtonType)_number;

        // The sound plays for any press that reaches here, including the unused left button.
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
        switch (btype)
        {
            case ButtonType.ButtonLeft:

                // 現在は使用しない
                break;

            case ButtonType.ButtonRight:
                switch (this.current_shop_type)
                {
                    case ShopType.BuyToBag:
                        // Buying passes false as the second argument and selling passes true.
                        SingletonMonoBehaviour<ShopMenuManager>.Instance.ShowPopupMenu(ItemAmountPopupMenu.ShowType.BuyToBag, false);
                        break;

                    case ShopType.BuyToGarage:
                        SingletonMonoBehaviour<ShopMenuManager>.Instance.ShowPopupMenu(ItemAmountPopupMenu.ShowType.BuyToGarage, false);
                        break;

                    case ShopType.SellFromBag:
                        SingletonMonoBehaviour<ShopMenuManager>.Instance.ShowPopupMenu(ItemAmountPopupMenu.ShowType.SellFromBag, true);
                        break;

                    default:
                        break;
                }

                break;

            default:
                break;
        }

    }

    public void SetCallbackCategoryAndFilterButton(CommonButton.CommonCallback _callback_category, CommonButton.CommonCallback _callback_filter)
    {
        this.category_and_filter_button.SetCallback(_callback_category, _callback_filter);
    }

    public void SetButtonsEnable(bool _is_enable)
    {
        for (int i=0; i<this.array_button.Length; i++)
        {
            CommonButton button = this.array_button[i];
            // Deactivated buttons are skipped, so enabling again does not re-arm a Buy button that
            // was deactivated for lack of credit.
            if(button.isDeactive) {continue;}

            if (_is_enable)
            {
                button.SetResponse(this.callback_button,i);
            }
            else
            {
                button.SetNonResponse();
            }
        }

        // The same flag is passed to the category and filter buttons.
        this.category_and_filter_button.SetButtonEnable(_is_enable);
    }
}
