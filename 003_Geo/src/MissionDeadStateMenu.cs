/*
 * Dying-state menu for missions with two choices, respawn restart and course recovery, both
 * confirmed with the same ConfirmDeadMessage text. The table goes to ChoiceDeadStateMenu with the
 * prefabs and a false flag.
 */
using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// ミッション中の瀕死メニュー. リスポンでの再開と、失敗時の生還を選べる.
/// </summary>
public class MissionDeadStateMenu : ChoiceDeadStateMenu
{
	private static readonly ButtonSetting[] BUTTONS = {
		new ButtonSetting( WordsAndText.MenuTextID.RestartRespawn, WordsAndText.MenuTextID.ConfirmDeadMessage, RecoveryType.RespawnRecovery ),
		new ButtonSetting( WordsAndText.MenuTextID.UseRecoverCourse, WordsAndText.MenuTextID.ConfirmDeadMessage, RecoveryType.CouseRecovery ),
	};

	public MissionDeadStateMenu( GameObject _menu_prefab, GameObject _fade_prefab ) : base( _menu_prefab, _fade_prefab, false, BUTTONS )
	{
	}

	public override DeadStateMenuType MenuType { get { return DeadStateMenuType.Mission; } }
}
