/*
 * Shows a list of party purposes and reports the outcome through the end callback given to the
 * constructor. A selection notified by the PartyPurposeSelector on the panel root gives true with
 * the chosen purpose, and the close button gives false with Purpose.None. AllShow fills the
 * selector, registers this object as its notifier, enables control and opens the window in
 * WindowFocusManager, and AllHide undoes the last two steps. OnEscape only hides the panel, so
 * escaping does not call the end callback.
 */
using UnityEngine;
using WordsAndText;
using Geo.Common;
using System.Collections.Generic;

/// <summary>
/// 目的選択UIの制御
/// </summary>
public class PartyMenuUiPurposeSelect : PartyMenuUiBase, IWindow, IPurposeListSelectorNotifier
{

	/// <summary>
	/// パネルのパス
	/// </summary>
	public override string PATH
	{
		get 
		{
			return "SelectList";
		}
	}


	private const string PATH_TITLE_TEXT = "Title/Text";
    private const string PATH_TITLE_CLOSE = "Title/Close";
	private PartyPurposeSelector party_purpose_selector;
	System.Action<bool, PartyManager.Purpose> end_callback;

	/// <summary>
	/// 初期化
	/// </summary>
	public PartyMenuUiPurposeSelect(GameObject _parent_gameobject, System.Action<bool, PartyManager.Purpose> _end_callback)
		: base(_parent_gameobject)
	{
		this.end_callback = _end_callback;

        make_button(PATH_TITLE_CLOSE, string.Empty, "Text");

		set_text(
			PATH_TITLE_TEXT,
				TextDataManager.Instance.GetPartyMenuTextData(PartyMenuID.MenuPartyPurpose));

        var transform = root_object.transform;
        if (null == transform)
        {
            Debug.Assert(false);
        }

		// The panel root must carry a PartyPurposeSelector; Debug.Assert only reports its absence,
		// and AllShow would then fail on the null field.
		party_purpose_selector = transform.GetComponent<PartyPurposeSelector>();
		if (null == party_purpose_selector)
		{
			Debug.Assert(false);
		}

	}
	
	/// <summary>
	/// 全表示
	/// </summary>
	public override void AllShow()
	{
		base.AllShow();

		List<PartyManager.Purpose> list = new List<PartyManager.Purpose>();
		// Offers the Purpose values from 1 up to Max (Default through Rare), cast from int.
		for(int i = 1; i < (int)PartyManager.Purpose.Max; i++)
		{
			list.Add((PartyManager.Purpose)i);
		}
		party_purpose_selector.ShowPartyList(list.ToArray());
		party_purpose_selector.RegisterNotifier(this);

        this.SetButtonCallbackPlaySeCancel(
            PATH_TITLE_CLOSE,          
            (_button) =>
            {

                if (null != end_callback)
                {
                    end_callback(false, PartyManager.Purpose.None);
                }
            }
        );

        IsEnableControll = true;

        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}

    public override void AllHide()
    {
        base.AllHide();

        IsEnableControll = false;
        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
    }

	/// <summary>
	/// 目的リストからの通知
	/// </summary>
	public void OnSelectContentEvent(PartyManager.Purpose _purpose)
	{
		if (null != end_callback)
		{
			end_callback(true, _purpose);
		}
	}
	#region IWindow member

    public bool IsEnableControll
    {
        get;
        private set;
    }

    /// <summary>
    /// 優先度取得
    /// </summary>
    public WindowPriority Priority
    {
        get
        {
            return WindowPriority.SubMenuPartyPurposeSelect;
        }
    }

    /// <summary>
    /// エスケープイベント
    /// </summary>
    public void OnEscape()
    {
        this.AllHide();
    }
    #endregion
}
