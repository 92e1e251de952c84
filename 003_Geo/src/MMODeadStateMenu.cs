/*
 * Dying-state menu for the field with two choices, recovery point or coin recovery. Each
 * ButtonSetting pairs a button text and a message text with a RecoveryType, and the table goes to
 * ChoiceDeadStateMenu with the prefabs.
 */
using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// フィールド(MMO)の瀕死メニュー. 回復ポイントでの生還と、購入による生還を選べる.
/// </summary>
public class MMODeadStateMenu : ChoiceDeadStateMenu
{
	private static readonly ButtonSetting[] BUTTONS = {
		new ButtonSetting( WordsAndText.MenuTextID.UseRecoverPoint, WordsAndText.MenuTextID.RecoverPointMessage, RecoveryType.PointRecovery ),
		new ButtonSetting( WordsAndText.MenuTextID.UseRecoverCoint, WordsAndText.MenuTextID.RecoverCointMessage, RecoveryType.CointRecovery ),
	};

	/// <summary>
	/// Passes true as the third base argument, where the mission and order menus pass false.
	/// </summary>
	public MMODeadStateMenu( GameObject _menu_prefab, GameObject _fade_prefab ) : base( _menu_prefab, _fade_prefab, true, BUTTONS )
	{
	}

	public override DeadStateMenuType MenuType { get { return DeadStateMenuType.MMO; } }
}
