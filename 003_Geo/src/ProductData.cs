/// <summary>
/// 購入が完了した商品( IPurchaseListener.OnPurchaseEnd で渡す )
/// </summary>
public class ProductData
{
}
