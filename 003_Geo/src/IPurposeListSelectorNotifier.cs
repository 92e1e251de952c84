/// <summary>
/// Receives the party purpose chosen in the purpose list.
/// </summary>
public interface IPurposeListSelectorNotifier
{
    void OnSelectContentEvent(PartyManager.Purpose _purpose);
}
