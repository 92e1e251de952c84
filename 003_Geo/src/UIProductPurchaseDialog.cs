/*
 * Builds the virtual money confirmation dialog used by the purchase flow and routes its buttons
 * back to the owner. CreateDialogBox fills a parameter with the current balance and the amount to
 * deduct, picks a title from the product type, and adds a Buy or Yes button depending on YesType,
 * plus a No button. It then passes the parameter to VirtualMoneyReduceDialogBoxManager. Each press
 * plays a system sound effect and then calls the yes or no callback fixed at construction.
 */
using Geo.Common.Payment;
using WordsAndText;

/// <summary>
/// 商品購入に関わるダイアログの作成
/// 特に仮想通貨拡張は色々な所で使われているので作成しておく
/// </summary>
public class UIProductPurchaseDialog
{
    readonly SystemProductId    product_type;       // 商品種類
    /// <summary>
    /// Either callback may be null; a press then only plays its sound.
    /// </summary>
    readonly System.Action      callback_yes;       // YESが選択された時のコールバック
    readonly System.Action      callback_no;        // NOが選択された時のコールバック
    public UIProductPurchaseDialog(SystemProductId _product_type , System.Action _callback_yes, System.Action _callback_no)
    {
        product_type    = _product_type;
        callback_yes    = _callback_yes     ;
        callback_no     = _callback_no      ;
    }

    /// <summary>
    /// ダイアログボックスの作成
    /// </summary>
    /// <param name="_current_virtual_money">現在の仮想通貨</param>
    /// <param name="_reduce_purchase_virtual_money">引くことができる仮想通貨</param>
    /// <param name="_type">ダイアログの種類</param>
    public void CreateDialogBox( int _current_virtual_money , int _reduce_purchase_virtual_money , YesType _type )
    {
        // パラメータの作成
        VirtualMoneyReduceDialogBoxParameter param = VirtualMoneyReduceDialogBoxParameter.CreateDefaultLeftText();
        // The caller's balance and amount pass through unchanged; choosing the dialog type that
        // fits them is left to the caller, as ProductPurchaseController does by comparing the two.
        param.SetReduceParameter( _current_virtual_money  , _reduce_purchase_virtual_money );
        DialogBoxParameter<VirtualMoneyReduceDialogBoxParameter> dialog_box_param = 
                    new DialogBoxParameter<VirtualMoneyReduceDialogBoxParameter>( dialog_title(product_type) , param);

        // ボタンを押した時の処理の設定
        if (_type == YesType.VirtualMoneyPurchase)
        {
            // 購入できないので購入するか
            dialog_box_param.AddButtonParameter(new DialogBoxButtonParameter(string.Empty, Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Buy), on_select_yes, false));
        }
        else
        {
            // 購入できる場合の確認
            dialog_box_param.AddButtonParameter(new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes), on_select_yes, false));
        }

        // The No button is added after the Yes or Buy button for both dialog types, so the button
        // order is the same in both.
        dialog_box_param.AddButtonParameter(new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No), on_select_no, true));
        Singleton<VirtualMoneyReduceDialogBoxManager>.Instance.CreateDialobBox(dialog_box_param);
    }


    /// <summary> YESを押されたので、コールバック連携 </summary>
    void on_select_yes()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

        // YESを選ばれたときのコールバック
        if (callback_yes != null)
        {
            // The owner's callback decides what yes means from its own state; this class does not
            // track which dialog type is open.
            callback_yes();
        }
    }

    /// <summary> NOを押されたので、コールバック連携 </summary>
    void on_select_no()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);

        // NOを選ばれたときのコールバック
        if (callback_no != null)
        {
            callback_no();
        }
    }



    // 商品種類に応じたタイトル
    string dialog_title( SystemProductId _type )
    {
        // Types not listed in the switch fall to default and get an empty title.
        string result = string.Empty;

        // The title is looked up from the TextDataManager menu text each time a box is created.
        switch (_type)
        {
            case SystemProductId.Revive:       // アビス中に倒れた際の使用回復
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductRevive);             // 復活
                break;

            case SystemProductId.GetAllRewards:       // アビス猶予中に中断する
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductGetAllRewards);      // アビス中断報酬回収
                break;

            case SystemProductId.FullMissionPoint:      // ミッションポイントを埋める
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductFullMissionPoint);   // ミッションポイント全快
                break;

            case SystemProductId.ExpandStorage:    // BOXの拡張
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductExpandStorage);      // BOX拡張
                break;

            case SystemProductId.ExpandCharSlot:      // プリセットスロットの拡張
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductExpandCharSlot);     // プリセット拡張
                break;

            case SystemProductId.ResetPAP:      // RTPのリセット
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductResetPAP);           // PAPリセット
                break;

            case SystemProductId.ResetAbyssPoint:    // 深淵ポイントリセット
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductResetAbyssPoint);    // アビスポイントリセット
                break;

            case SystemProductId.ResetLeaderSkill:    // 冒険リーダースキルリセット
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductResetLeaderSkill);    // 冒険リーダースキルリセット
                break;

            case SystemProductId.ExpandBag:
                result = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.PurchaseProductExpandBag);
                break;

            default:
                break;
        }
        return result;
    }


    /// <summary> ダイアログの対象 </summary>
    public enum YesType
    {
        /// <summary>
        /// ProductPurchase shows a Yes button and VirtualMoneyPurchase a Buy button; both call the
        /// same on_select_yes.
        /// </summary>
        ProductPurchase,            // 商品購入用のダイアログ
        VirtualMoneyPurchase,       // 仮想通貨の購入
    }
}
