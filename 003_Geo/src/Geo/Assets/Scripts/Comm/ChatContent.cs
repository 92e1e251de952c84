/*
 * Builds the display line for one chat message and keeps the filter it belongs to. Tell names get
 * a send or receive label prefixed, chosen by whether the speaker is the controlled player. System
 * and Warning messages show only the text; all others show name, colon symbol and text.
 */
namespace Geo.Assets.Scripts.Comm
{
    /// <summary>
    /// チャットの本体
    /// </summary>
    public class ChatContent
    {
        public ChatContent(FilterMenuManager.FILTER _filter, int _player_id, string _name, string _text)
        {
            if (_filter == FilterMenuManager.FILTER.Tell)
            {
                var explain = (_player_id == SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId)
                    ? WordsAndText.MenuTextID.TellSend
                    : WordsAndText.MenuTextID.TellReceive
                    ;
                _name = _name.Insert(0, Singleton<TextDataManager>.Instance.GetMenuTextData(explain));
            }
            
            if (_filter == FilterMenuManager.FILTER.System || _filter == FilterMenuManager.FILTER.Warning)
            {
                Text = _text;
            }
            else
            {
                Text = _name +Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Colon )+ _text;
            }

            Filter = _filter;
        }

        public string Text { get; private set; }
        public FilterMenuManager.FILTER Filter { get; private set; }
   }
}
