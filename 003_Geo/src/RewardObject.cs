/*
 * Binds one reward slot in the UI: a text, an item icon and an optional image, all found by path
 * under a root. SetTextAndIcon lays out the slot for a Reward. Credit rewards shift the text left
 * and put the image after it, item rewards show the icon with the text at the origin, and a null
 * reward clears the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardObject {
	static readonly Vector2 ITEM_POSITION = new Vector2(0,0);
	/// <summary>
	/// Left offset for credit text, shared by the text and the image position computed from it.
	/// </summary>
	static readonly Vector2 FENFIR_CREDIT_POSITION = new Vector2(-90,0); // x=text.width内に収まるように.

    const string str_path_text  = "/text";
    const string str_path_icon  = "/Icon";
    const string str_path_image = "/image";
    private GameObject      gobj_root       = null; // 親.
    private Text            text            = null; // テキスト.
    private ItemIcon item_icon = null; // アイテムアイコン.
    private RectTransform rt_fc = null;

    // コンストラクタ.
    public RewardObject(string _str_path_reward_root) {
        gobj_root = UIManager.FindChildObject(_str_path_reward_root);
        if (null == gobj_root) { }

        GameObject gobj = UIManager.FindChildObject(_str_path_reward_root + str_path_text);
        if (null == gobj) { }
        text = gobj.GetComponent<Text>();

        gobj = UIManager.FindChildObject(_str_path_reward_root + str_path_icon);
        if (null == gobj) { }
        item_icon = new ItemIcon(gobj);

        gobj = UIManager.FindChildObject(_str_path_reward_root + str_path_image);
        // The image is optional; rt_fc stays null when it is absent, and each use below checks for
        // that.
        if(null != gobj) { 
            rt_fc = gobj.GetComponent<RectTransform>();
        }
    }

    public void SetTextAndIcon(Reward _reward) {
		if (null == _reward) {
            if(rt_fc != null) {
                rt_fc.gameObject.SetActive(false);
            }
            if( item_icon != null ) {
                item_icon.SetVisible(false);
            }
			text.text = string.Empty;
			return;
		}

		text.text = _reward.rewardText;

		if ( Reward.RewardType.TaldavexCredit == _reward.rewardType ) {
			text.rectTransform.anchoredPosition = FENFIR_CREDIT_POSITION;
            if(null != rt_fc) {
                // The image goes to the right of the text: x = text preferredWidth + image width -
                // 90. For example, text 100 wide and an image 30 wide give x = 40.
                Vector2 pos = new Vector2(text.preferredWidth + rt_fc.sizeDelta.x, 0.0f) + FENFIR_CREDIT_POSITION;
                rt_fc.anchoredPosition = pos;
                rt_fc.gameObject.SetActive(true);
            }
            if(item_icon != null) {
                item_icon.SetVisible(false);
            }
		} else {
			text.rectTransform.anchoredPosition = ITEM_POSITION;
            if(null != rt_fc) { 
                rt_fc.gameObject.SetActive(false);
            }
            if(item_icon != null) {
                item_icon.SetIcon(_reward.iconParameter);
                item_icon.SetVisible(true);
            }
		}
    }
   }
