/// <summary>
/// Order result pages: advance, check whether a next page exists, and sell.
/// </summary>
public interface IOrderResultPageUser
{
    bool OrderResultPage_NextPage();

    void OnSellButton();

    bool IsCanNextPage();
}
