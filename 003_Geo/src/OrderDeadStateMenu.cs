/*
 * Dying-state menu for orders with two choices, recovery point or retirement. Retiring maps to
 * RecoveryType.ConfirmedDead with the order retire message, and the table goes to
 * ChoiceDeadStateMenu with the prefabs and a false flag.
 */
using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// オーダー中の瀕死メニュー. 回復ポイントでの生還と、オーダーのリタイアを選べる.
/// </summary>
public class OrderDeadStateMenu : ChoiceDeadStateMenu
{
	private static readonly ButtonSetting[] BUTTONS = {
		new ButtonSetting( WordsAndText.MenuTextID.UseRecoverPoint, WordsAndText.MenuTextID.RecoverPointMessage, RecoveryType.PointRecovery ),
		new ButtonSetting( WordsAndText.MenuTextID.ToRetire, WordsAndText.MenuTextID.OrderRetireMessage, RecoveryType.ConfirmedDead ),
	};

	public OrderDeadStateMenu( GameObject _menu_prefab, GameObject _fade_prefab ) : base( _menu_prefab, _fade_prefab, false, BUTTONS )
	{
	}

	public override DeadStateMenuType MenuType { get { return DeadStateMenuType.Order; } }
}
