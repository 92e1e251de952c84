/// <summary>
/// Receives mail list notifications: checkbox changes, unread and total counts, window activation,
/// and connection state per mail command.
/// </summary>
public interface IMailListSelectorNotifier
{
    void OnCheckBoxChangeEvent();

    void OnUnreadMailChangeEvent(int _unread_count);

    void OnChangeActiveMailWindow(bool _is_active);

    void OnConnection(Geo.Common.GameParameter.MailCommandType _type, bool _is_active);

    void OnChangeMailCount(int _count);

}
