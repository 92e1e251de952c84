/*
 * Binds one mail row in a reused scroll list to a MailButtonData and forwards taps to the
 * callbacks given to RegisterCallback. SetData shows the row and refreshes its lock, icon, title,
 * date, colors and check mark, or hides the row and drops its button responses when given null.
 * Each bind reapplies the state last passed to SetEnable, so a rebound row keeps its enabled or
 * disabled behavior. SetEnable attaches or removes the button responses, and both tap handlers
 * ignore taps while the scroll is moving.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MailListObject : MonoBehaviour
{
    [SerializeField]
    private ItemReuseScroll item_scroll;
    [SerializeField]
    private Image icon_image;
    [SerializeField]
    private Image lock_image;
    [SerializeField]
    private Text title_text;
    [SerializeField]
    private Text date_text;
    [SerializeField]
    private CommonButton content_button;
    [SerializeField]
    private CommonButton check_button;
    [SerializeField]
    private Image check_base_image;
    [SerializeField]
    private Image check_image;

    public MailButtonData mailButtonData { get; private set; }

    private Func<MailButtonData, bool> select_content_button_callback;
    private Action<MailButtonData>     select_check_button_callback;

    private static readonly Color ENABLE_CHECK_BASE_COLOR  = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Same white; an alpha of 70 out of 255 leaves the check base about 27% opaque for locked
    /// mails.
    /// </summary>
    private static readonly Color DISABLE_CHECK_BASE_COLOR = new Color32(255, 255, 255, 70);

    private static readonly Color DEFAULT_TITLE_TEXT_COLOR  = new Color32(255, 245,185, 255);
    private static readonly Color DEFAULT_DATE_TEXT_COLOR   = new Color32(255, 245,185, 255);

    /// <summary>
    /// Title and date switch to this red when the mail reports its item-get or stored period as
    /// soon.
    /// </summary>
    private static readonly Color NOTIFIER_PERIOD_TEXT_COLOR = new Color32(225, 40, 40, 255);

    /// <summary>
    /// Last value passed to SetEnable; it starts false, so a freshly bound row stays unresponsive
    /// until SetEnable(true) is called.
    /// </summary>
    private bool is_enable;

    void Awake()
    {
    }

    public void RegisterCallback(Func<MailButtonData, bool> _select_content_callback, Action<MailButtonData> _select_check_callback)
    {
        this.select_content_button_callback = _select_content_callback;
        this.select_check_button_callback    = _select_check_callback;
    }

    //------------------------------------------------
    // データセット
    //------------------------------------------------
    public void SetData(MailButtonData _data)
    {
        this.mailButtonData = _data;

        if( _data != null )
        {
            // 生成
            if( !this.gameObject.activeSelf )
            {
                this.gameObject.SetActive(true);
            }

            // Lock and icon are mutually exclusive: the lock shows for locked mails and the icon
            // otherwise, and SetActive is called only when the state actually changes.
            if( this.lock_image.gameObject.activeSelf != _data.isLocked )
            {
                this.lock_image.gameObject.SetActive(_data.isLocked);
            }
            if( this.icon_image.gameObject.activeSelf == _data.isLocked )
            {
                this.icon_image.gameObject.SetActive(!_data.isLocked);
            }

            // アイコン
            this.icon_image.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.MailIconSprite(_data.Status, _data.canGetItem);

            // 件名
            this.title_text.text = _data.Title;
            title_text.color = (_data.IsNotificationItemGetPeriodSoon()) ? NOTIFIER_PERIOD_TEXT_COLOR : DEFAULT_TITLE_TEXT_COLOR;

            // 日時
            this.date_text.text = _data.dateTimeString;
            date_text.color = (_data.IsNotificationStoredPeriodSoon()) ? NOTIFIER_PERIOD_TEXT_COLOR : DEFAULT_DATE_TEXT_COLOR;

            // チェックボタン
            this.check_image.gameObject.SetActive(_data.isChecked);
            // Locked mails get the faded check base, matching the handler below that refuses to
            // toggle them.
            this.check_base_image.color = _data.isLocked ? DISABLE_CHECK_BASE_COLOR : ENABLE_CHECK_BASE_COLOR;

            // ボタン
            this.SetEnable(this.is_enable);
            this.content_button.SetDestinationColor();
        }
        else
        {
            // 非生成
            if( this.gameObject.activeSelf )
            {
                this.gameObject.SetActive(false);
            }

            // A hidden row loses both responses, so it cannot fire callbacks until SetEnable(true)
            // runs again.
            this.content_button.SetNonResponse();
            this.check_button.SetNonResponse();
        }
    }

    //------------------------------------------------
    // 有効、無効
    //------------------------------------------------
    public void SetEnable(bool _is_enable)
    {
        if( _is_enable )
        {
            this.content_button.SetResponse(this.on_select_content_button);
            this.check_button.SetResponse(this.on_select_check_button);
        }
        else
        {
            this.content_button.SetNonResponse();
            this.content_button.SetDestinationColor();
            this.check_button.SetNonResponse();
        }

        this.is_enable = _is_enable;
    }

    //------------------------------------------------
    // ボタン押下
    //------------------------------------------------
    private void on_select_content_button()
    {
        // While the scroll is moving the tap is ignored, and the responses are registered again
        // from is_enable.
        if( this.item_scroll.isScrollMove )
        {
            this.SetEnable(this.is_enable);
            return;
        }

        if( this.select_content_button_callback != null )
        {
            this.select_content_button_callback( this.mailButtonData);
        }
    }

    private void on_select_check_button()
    {
        // The check response is registered again first, before the scroll test, so it stays
        // attached whether or not this tap is handled.
        this.check_button.SetResponse(this.on_select_check_button);

        if( this.item_scroll.isScrollMove )
        {
            return;
        }

        // Unbound or locked rows ignore the tap; otherwise the data flips its checked flag, the
        // check mark follows the new value, and the owner's callback receives the data.
        if( this.mailButtonData != null && !this.mailButtonData.isLocked )
        {
            this.mailButtonData.OnCheckToggle();

            this.check_image.gameObject.SetActive(this.mailButtonData.isChecked);

            if( this.select_check_button_callback != null )
            {
                this.select_check_button_callback( this.mailButtonData );
            }
        }
    }
}
