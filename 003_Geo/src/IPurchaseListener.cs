/// <summary>
/// Receives purchase completion, failure with code and message, and web API retry requests by id.
/// </summary>
public interface IPurchaseListener
{
    void OnPurchaseEnd( ProductData product );

    void OnFailer( PurchaseErrorCode code, string errStr);

    void OnRetryRequestWebApi(string id);
}
