/// <summary>
/// Tells the reward window whether to use its sell button.
/// </summary>
public interface IOrderResultRewardWindowUser
{
    void SetUseSellButton( bool _use );
}
