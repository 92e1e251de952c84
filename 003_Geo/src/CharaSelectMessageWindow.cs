/*
 * Wraps the popup found at the given root plus /MessageWindow. The constructor looks up its text
 * child and PopUpWindow component and hides the popup immediately. Show sets the text for a
 * new-character or slot-extension message and then shows it, and Hide closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaSelectMessageWindow
{

    // メッセージウィンドウの種類.
    public enum MessageType
    {
        NEW_CHARA,      // 新規キャラ作成.
        EXTEND_CHARA,   // スロット拡張.
    }

    // パス関係.
    private const string str_path_win = "/MessageWindow";
    private const string str_path_text = "/text";

    // 情報ウィンドウ.
    private Text text_win;

    // メッセージウィンドウ.
    private PopUpWindow popup_window;

    public CharaSelectMessageWindow(string _root_path)
    {
        string str_root = _root_path;
        // Looks up the text component at the root plus /MessageWindow/text.
        GameObject go_textwin = UIManager.FindChildObject(str_root + str_path_win + str_path_text);
        text_win = go_textwin.GetComponent<Text>();

        go_textwin = UIManager.FindChildObject(_root_path + str_path_win);
        popup_window = go_textwin.GetComponentWithAdd<PopUpWindow>();

        Init();
    }

    public void Init()
    {
        // 非表示.
        popup_window.HideImmediately();
    }

    // ポップアップウィンドウ表示.
    public void Show(MessageType _type)
    {
        // The text is set before the popup is shown, so it never appears with stale wording.
        switch (_type) {
            case MessageType.NEW_CHARA:
            {
                text_win.text = TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_WinNewChara);
                break;
            }
            case MessageType.EXTEND_CHARA:
            {
                text_win.text = TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_WinExtendSlot);

                break;
            }
        }
        popup_window.Show();
    }

    // ポップアップウィンドウ非表示.
    public void Hide()
    {
        popup_window.Hide();
    }
}
