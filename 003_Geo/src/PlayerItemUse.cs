/*
 * Runs a player's item use. It looks up the item master, plays the matching drink or use motion,
 * and on motion success may send a use request to the inventory comm manager, either by master id
 * or by unique id. request_id_type marks a use in progress from the Use call until a MotionEnd
 * clears it. For the own player, a stored end callback resets the item use button. SetReferences
 * must run before any use, and SceneInitalize clears leftover request state.
 */
using ActionControl;
using Geo.Common;
using UnityEngine;

public class PlayerItemUse : IPlayerItemUse, IPlayerOperationUnit
{
	public delegate void CallbackUseItemEnd();

	private enum ItemIDType
	{
		None,
		MasterID,
		UniqueID
	}

	private readonly PlayerController player_controller;

	/// <summary>
	/// When false, successful uses still play their motion but send no inventory request.
	/// </summary>
	private readonly bool is_send_useitemreq;

	private IPlayerFieldAction field_action;

	private IActCtrlsManager act_ctrls_manager;

	private ItemMasterData master_data;

	private long use_unique_id;

	private int use_master_id;

	private PlayerItemUse.CallbackUseItemEnd callback_use_item_end;

	/// <summary>
	/// None means idle. Any other value also chooses which request is sent on success.
	/// </summary>
	private PlayerItemUse.ItemIDType request_id_type;

	public bool isItemUsing
	{
		get
		{
			return this.request_id_type != PlayerItemUse.ItemIDType.None;
		}
	}

	public OperationUnitType OperationUnitType
	{
		get
		{
			return OperationUnitType.PlayerItemUse;
		}
	}

	public bool IsPublic
	{
		get
		{
			return true;
		}
	}

	public PlayerItemUse(PlayerController _player_controller, bool _is_send_useitemreq)
	{
		this.player_controller = _player_controller;
		this.is_send_useitemreq = _is_send_useitemreq;
	}

	public void SetReferences()
	{
		this.field_action = this.player_controller.GetOperationUnit<IPlayerFieldAction>(OperationUnitType.PlayerFieldAction);
		this.act_ctrls_manager = this.player_controller.GetOperationUnit<IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
	}

	public void SceneInitalize()
	{
		this.use_unique_id = 0L;
		this.use_master_id = 0;
		this.master_data = null;
		this.callback_use_item_end = null;
		this.request_id_type = PlayerItemUse.ItemIDType.None;
	}

	/// <summary>
	/// Refused while any action runs. The unique id is resolved to its master id through the
	/// inventory; an unknown id returns UNDEFINED before request_id_type is set, so no use starts.
	/// </summary>
	public ACTIONS UseItemUniqueID(long _use_unique_id)
	{
		if (this.act_ctrls_manager.isActionRunning)
		{
			return ACTIONS.UNDEFINED;
		}
		this.use_unique_id = _use_unique_id;
		if (this.player_controller.isOwnPlayer)
		{
			this.callback_use_item_end = new PlayerItemUse.CallbackUseItemEnd(SingletonMonoBehaviour<ItemMenuManager>.Instance.TryResetItemUseButton);
		}
		InventoryItemParameter inventoryItemParameter = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem(GameParameter.InventoryType.Item, _use_unique_id);
		if (inventoryItemParameter == null)
		{
			return ACTIONS.UNDEFINED;
		}
		this.request_id_type = PlayerItemUse.ItemIDType.UniqueID;
		ACTIONS result = this.item_use(inventoryItemParameter.masterID);
		return result;
	}

	/// <summary>
	/// Clears the unique id so that only use_master_id identifies this request.
	/// </summary>
	public ACTIONS UseItemMasterID(int _master_id)
	{
		if (this.act_ctrls_manager.isActionRunning)
		{
			return ACTIONS.UNDEFINED;
		}
		this.use_unique_id = 0L;
		if (this.player_controller.isOwnPlayer)
		{
			this.callback_use_item_end = new PlayerItemUse.CallbackUseItemEnd(SingletonMonoBehaviour<ItemMenuManager>.Instance.TryResetItemUseButton);
		}
		this.request_id_type = PlayerItemUse.ItemIDType.MasterID;
		this.use_master_id = _master_id;
		ACTIONS result = this.item_use(_master_id);
		return result;
	}

	/// <summary>
	/// Returns the motion action played, or UNDEFINED. A motion id with no mapped action skips the
	/// animation and reports MotionEnd at once, ending the use without sending any request.
	/// </summary>
	private ACTIONS item_use(int _master_id)
	{
		this.master_data = Singleton<ItemMasterDataManager>.Instance.Find(_master_id);
		if (this.master_data == null)
		{
			return ACTIONS.UNDEFINED;
		}
		ACTIONS actions = this.convert_action_type((ItemUseMotionId)this.master_data.MotionID);
		if (actions != ACTIONS.UNDEFINED)
		{
			this.field_action.PlayMotion(actions, new PlayerFieldAction.CallbackMotionEnd(this.callback_item_use));
		}
		else
		{
			this.callback_item_use(PlayerGeneralMotionState.MotionEnd);
		}
		return actions;
	}

	/// <summary>
	/// ActionSuccess sends at most one request, because master_data is cleared on the first success
	/// and later successes return early. MotionEnd ends the use and fires the end callback once
	/// before dropping it.
	/// </summary>
	private void callback_item_use(PlayerGeneralMotionState _state)
	{
		switch (_state)
		{
		case PlayerGeneralMotionState.ActionSuccess:
			if (this.master_data == null)
			{
				return;
			}
			this.master_data = null;
			if (!this.is_send_useitemreq)
			{
				break;
			}
			switch (this.request_id_type)
			{
			case PlayerItemUse.ItemIDType.MasterID:
				SingletonDeletable<InventoryCommManager>.Instance.UseItemMasterIDReq(this.use_master_id, this.player_controller.FieldObjectId);
				break;
			case PlayerItemUse.ItemIDType.UniqueID:
				SingletonDeletable<InventoryCommManager>.Instance.UseItemUniqueIDReq(this.use_unique_id, this.player_controller.FieldObjectId, null);
				break;
			}
			break;
		case PlayerGeneralMotionState.MotionEnd:
			this.request_id_type = PlayerItemUse.ItemIDType.None;
			if (this.callback_use_item_end != null)
			{
				this.callback_use_item_end();
				this.callback_use_item_end = null;
			}
			break;
		}
	}

	/// <summary>
	/// Only ItemDrink and ItemUse have motions; every other id maps to UNDEFINED.
	/// </summary>
	private ACTIONS convert_action_type(ItemUseMotionId _item_motion_id)
	{
		switch (_item_motion_id)
		{
		case ItemUseMotionId.ItemDrink:
			return ACTIONS.ITEM_DRINK;
		case ItemUseMotionId.ItemUse:
			return ACTIONS.ITEM_USE;
		default:
			return ACTIONS.UNDEFINED;
		}
	}
}
