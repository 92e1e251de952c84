/*
 * Shows one mail box as a scrolling list that reuses a fixed pool of row objects, tracks which
 * entries are checked and which are unlocked, and sends status changes to the server. The Show
 * methods load the entries and take a baseline snapshot of each mail's status. Opening, reading,
 * deleting or changing a mail compares it with that snapshot, then adds it to or removes it from a
 * pending-change list. SendUpdateMailRequest sends that list; its response advances the baseline
 * on success and clears the list in any case. Counts and check changes go to a registered
 * notifier, and SetMailWindow must be called before any mail is opened.
 */
using UnityEngine;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using System;
using System.Collections.Generic;

public class MailListSelector : MonoBehaviour {
	/// <summary>
	/// Snapshot of one mail's status fields. It serves both as the baseline taken when a box is
	/// shown and as a pending-change record sent to the server; implementing IModifiedMail lets
	/// ChangeStatus copy from another instance.
	/// </summary>
	private class MailStatusCacheData : IModifiedMail {
		public MailStatusCacheData(IModifiedMail _modifield_mail) {
			ChangeStatus(_modifield_mail);
		}

		public int MailId { get; set; }
		public MailStatus Status { get; set; }
		public bool Protected { get; set; }
		public bool Deleted { get; set; }
		public bool ItemPopped { get; set; }
		public MailType Type { get; set; }

		/// <summary>
		/// Copies every field, MailId included, so one cache entry can be overwritten from another,
		/// as receive_update_mail does after a successful send.
		/// </summary>
		public void ChangeStatus(IModifiedMail _modifield_mail) {
			MailId    = _modifield_mail.MailId;
			Status    = _modifield_mail.Status;
			Protected = _modifield_mail.Protected;
			Deleted   = _modifield_mail.Deleted;
			ItemPopped= _modifield_mail.ItemPopped;
			Type      = _modifield_mail.Type;
		}
	}

	/// <summary>
	/// The scroll bar is shown only at this many entries or more; 6 mails keep it hidden, 7 show
	/// it.
	/// </summary>
	private const int SHOW_SCROLLBAR_ITEM_COUNT = 7;
	private const int NOTIFICATION_MAIL_COUNT_DIFF = 5;

	[SerializeField]
	private ItemReuseScroll item_scroll;
	[SerializeField]
	private ItemReuseScrollBar scroll_bar;
	[SerializeField]
	private List<MailListObject> button_items;

	/// <summary>
	/// Row objects keyed by GameObject name, so the scroll's recycle event, which reports an object
	/// name, can find the row to fill.
	/// </summary>
	private Dictionary<string, MailListObject> mail_list_object_dictionary = new Dictionary<string, MailListObject>();
	private List<MailButtonData> mail_button_datas = new List<MailButtonData>();
	private MailWindow mail_window;
	private MailButtonData select_button_data;
	/// <summary>
	/// Kept in step with each entry's own check flag by the check-button callback and the bulk
	/// operations.
	/// </summary>
	private HashSet<MailButtonData> check_list = new HashSet<MailButtonData>();
	/// <summary>
	/// Bulk-check queries use this set to tell whether anything checkable is listed.
	/// </summary>
	private HashSet<MailButtonData> not_locked_datas = new HashSet<MailButtonData>();
	private IMailListSelectorNotifier selector_notifier;
	private MailBoxType box_type;
	/// <summary>
	/// Baseline status per mail id from when the box was shown; pending changes are measured
	/// against it, and it advances only after the server accepts an update.
	/// </summary>
	private Dictionary<int, MailStatusCacheData> initial_status_dictionary = new Dictionary<int, MailStatusCacheData>();
	/// <summary>
	/// Holds at most one entry per mail id; an entry is removed again if its mail returns to the
	/// baseline.
	/// </summary>
	private List<MailStatusCacheData> change_statuses = new List<MailStatusCacheData>();
	/// <summary>
	/// Mail id to open once the next box is shown; zero or less means none.
	/// </summary>
	private int reserve_show_mail_id;

	public int  checkedMailCount{get{return check_list.Count;}}
	public bool hasCheckedMails{get{return check_list.Count > 0;}}
	public bool hasNotLockedMails{ get { return not_locked_datas.Count > 0; } }
	public int mailTotalCount { get { return mail_button_datas.Count; } }

	private bool is_dirty_status {
		get {
			return this.change_statuses.Count > 0;
		}
	}

	public MailButtonData[] mailButtonDatas{
		get {
			return mail_button_datas.ToArray();
		}
	}

	/// <summary>
	/// Row names must be distinct, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	private void Awake() {
		for(int i = 0; i < button_items.Count; ++i) {
			MailListObject select_button = button_items[i];
			select_button.RegisterCallback(on_select_button_data, on_select_check_button);
			mail_list_object_dictionary.Add(button_items[i].name, button_items[i]);
		}

		item_scroll.RegisterEvent(on_item_changed);
	}

	public void SetMailWindow(MailWindow _mail_window) {
		if(null != _mail_window) {
			mail_window = _mail_window;
		}
	}

	public void CommunityMenuInitialize() {
		reserve_show_mail_id = 0;
	}

	/// <summary>
	/// Also drops the notifier, so it must be registered again before any further events are sent.
	/// </summary>
	public void Hide() {
		gameObject.SetActive(false);
		selector_notifier = null;
		check_list.Clear();
		mail_button_datas.Clear();
	}
	
	/// <summary>
	/// Each mail id must be unique within the array, because Add on the baseline dictionary throws
	/// on a duplicate.
	/// </summary>
	public void ShowMailBox(MailButtonData[] _mail_button_datas, MailBoxType _box_type) {
		box_type = _box_type;

		initial_status_dictionary.Clear();
		mail_button_datas.Clear();
		not_locked_datas.Clear();
		if(null != _mail_button_datas) {
			for (int i = 0; i < _mail_button_datas.Length; ++i) {
				MailButtonData mail_button_data = _mail_button_datas[i];
				mail_button_data.SetCheckState(false);
				mail_button_datas.Add(mail_button_data);

				MailStatusCacheData msc = new MailStatusCacheData(mail_button_data.modifiedMail);
				initial_status_dictionary.Add(msc.MailId, msc);
				if (!mail_button_data.isLocked) {
					not_locked_datas.Add(mail_button_data);
				}
			}
		}

		initialize_show();
	}

	public void ShowMailInbox(MailElement[] _mail_elements) {
		box_type = MailBoxType.Inbox;

		initial_status_dictionary.Clear();
		mail_button_datas.Clear();
		not_locked_datas.Clear();
		if(null != _mail_elements) {
			for (int i = 0; i < _mail_elements.Length; ++i) {
				MailElement mail_button_element = _mail_elements [i];
				MailButtonData mail_button_data = new MailButtonData(mail_button_element);
				mail_button_datas.Add(mail_button_data);

				MailStatusCacheData msc = new MailStatusCacheData(mail_button_element);
				initial_status_dictionary.Add(msc.MailId, msc);
				if (!mail_button_data.isLocked) {
					not_locked_datas.Add(mail_button_data);
				}
			}
		}

		initialize_show();
	}
	public void ShowMailOutbox(OutboxMailElement[] _mail_elements) {
		box_type = MailBoxType.Outbox;

		initial_status_dictionary.Clear();
		mail_button_datas.Clear();
		not_locked_datas.Clear();
		if(null != _mail_elements) {
			for (int i = 0; i < _mail_elements.Length; ++i) {
				OutboxMailElement mail_button_element = _mail_elements [i];
				MailButtonData mail_button_data = new MailButtonData(mail_button_element);
				mail_button_datas.Add(mail_button_data);

				MailStatusCacheData msc = new MailStatusCacheData(mail_button_element);
				initial_status_dictionary.Add(msc.MailId, msc);
				if (!mail_button_data.isLocked) {
					not_locked_datas.Add(mail_button_data);
				}
			}
		}

		initialize_show();
	}

	/// <summary>
	/// Shared tail of the Show methods: reports the unread count, sizes the scroll and moves it to
	/// the first entry, then resets checks and pending changes. Pending changes left from an
	/// earlier box are dropped here without being sent.
	/// </summary>
	private void initialize_show() {
		gameObject.SetActive(true);
		if(null != selector_notifier) {
			int unread_count = calc_unread_count();
			selector_notifier.OnUnreadMailChangeEvent(unread_count);
		}

		item_scroll.SetDataSize(mail_button_datas.Count);
		item_scroll.ForceDataSelect(0);
		scroll_bar.SetVisible(mail_button_datas.Count < SHOW_SCROLLBAR_ITEM_COUNT ? false : true);
		check_list.Clear();
		change_statuses.Clear();

		// Runs last, so the list and scroll are already set up when the reserved mail opens.
		show_reserve_mail_window();
	}

	public void SetEnable(bool _is_enable) {
		item_scroll.SetEnableMove(_is_enable);
		scroll_bar.SetEnable(_is_enable);
		for(int i = 0; i < button_items.Count; ++i) {
			button_items[i].SetEnable(_is_enable);
		}
	}

	public void ReserveShowMailWindow(int _reserve_mail_id) {
		reserve_show_mail_id = _reserve_mail_id;
	}

	/// <summary>
	/// Opens the reserved mail only if it is in the current list; when it isn't found, the
	/// reservation is kept for a later Show.
	/// </summary>
	private bool show_reserve_mail_window() {
		if(reserve_show_mail_id <= 0) {
			return false;
		}

		MailButtonData find_mail_button_data = mail_button_datas.Find((MailButtonData _data) => {
			return _data.mailId == reserve_show_mail_id;
		});
		if(null == find_mail_button_data) {
			return false;
		}

		// Cleared before opening, so the reservation is used once even if opening then fails.
		reserve_show_mail_id = 0;
		return on_select_button_data(find_mail_button_data);
	}

	/// <summary>
	/// Called when the scroll gives a recycled row a data index; unknown rows and out-of-range
	/// indexes, such as those past the end after removals, are ignored.
	/// </summary>
	private void on_item_changed(int _data_number, string _obj_name) {
		if (!mail_list_object_dictionary.ContainsKey(_obj_name)) {
			return;
		}
		if (_data_number < 0 || _data_number >= mail_button_datas.Count) {
			return;
		}

		MailListObject MailListObject = mail_list_object_dictionary[_obj_name];
		MailButtonData data = mail_button_datas[_data_number];
		MailListObject.SetData(data);
	}

	/// <summary>
	/// Returns false while the scroll is moving, so a tap during a drag opens nothing. Otherwise it
	/// opens the mail window for the entry's box type and marks an unread mail read, which is
	/// queued as a pending change.
	/// </summary>
	private bool on_select_button_data(MailButtonData _button_data) {
		if(item_scroll.isScrollMove) {
			return false;
		}

		select_button_data = _button_data;
		if(null == select_button_data) {
			return false;
		}

		if(select_button_data.mailBoxType == MailBoxType.Inbox) {
			if(null == select_button_data.modifiedMail) {
				return false;
			}
			// Inbox mail also gets the status-change callback; outbox mail gets only the finish
			// callback.
			mail_window.ShowMailInbox(select_button_data.inboxMailElement, select_button_data.isChecked, on_mail_window_change_mail_status, on_finish_mail_window);
		}else{
			if(null == select_button_data.outboxMailElement) {
				return false;
			}
			mail_window.ShowMailOutbox(select_button_data.outboxMailElement, select_button_data.isChecked, on_finish_mail_window);
		}

		// Refresh redraws the rows with the new status, and on_change_mail_status records it
		// against the baseline.
		if (select_button_data.Status == MailStatus.Unread){
			select_button_data.ChangeStatus(MailStatus.AlreadyRead);
			item_scroll.Refresh();
			on_change_mail_status(select_button_data);
		}
		if(null != selector_notifier) {
			int unread_count = calc_unread_count();
			selector_notifier.OnUnreadMailChangeEvent(unread_count);
		}

		if(null != selector_notifier) {
			selector_notifier.OnChangeActiveMailWindow(true);
		}
		play_se_enter();

		return true;
	}

	/// <summary>
	/// The row has already flipped the entry's flag; this brings check_list in line with it. Locked
	/// entries are ignored, and no sound plays for them.
	/// </summary>
	private void on_select_check_button(MailButtonData _data) {
		if (_data.isLocked) { return; }

		bool already_check = check_list.Contains(_data);
		if(_data.isChecked && !already_check) {
			check_list.Add(_data);
		}else if(!_data.isChecked && already_check) {
			check_list.Remove(_data);
		}

		if(null != selector_notifier) {
			selector_notifier.OnCheckBoxChangeEvent();
		}
		play_se_select();
	}

	/// <summary>
	/// With true, every entry is added, locked ones included, unlike the row callback, which skips
	/// locked entries.
	/// </summary>
	public void SetAllCheckState(bool _is_check) {
		check_list.Clear();
		for(int i = 0; i < mail_button_datas.Count; ++i) {
			MailButtonData mail_button_data = mail_button_datas[i];
			mail_button_data.SetCheckState(_is_check);
			if(_is_check) {
				check_list.Add(mail_button_data);
			}
		}
		item_scroll.Refresh();
		if(null != selector_notifier) {
			selector_notifier.OnCheckBoxChangeEvent();
		}
	}

	/// <summary>
	/// Applies a change reported by the mail window: it moves the entry into or out of the unlocked
	/// set, updates its status and lock, and drops the entry if the server deleted it.
	/// </summary>
	private void on_mail_window_change_mail_status(int _mail_id, MailStatus _status, bool _is_locked, bool _is_deleted_server) {
		MailButtonData mail_button_data = mail_button_datas.Find((MailButtonData _tmp_data) => {
			return _tmp_data.mailId == _mail_id;
		});
		if(null == mail_button_data) {
			return;
		}

		if (_is_locked) {
			if (not_locked_datas.Contains(mail_button_data)) { not_locked_datas.Remove(mail_button_data); }
		}else{
			if (!not_locked_datas.Contains(mail_button_data)) { not_locked_datas.Add(mail_button_data); }
		}
		mail_button_data.ChangeStatus(_status);
		mail_button_data.ChangeLockStatus(_is_locked);

		// Removing the baseline makes the final on_change_mail_status return early, so a
		// server-side deletion is never queued.
		if(_is_deleted_server && initial_status_dictionary.ContainsKey(_mail_id)) {
			initial_status_dictionary.Remove(_mail_id);
			mail_button_data.SetCheckState(false);
			mail_button_datas.Remove(mail_button_data);
			item_scroll.SetDataSize(mail_button_datas.Count);

			if(null != selector_notifier) {
				selector_notifier.OnChangeMailCount(mailTotalCount);
			}
		}
		item_scroll.Refresh();

		// Writing Replied into the baseline makes it match, so no pending change is queued for it.
		if(_status == MailStatus.Replied && initial_status_dictionary.ContainsKey(_mail_id)) {
			initial_status_dictionary[_mail_id].Status = _status;
		}
		if(null != selector_notifier) {
			selector_notifier.OnCheckBoxChangeEvent();
		}
		
		on_change_mail_status(mail_button_data);
	}

	/// <summary>
	/// Compares Status, Protected and Deleted with the baseline; ItemPopped and Type are not
	/// compared. A difference adds or updates the pending entry, and a match removes it. For
	/// example, marking an unread mail read adds an entry, and setting it back to unread removes
	/// it.
	/// </summary>
	private void on_change_mail_status(MailButtonData _button_data) {
		if(null == _button_data) {
			return;
		}
		if(!initial_status_dictionary.ContainsKey(_button_data.mailId)) {
			return;
		}
		MailStatusCacheData cache = initial_status_dictionary[_button_data.mailId];
		IModifiedMail mod_mail = _button_data.modifiedMail;

		if(cache.Status != mod_mail.Status || cache.Protected != mod_mail.Protected || cache.Deleted != mod_mail.Deleted) {
			int idx = change_statuses.FindIndex((MailStatusCacheData _tmp_cache) => {
				return _tmp_cache.MailId == _button_data.mailId;
			});
			if(idx < 0) {
				MailStatusCacheData new_cache = new MailStatusCacheData(mod_mail);
				change_statuses.Add(new_cache);
			}else{
				change_statuses[idx].ChangeStatus(mod_mail);
			}
		}else{
			int idx = change_statuses.FindIndex((MailStatusCacheData tmp_cache) => {
				return tmp_cache.MailId == _button_data.mailId;
			});
			if(idx >= 0) {
				change_statuses.RemoveAt(idx);
			}
		}
	}

	private void on_finish_mail_window() {
		if(null != selector_notifier) {
			selector_notifier.OnChangeActiveMailWindow(false);
		}
	}

	public void RegisterNotifier(IMailListSelectorNotifier _notifier) {
		selector_notifier = _notifier;
	}

	private int calc_unread_count() {
		int ret = 0;
		for(int i = 0; i < mail_button_datas.Count; ++i) {
			if(mail_button_datas[i].Status == MailStatus.Unread) {
				++ret;
			}
		}
		return ret;
	}

	/// <summary>
	/// True only if at least one unlocked entry exists and every unlocked entry's check flag equals
	/// the target; locked entries are skipped.
	/// </summary>
	public bool IsMatchAllCheckState(bool _target_state) {
		if (not_locked_datas.Count <= 0) { return false; }
		if(mail_button_datas.Count <= 0) { return false; }

		for(int i = 0; i < mail_button_datas.Count; ++i) {
			MailButtonData data = mail_button_datas[i];
			if (data.isLocked) { continue; }

			if(_target_state != data.isChecked) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Stops at the first checked, unlocked inbox entry that can give an item.
	/// </summary>
	public bool HasCanGetItemCheckMail() {
		if (box_type == MailBoxType.Outbox) {
			return false;
		}

		if (check_list.Count <= 0) {
			return false;
		}
		foreach (MailButtonData data in check_list) {
			if (data.isLocked) { continue; }
			if(data.canGetItem) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Each checked unread mail is marked read and queued as a pending change, and then all are
	/// unchecked; nothing is sent from here.
	/// </summary>
	public void CheckMailChangeAlreadyReadStatus() {
		foreach (MailButtonData data in check_list) {
			if (data.Status == MailStatus.Unread) {
				data.ChangeStatus(MailStatus.AlreadyRead);
				on_change_mail_status(data);
			}
			data.SetCheckState(false);
		}
		check_list.Clear();
		item_scroll.Refresh();
		if(null != selector_notifier) {
			selector_notifier.OnCheckBoxChangeEvent();
		}
		if(null != selector_notifier) {
			int unread_count = calc_unread_count();
			selector_notifier.OnUnreadMailChangeEvent(unread_count);
		}
	}

	public void CheckMailDelete() {
		foreach (MailButtonData data in check_list) {
			// Only unlocked mail is marked deleted, dropped from the list and recorded as a
			// pending change to send; locked mail stays listed and unchanged.
			if (!data.isLocked) {
				data.ChangeDeleteStatus();
				on_change_mail_status(data);
				mail_button_datas.Remove(data);
				not_locked_datas.Remove (data);
			}
			data.SetCheckState(false);
		}
		check_list.Clear();
		// After the removals, the scroll is resized and the scroll-bar rule reapplied, and then
		// the pending changes, deletions included, are sent.
		item_scroll.SetDataSize(mail_button_datas.Count);
		item_scroll.Refresh();
		scroll_bar.SetVisible(mail_button_datas.Count < SHOW_SCROLLBAR_ITEM_COUNT ? false : true);
		if(null != selector_notifier) {
			selector_notifier.OnCheckBoxChangeEvent();
		}
		if(null != selector_notifier) {
			int unread_count = calc_unread_count();
			selector_notifier.OnUnreadMailChangeEvent(unread_count);
		}

		SendUpdateMailRequest();
	}

	public bool IsNotificationStoredMailPeriodSoon() {
		for (int i = 0; i < mail_button_datas.Count; ++i) {
			if (mail_button_datas[i].IsNotificationStoredPeriodSoon()) {
				return true;
			}
		}

		return false;
	}

	public bool IsNotificationItemGetPeriodSoon() {
		if (box_type == MailBoxType.Outbox) { return false; }

		for (int i = 0; i < mail_button_datas.Count; ++i) {
			if (mail_button_datas[i].IsNotificationItemGetPeriodSoon()) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// With a limit of 50 and a difference of 5, 45 or more entries give true and 44 give false.
	/// </summary>
	public bool IsNotificationMailCountMaxSoon() {
		if (box_type == MailBoxType.Outbox) { return false; }

		int max_count = 50;
		if (max_count - this.mailTotalCount <= NOTIFICATION_MAIL_COUNT_DIFF) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Adds the TaldavexCredit of each checked entry that can give an item to the current amount
	/// and reports whether the sum passes 999999999. For example, 999999000 plus 2000 gives
	/// 1000001000, so the loop stops and the result is true.
	/// </summary>
	public bool IsGetItemOverflowTaldavexCredit() {
		if (box_type == MailBoxType.Outbox) { return false; }

		long last = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit;
		foreach (MailButtonData data in check_list) {
			try {
				if(!data.canGetItem) {
					continue;
				}
				// checked makes a long overflow throw; the catch then sets the sum above the cap,
				// so the method returns true.
				last = checked(last + data.inboxMailElement.TaldavexCredit);
				if (last > 999999999L) {
					break;
				}
			} catch {
				last = 1000000000L;
				break;
			}
		}

		if(last > 999999999L) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sends all pending changes in one request, and returns false without sending when none are
	/// pending.
	/// </summary>
	public bool SendUpdateMailRequest() {
		if(change_statuses.Count <= 0) {
			return false;
		}

		bool ret = SingletonDeletable<MailCommManager>.Instance.UpdateMailRequest(box_type, change_statuses.ToArray(), receive_update_mail);
		
		if(ret) {
			selector_notifier.OnConnection(MailCommandType.Update, true);
		}

		return ret;
	}

	/// <summary>
	/// A missing or unreadable response drops the pending changes and leaves the baseline
	/// unchanged. On success, each pending entry is copied into its baseline, so later comparisons
	/// use the state the server accepted.
	/// </summary>
	private void receive_update_mail(MailRes _res_packet) {
        selector_notifier.OnConnection(MailCommandType.Update, false);
		if (_res_packet == null) {
			change_statuses.Clear();
			return;
		}
		UpdateMailRes res = _res_packet.CreateMailPacket<UpdateMailRes>();
		if(null == res) {
			change_statuses.Clear();
			return;
		}

		if(res.Result == UpdateMailRes.ResultCode.Success) {
			for(int i = 0; i < change_statuses.Count; ++i) {
				MailStatusCacheData cache = change_statuses[i];
				if(initial_status_dictionary.ContainsKey(cache.MailId)) {
					initial_status_dictionary[cache.MailId].ChangeStatus(cache);
				}
			}
		}

		change_statuses.Clear();
	}

	/// <summary>
	/// When no checked entry can give an item, this falls back to marking the checked mail read and
	/// returns false without a request.
	/// </summary>
	public bool SendGetItemMailsRequest() {
		List<int> mail_ids = new List<int>();
		foreach (MailButtonData data in check_list) {
			if(data.canGetItem) {
				mail_ids.Add(data.mailId);
			}
		}
		if(mail_ids.Count <= 0) {
			CheckMailChangeAlreadyReadStatus();
			return false;
		}

		bool ret = SingletonDeletable<MailCommManager>.Instance.GetMailGoodsRequest(mail_ids.ToArray(), receive_get_item_mails);
		
		if(ret) {
			selector_notifier.OnConnection(MailCommandType.GetGoods, true);
		}

		return ret;
	}

	/// <summary>
	/// On any readable response, checked unread mail is marked read and unchecked, but item status
	/// changes only on success. The connection state stays on until the message box finishes
	/// without continuing.
	/// </summary>
	private void receive_get_item_mails(MailRes _res_packet) {
		if (_res_packet == null) {
            selector_notifier.OnConnection(MailCommandType.GetGoods, false);
			return;
		}
		GetMailGoodsRes res = _res_packet.CreateMailPacket<GetMailGoodsRes>();
		if(null == res) {
            selector_notifier.OnConnection(MailCommandType.GetGoods, false);
			return;
		}
		bool update_status = (res.Result == GetMailGoodsRes.ResultCode.Success);
		foreach (MailButtonData data in check_list) {
			if(update_status && data.canGetItem) {
				data.ChangeItemGetStatus();
			}
			if(data.Status == MailStatus.Unread) {
				data.ChangeStatus(MailStatus.AlreadyRead);
				on_change_mail_status(data);
			}
			data.SetCheckState(false);
		}
		check_list.Clear();
		item_scroll.Refresh();
		if(null != selector_notifier) {
			selector_notifier.OnCheckBoxChangeEvent();
		}
		if(null != selector_notifier) {
			int unread_count = calc_unread_count();
			selector_notifier.OnUnreadMailChangeEvent(unread_count);
		}

		CommunityMessageBox.ShowMailItemGetFinish(res, true, on_finish_message_box_get_item_mails);
	}

    /// <summary>
    /// Ends the connection state only when the message box reports no continuation.
    /// </summary>
    private void on_finish_message_box_get_item_mails(bool _is_continue)
    {
        play_se_enter();
        if(!_is_continue)
        {
            selector_notifier.OnConnection(MailCommandType.GetGoods, false);
        }
    }

    private void play_se_enter() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
	private void play_se_select() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
	}
}
