/*
 * Keeps every live OrbText and pushes virtual money, visibility and button state to all of them.
 * Negative money is written as empty text, which makes each orb turn on its error image.
 */
using System.Collections.Generic;

public class OrbTextManager : Singleton<OrbTextManager>
{
	private List<OrbText> orb_text_list;

	public OrbTextManager()
	{
		orb_text_list = new List<OrbText>();
	}

	public void Update()
	{
	}

	/// <summary>
	/// Duplicate entries are ignored. A new entry is filled at once with the account's current
	/// virtual money, so it never starts blank.
	/// </summary>
	public void EntryOrbTextObject(OrbText _object)
	{
		if (orb_text_list.Find((OrbText x) => x == _object) == null)
		{
			orb_text_list.Add(_object);
			SetOrbText(Singleton<AccountManager>.Instance.virtualMoney, _object);
		}
	}

	public void RemoveOrbTextObject(OrbText _object)
	{
		orb_text_list.Remove(_object);
	}

	/// <summary>
	/// Writes the amount as a plain number to each registered orb; for example, 1500 becomes
	/// "1500".
	/// </summary>
	public void SetOrbText(int _virtual_money)
	{
		int count = orb_text_list.Count;
		for (int i = 0; i < count; i++)
		{
			if (_virtual_money >= 0)
			{
				orb_text_list[i].SetOrbText(_virtual_money.ToString());
			}
			else
			{
				orb_text_list[i].SetOrbText(string.Empty);
			}
		}
	}

	private void SetOrbText(int _virtual_money, OrbText _object)
	{
		if (_virtual_money >= 0)
		{
			_object.SetOrbText(_virtual_money.ToString());
		}
		else
		{
			_object.SetOrbText(string.Empty);
		}
	}

	public void SetVisible(bool _enable)
	{
		int count = orb_text_list.Count;
		for (int i = 0; i < count; i++)
		{
			orb_text_list[i].SetVisible(_enable);
		}
	}

	public void SetActiveButton(bool _enable)
	{
		int count = orb_text_list.Count;
		for (int i = 0; i < count; i++)
		{
			orb_text_list[i].SetActiveButton(_enable);
		}
	}

	public void SetLockButton(bool _enable)
	{
		int count = orb_text_list.Count;
		for (int i = 0; i < count; i++)
		{
			orb_text_list[i].SetLockButton(_enable);
		}
	}
}
