/// <summary>
/// Receives the party chosen in the party list selector.
/// </summary>
public interface IPartyListSelectorNotifier
{
    void OnSelectContentEvent(PartyListData _data);
}
