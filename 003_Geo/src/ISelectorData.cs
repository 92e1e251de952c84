/// <summary>
/// Gives a data item its integer index within a selector.
/// </summary>
public interface ISelectorData
{
    int selectorIndex { get; }
}
