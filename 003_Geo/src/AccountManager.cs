/*
 * Keeps the user's character slot count and orb balance. RefreshVirtualMoney fetches the balance
 * from the orb shop, and on_get_virtual_money runs before the caller's callback: it stores a
 * non-negative result locally or reloads the saved value when the result is negative, then updates
 * the orb text.
 */
using System;

/**
 * ユーザーのステータス管理用
 */
public class AccountManager : Singleton<AccountManager> {
	public int charaSlotCnt { get; private set; }
	public int virtualMoney { get; private set; }

	/**
	 * 所持オーブは0かどうか
	 */
	public bool isEmptyVirtualMoney { get { return 0 == virtualMoney; } }

	/**
	 * キャラスロットを追加する
	 */
	public void AddCharaSlot(int _value) {
		charaSlotCnt += _value;
	}

	/**
	 * キャラスロットの設定
	 */
	public void SetCharaSlot(int _value) {
		charaSlotCnt = _value;
	}

	/**
	 * 所持オーブを追加する
	 */
	public void AddVirtualMoney(int _value) {
		virtualMoney += _value;
		// The balance bottoms out at zero, so 5 plus -8 leaves 0.
		if(virtualMoney < 0) {
			virtualMoney = 0;
		}
	}

	/**
	 * 所持オーブを更新
	*/
	public void RefreshVirtualMoney(Action<int> _callback) {
		OrbShopManager.Instance.GetOrb((Action<int>)on_get_virtual_money + _callback);
	}
	private void on_get_virtual_money(int _current_virtual_money) {
		if(_current_virtual_money >= 0) {
			virtualMoney = _current_virtual_money;
			//ローカルへの保存
			PlayerPrefsManager.Instance.SaveUserOrb(virtualMoney);
		} else {
			virtualMoney = PlayerPrefsManager.Instance.GetUserOrb();
		}
		//オーブ数字の表示更新
		OrbTextManager.Instance.SetOrbText(virtualMoney);
	}
}
