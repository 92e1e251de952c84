/// <summary>
/// Receives the sell button press from the order result base window.
/// </summary>
public interface IOrderResultOrderBaseWindowUser
{
    void OnSellButton( );
}
