/*
 * Shows a panel offering quick matching or a party, plus cancel, and forwards each touch to the
 * user object given to Initialize. Initialize must run before any button is pressed, since every
 * handler calls through that stored user. Show activates the panel, fills both labels, shows the
 * back fade at once and binds the handlers. Hide and Reset only deactivate it.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public class QuickMatchingSelect : MonoBehaviour {
    [SerializeField]
    private UIBackFadeFilter back_fade;
    [SerializeField]
    private CommonButton quick_matching_button;
    [SerializeField]
    private Text quick_matching_text;
    [SerializeField]
    private CommonButton party_button;
    [SerializeField]
    private Text party_text;
    [SerializeField]
    private CommonButton cancel_button;

    private IQuickMatchingSelectUser user;

    public void Initialize(IQuickMatchingSelectUser _user) {
        user = _user;
    }

    public void Reset() {
        Hide();
    }

    public void Show(OrderListData _data) {
        gameObject.SetActive(true);
        quick_matching_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(OrderMenuID.ReceiveSelectQuickMatching);
        party_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(OrderMenuID.ReceiveSelectParty);
        back_fade.SetVisibleImmediate(true);

        // A button left unassigned is skipped, so it gets no handler.
        if (null != quick_matching_button) {
            // Unlike cancel, this choice leaves the panel showing.
            quick_matching_button.SetResponse(() => {
                user.QuickMatchingSelect_OnTouchQuickMatching();
            });
        }
        if (null != party_button) {
            party_button.SetResponse(() => {
                user.QuickMatchingSelect_OnTouchParty();
            });
        }
        if (null != cancel_button) {
            cancel_button.SetResponse(() => {
                // Hiding first means the panel is already inactive when the user's cancel handler
                // runs.
                Hide();
                user.QuickMatchingSelect_OnTouchCancel();
            });
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
