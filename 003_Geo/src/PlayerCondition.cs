/// <summary>
/// Holds only a settable flag marking whether the player is dead.
/// </summary>
public class PlayerCondition
{
    public bool isDead { get; set; }
}
