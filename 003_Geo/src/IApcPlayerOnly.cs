/// <summary>
/// Unique functions of a companion (APC) player.
/// </summary>
public interface IApcPlayerOnly : IUniqueFunctions
{
}
