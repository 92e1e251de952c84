/*
 * Runs one purchase of an instantly consumed product as a state machine driven by dialog buttons
 * and server callbacks. RequestProductDetail must succeed before Begin. Begin registers the
 * controller with ProductPurchaseManager and compares the owned virtual money with the product
 * price, showing either the purchase confirmation or the buy-more-money dialog. Buying money opens
 * the shop web view and then checks the balance again. Confirming calls the shop, asks the game
 * server to apply the product, and refreshes the balance and product detail before finish_callback
 * is called. Ending by cancel, shop failure or completion returns to State.None, which also
 * unregisters the controller.
 */
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.Packet.Billing;
using Geo.Common.Payment;
using ApplicationSetting = Geo.Common.ApplicationSetting;
using System;
using UnityEngine;
using Garnorex.Photon.Packet;

/// <summary>
/// 即時消費商品購入を行うコントローラー
/// </summary>
public class ProductPurchaseController
{
    public delegate void CancelCallback();
    /// <summary>
    /// Receives the shop result code, the game server apply result and the applied product ids. On
    /// a shop failure the apply result is UnknownError and the ids are null.
    /// </summary>
    public delegate void FinishCallback(OrbShopErrorCode _orbshop_result, ApplyStoreProductRes.ResultCode _apply_result,SystemProductId[] _applied_product_ids );


    // 購入処理数
    const int purchase_number = 1;

    /// <summary> 必要な仮想通貨のないパラメータ </summary>
    public const int INVALID_NEED_PURCHASE_VIRTUAL_MONEY = -1;

    /// <summary> 状態 </summary>
    private State current_state;

    /// <summary> 終了通知 </summary>
    private FinishCallback finish_callback;

    // 中止通知
    private CancelCallback cancel_callback;

    // 商品タイプ
    private readonly SystemProductId product_type;

    // 商品ID
    private readonly int product_id;


    /// <summary>
    /// Its yes and no buttons are bound once to on_dialog_yes and on_dialog_no, which decide what
    /// to do from current_state at the moment of the press.
    /// </summary>
    private readonly UIProductPurchaseDialog dialog;

    // 追加取得データ
    private OrbShopManager.WebServerReponse_GetProductDetail extend_product_detail;

    /// <summary> リクエスト時のコール </summary>
    private Action<bool> request_product_detail_callback;

    /// <summary> 適用レスポンス </summary>
    private ApplyStoreProductRes response_apply_packet;

    public ProductPurchaseController(SystemProductId _product_type)
    {
        // パラメータ保存
        product_type = _product_type;
        // The shop product id is computed with the Android platform type, regardless of the
        // platform the code runs on.
        product_id = ConsumeAtOnceProduct.ToProductId(product_type, ApplicationSetting.PlatformType.Android);

        // 状況初期化
        current_state = State.None;

        // オブジェクト生成
        dialog = new UIProductPurchaseDialog(_product_type, on_dialog_yes, on_dialog_no);
    }

    /// <summary> 商品情報が取得済みか </summary>
    public bool hasProductDetail
    {
        get
        {
            return (null != extend_product_detail);
        }
    }

    /// <summary> 必要な仮想通貨の取得 </summary>
    public int needPurchaseVirtualMoney
    {
        get
        {
            // Returns -1 until a detail is held. Begin refuses to start in that case, so -1 never
            // reaches its balance comparison.
            return hasProductDetail ? extend_product_detail.price : INVALID_NEED_PURCHASE_VIRTUAL_MONEY;
        }
    }

    /// <summary> 終了しているか </summary>
    public bool isFinished
    {
        get
        {
            // None is both the initial state and the end state, so a new controller counts as
            // finished.
            return (current_state == State.None);
        }
    }

    /// <summary> 購入制限中か </summary>
    public bool isPurchaseLimit
    {
        get
        {
            // A missing detail or an obtain code that is not an integer counts as limited, so only
            // a parsed code other than PurchaseNotProductNum allows a purchase.
            if (hasProductDetail == false)
            { 
                return true;
            }

            int result_code;
            bool is_success = int.TryParse(extend_product_detail.product_obtain_code, out result_code);
            if (is_success == false)
            {
                return true;
            }

            // 購入制限中の結果
            if (result_code == (int)OrbShopErrorCode.PurchaseNotProductNum )
            {
                return true;
            }

            return false;
        }
    }


    /// <summary>
    /// 状態の設定
    /// </summary>
    /// <param name="_state"></param>
    void set_state(State _state)
    {
        // Setting the state it already has does nothing, so the None branch below runs once per
        // move into None.
        if (_state == current_state)
        {
            return;
        }

        current_state = _state;
        switch (current_state)
        {
            case State.None:    // 全ての処理が終了した（購入失敗でも）
                // Once the flow has ended, no completion callback can fire, even from a late
                // server reply.
                finish_callback = null;

                // 終了時には必ず登録解除を行った方が良い
                Singleton<ProductPurchaseManager>.Instance.UnregisterPurchaseController(this);
                break;

            default:
                break;
        }
    }

    /// <summary> 商品詳細を要求 </summary>
    public void RequestProductDetail(Action<bool> _callback)
    {
        request_product_detail_callback = _callback;
        // Each response replaces the detail, including a null one, so a failed refresh makes
        // hasProductDetail false and blocks the next Begin.
        SingletonMonoBehaviour<OrbShopManager>.Instance.getProductDetail(product_id ,
                (OrbShopManager.WebServerReponse_GetProductDetail _product_detail) =>
                {
                    // 取得
                    extend_product_detail = _product_detail;
                    bool is_success = (null != extend_product_detail);

                    // 初期化
                    if (is_success == false)
                    {
                        Singleton<OrbTextManager>.Instance.SetVisible(false);
                        Singleton<OrbTextManager>.Instance.SetActiveButton(false);
                        Singleton<OrbTextManager>.Instance.SetLockButton(true);
                    }
                    else
                    {
                        Singleton<OrbTextManager>.Instance.SetLockButton(false);
                    }

                    // コールバック
                    if (request_product_detail_callback != null)
                    {
                        request_product_detail_callback(is_success);
                        // The callback is cleared after one call. RequestCancelProductDetail
                        // clears it earlier, so a cancelled request still updates the detail and
                        // OrbTextManager but reports to nobody.
                        request_product_detail_callback = null;
                    }
                }
            );
    }

    /// <summary> 商品情報のリクエストキャンセル </summary>
    public void RequestCancelProductDetail()
    {
        request_product_detail_callback = null;
    }

    /// <summary>
    /// 開始
    /// </summary>
    /// <param name="_finish_callback"></param>
    /// <param name="_cancel_callback"></param>
    public bool Begin(FinishCallback _finish_callback , CancelCallback _cancel_callback)
    {
        // 商品情報がない
        if (hasProductDetail == false)
        {
            return false;
        }

        // 以前の処理が未完了
        if (isFinished == false )
        {
            return false;
        }

        //登録を行う
        bool is_success = Singleton<ProductPurchaseManager>.Instance.RegisterPurchaseController(this);
        // Only one controller can be registered at a time, so Begin fails while any other
        // controller's flow is running.
        if (is_success == false)
        {
            return false;
        }

        // コールバック
        this.finish_callback  = _finish_callback;
        this.cancel_callback  = _cancel_callback;
        
        // パラメータの取得
        // まずは現在の所持仮想通貨で足りるかを確認する
        int virtual_money = Singleton<AccountManager>.Instance.virtualMoney;
        // With a price of 300 and 200 owned, 300 > 200 opens the money purchase dialog; with
        // exactly 300 owned the test is false and the purchase confirmation is shown.
        if (needPurchaseVirtualMoney > virtual_money)
        {
            // 不足してる場合は仮想通貨の購入窓を開く
            show_virsual_money_purchase_dialog(virtual_money, needPurchaseVirtualMoney);
        }
        else
        {
            // 商品が購入できるかを確認する
            show_product_purchase_dialog(virtual_money, needPurchaseVirtualMoney);
        }

        return true;
    }


    /// <summary>
    /// キャンセル
    /// ダイアログ表示中のみキャンセルできる
    /// </summary>
    /// <returns></returns>
    public bool Cancel()
    {
        // Only the two dialog states can be cancelled; during the web view, purchase, apply or
        // refresh steps nothing changes and false is returned. Cancel never calls cancel_callback.
        switch (current_state)
        {
            case State.ProductPurchaseDialog:               // ダイアログ演出中は強制的に閉じて初期化
                // The open box is force-closed only in the product dialog state; the money dialog
                // state is reset without this call.
                Singleton<VirtualMoneyReduceDialogBoxManager>.Instance.ForceClose();
                set_state(State.None);
                break;

            case State.VirtualMoneyPurchaseDialog:          // ダイアログ演出中は初期化
                set_state(State.None);
                break;

            default:
                break;
        }

        return (current_state == State.None);
    }

    // 商品購入が可能かのダイアログを表示する
    void show_product_purchase_dialog(int _current_viatual_money, int _reduce_virtual_money)
    {
        set_state(State.ProductPurchaseDialog);
        dialog.CreateDialogBox(_current_viatual_money, _reduce_virtual_money, UIProductPurchaseDialog.YesType.ProductPurchase);
    }

    // 仮想通貨が足りないので仮想通貨を買うか確認するダイアログを表示する
    void show_virsual_money_purchase_dialog(int _current_viatual_money, int _reduce_virtual_money)
    {
        set_state(State.VirtualMoneyPurchaseDialog);
        dialog.CreateDialogBox(_current_viatual_money, _reduce_virtual_money, UIProductPurchaseDialog.YesType.VirtualMoneyPurchase);
    }


    // ダイアログのYESを選択した
    void on_dialog_yes()
    {
        // A press in any state other than the two dialog states is ignored, so a leftover dialog
        // button cannot restart a purchase.
        switch (current_state)
        {
            case State.ProductPurchaseDialog:
                request_purchase();             // 商品の購入
                break;

            case State.VirtualMoneyPurchaseDialog:
                show_purchase_virtual_money_window();
                break;

            default:
                break;
        }
    }

    // ダイアログのNOを選択した
    void on_dialog_no()
    {
        // ダイアログ表示中の場合はキャンセルで閉じる
        switch (current_state)
        {
            case State.ProductPurchaseDialog:
            case State.VirtualMoneyPurchaseDialog:
                // コールバック
                if (cancel_callback != null)
                {
                    // cancel_callback runs before the state returns to None, so the controller is
                    // still registered while it runs.
                    cancel_callback();
                }
                cancel_callback = null;
                finish_callback = null;
                set_state(State.None);
                break;

            default:
                break;
        }
    }

    // 仮想通貨購入窓を開く
    void show_purchase_virtual_money_window()
    {
        set_state(State.PurchaseVirtualMoneyWindow);
        SingletonMonoBehaviour<OrbShopManager>.Instance.OpenOrbPurchaseWebviewWindow( on_finish_purchase_virtual_money_window );
    }

    // 仮想通貨購入窓を閉じた
    void on_finish_purchase_virtual_money_window()
    {
        // 仮想通貨数の取得
        Singleton<AccountManager>.Instance.RefreshVirtualMoney((int _virtual_money) =>
        {

            // If the state has moved on while the balance was refreshing, the new balance is
            // dropped and no dialog is shown.
            if (current_state != State.PurchaseVirtualMoneyWindow)
            {
                return;
            }

            // 必要な仮想通貨の評価
            int virtual_money = _virtual_money;

            // The flow can loop: after buying, a balance still below the price shows the money
            // dialog again, where the user can buy more or cancel.
            if (needPurchaseVirtualMoney > virtual_money)
            {
                // 不足してる場合は仮想通貨の購入窓を開く
                show_virsual_money_purchase_dialog(virtual_money, needPurchaseVirtualMoney);
            }
            else
            {
                // 商品が購入できるかを確認する
                show_product_purchase_dialog(virtual_money, needPurchaseVirtualMoney);
            }
        });
    }


    // 商品購入を
    void request_purchase()
    {
        // The loading overlay shown here is hidden either on shop failure in on_finish_purchase or
        // at the end of on_finish_purchase_state.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
        set_state(State.Purchase);


        // 買えるので購入する
        string situation_code = ConsumeAtOnceProduct.ToSituationCode(product_type);
        SingletonMonoBehaviour<OrbShopManager>.Instance.purchaseSituationProduct(
                            product_id, purchase_number, situation_code,
                            on_finish_purchase
                        );
    }


    // 購入完了
    private void on_finish_purchase(OrbShopManager.WebServerReponse_PurchaseProduct _result)
    {
        // 失敗
        int result_code = 0;
        // A null response or a non-integer obtain code becomes BadResponse, so the check below
        // always has a defined code.
        if ((_result == null) || (int.TryParse(_result.product_obtain_code, out result_code) == false))
        {
            result_code = (int)OrbShopErrorCode.BadResponse;
        }

        // Any code other than PurchaseProductSuccess skips the server apply step and ends the flow
        // with UnknownError and no ids.
        if ((result_code != (int)OrbShopErrorCode.PurchaseProductSuccess))
        {
            SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
            // コールバック
            if (finish_callback != null)
            {
                // finish_callback runs while the state is still Purchase, so a Begin called inside
                // it returns false.
                finish_callback((OrbShopErrorCode)result_code, ApplyStoreProductRes.ResultCode.UnknownError , null);
                finish_callback = null;
            }
            set_state(State.None);
            return;
        }


        // 適用リクエスト
        request_apply();
        return;
    }


    // 購入後に再度所持仮想通貨を取得する
    void refresh_purchase_after_virtual_money()
    {
        set_state(State.PurchaseAfterRefreshVirtualMoney);
        // 所持仮想通貨数を取得
        Singleton<AccountManager>.Instance.RefreshVirtualMoney((int _virtual_money) =>
        {
            // The refreshed balance is not used here; this step only precedes fetching the product
            // detail again.
            refresh_purchase_after_product_detail();
        });
    }

    // 商品情報の再取得を行う
    void refresh_purchase_after_product_detail()
    {
        set_state(State.PurchaseAfterRefreshProductDetail);

        // 残りの情報を取得する
        RequestProductDetail((bool _is_success) =>
        {
            // on_finish_purchase_state runs whether or not the detail request succeeds, so a
            // failed refresh still ends the flow but leaves hasProductDetail false.
            on_finish_purchase_state();
        });
    }


    // 購入した商品の適用をゲームサーバーに要求する
    private void request_apply()
    {
        set_state(State.ApplyGameServer);
        // Cleared so that on_finish_purchase_state cannot read a response left over from an
        // earlier purchase.
        response_apply_packet = null;

        ApplyStoreProduct req_packet = new ApplyStoreProduct(product_type);
        ReqResTimeoutTask.Create(
                                req_packet,
                                142,
                                on_finish_apply
                                );
    }

    // 適用完了
    private void on_finish_apply(ReqResTimeoutResult _result, PacketBase _base_packet)
    {
        // 結果がすでに失敗時のものにしておき、成功時だけ成功時のものに置き換える
        ApplyStoreProductRes.ResultCode apply_result = ApplyStoreProductRes.ResultCode.UnknownError;
        SystemProductId[] applied_product_ids = null;
        // Stored in the field because the final callback is made two refresh steps later, in
        // on_finish_purchase_state.
        response_apply_packet = _base_packet as ApplyStoreProductRes;
        // The refresh chain and the final callback start only when the reply is an
        // ApplyStoreProductRes.
        if (response_apply_packet != null)
        {
            apply_result = response_apply_packet.Result;
            applied_product_ids = response_apply_packet.AppliedProductIds;

            // 内部のデータ(特に仮想通貨に関するもの)を更新
            refresh_purchase_after_virtual_money();
        }
    }

    // 状態の更新が終了したので完了状態にする
    private void on_finish_purchase_state()
    {
        // レスポンスの内容を確認する
        ApplyStoreProductRes.ResultCode apply_result = ApplyStoreProductRes.ResultCode.UnknownError;
        SystemProductId[] applied_product_ids = null;
        // Without a stored response the result defaults to UnknownError with no ids.
        if (response_apply_packet != null)
        {
            apply_result = response_apply_packet.Result;
            applied_product_ids = response_apply_packet.AppliedProductIds;
        }
        response_apply_packet = null;

        // 終了
        // コールバック
        if (finish_callback != null)
        {
            // The shop code here is always PurchaseProductSuccess, since only that code reaches
            // request_apply; the server apply result can still be an error.
            finish_callback(OrbShopErrorCode.PurchaseProductSuccess, apply_result , applied_product_ids);
            finish_callback = null;
        }
        set_state(State.None);
        // The loading overlay is hidden after the state has returned to None.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
    }

    /// <summary>
    /// On success the states run Purchase, ApplyGameServer, PurchaseAfterRefreshVirtualMoney,
    /// PurchaseAfterRefreshProductDetail in that order; the two dialog states and
    /// PurchaseVirtualMoneyWindow can repeat before Purchase.
    /// </summary>
    enum State
    {
        None,                                   // なし
        ProductPurchaseDialog,                 // 商品購入のためのダイアログ演出中
        VirtualMoneyPurchaseDialog,            // 仮想通貨を購入するかのダイアログ演出中
        PurchaseVirtualMoneyWindow,            // 仮想通貨を購入している窓を表示中
        Purchase,                              // 商品購入中
        ApplyGameServer,                       // 即時消費商品適用中
        PurchaseAfterRefreshVirtualMoney,      // 即時消費商品が終わった後に、再度仮想通貨を取得
        PurchaseAfterRefreshProductDetail,     // 即時消費商品が終わった後に、商品情報を再取得
    }
}
