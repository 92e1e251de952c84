/// <summary>
/// 即時消費商品購入のマネージャー
/// </summary>
public class ProductPurchaseManager : Singleton<ProductPurchaseManager>
{
    /// <summary>
    /// Holds at most one running controller; registration fails while it is set.
    /// </summary>
    ProductPurchaseController   execute_controller;
    
    // 終了時呼び出し
    public void OnFinalizeScene()
    {
        if (execute_controller != null)
        {
            if (execute_controller.isFinished == false)
            {
                // Cancel ends a controller only in a dialog state; the slot is cleared below
                // either way, so a controller in a later step is simply dropped from the manager.
                execute_controller.Cancel();
            }
        }
        execute_controller = null;
    }


    /// <summary>
    /// 実行中の登録
    /// </summary>
    /// <param name="_execute_controller"></param>
    /// <returns></returns>
    public bool RegisterPurchaseController(ProductPurchaseController _execute_controller)
    {
        // null登録は不正な登録
        if (_execute_controller == null)
        {
            return false;
        }

        // すでに使用中
        if (execute_controller != null)
        {
            return false;
        }

        execute_controller = _execute_controller;
        return true;
    }
    /// <summary>
    /// 終了通知処理
    /// </summary>
    /// <param name="_execute_controller"></param>
    public void UnregisterPurchaseController(ProductPurchaseController _execute_controller)
    {
        // 登録されていないコントローラ
        if (execute_controller != _execute_controller)
        {
            // A controller that is not the registered one cannot clear the slot, so a late
            // unregister from an old controller leaves a newer one in place.
            return;
        }

        execute_controller = null;
    }

}
