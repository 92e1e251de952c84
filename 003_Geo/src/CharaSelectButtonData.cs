/// <summary>
/// Maps a slot number to a button state and stores both. Negative numbers give NONE, numbers at or
/// above the account's slot count give LOCK, slots with no param or playerId 0 give CHARA_NEW, and
/// the rest give CHARA_HAVE; for example, with 3 slots, number 3 is LOCK. charaParam looks the slot
/// up in CharaParamManager on every access.
/// </summary>
public class CharaSelectButtonData
{
	public int dataNumber
	{
		get;
		private set;
	}
	public CharaSelectEvent.SlotBtnState buttonState
	{
		get;
		private set;
	}
	public CharaParam charaParam
	{
		get
		{
			return SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.GetParam(this.dataNumber);
		}
	}
	public CharaSelectButtonData(int _data_number)
	{
		this.dataNumber = _data_number;
		this.buttonState = CharaSelectEvent.SlotBtnState.NONE;
		this.Refresh();
	}
	public void Refresh(int _data_number)
	{
		this.dataNumber = _data_number;
		this.Refresh();
	}
	public void Refresh()
	{
		this.buttonState = CharaSelectButtonData.ButtonState(this.dataNumber);
	}
	public static CharaSelectEvent.SlotBtnState ButtonState(int _data_number)
	{
		if (_data_number < 0)
		{
			return CharaSelectEvent.SlotBtnState.NONE;
		}
		// This check comes before the param lookup, so slots past the account limit read as locked
		// even if a param exists for them.
		if (_data_number >= Singleton<AccountManager>.Instance.charaSlotCnt)
		{
			return CharaSelectEvent.SlotBtnState.LOCK;
		}
		CharaParam param = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.GetParam(_data_number);
		if (param == null || param.playerId == 0)
		{
			return CharaSelectEvent.SlotBtnState.CHARA_NEW;
		}
		return CharaSelectEvent.SlotBtnState.CHARA_HAVE;
	}
}
