using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using UnityEngine;
using Xunit;

// The own player in the field and the server's events about it, through the client's listener:
// the recoveries from the dead state, a buff.
public class RecoveryAndBuffTests
{
	private const int MAX_FRAMES = 60 * 60;
	private const int PLAYER_ID = 7;

	// The own player, dead and out of control, is revived by the server's respawn or point
	// recovery: alive, its dead state ended, its HP the one the recovery gives, the sub-menu button
	// and control back in its hands. A respawn puts it where the server says; a point recovery
	// revives it where it lies. The engine stand-in has no ground (physics answers nothing there),
	// so the player, held against the floor, sinks: its place is read on the ground plane.
	[Theory]
	[InlineData(RecoveryType.RespawnRecovery, true)]
	[InlineData(RecoveryType.PointRecovery, false)]
	public void Recovery_RevivesTheDeadOwnPlayer(RecoveryType _type, bool _moved)
	{
		FieldStartTests.motions("DAMG_Death", "DAMG_Death_Loop", "DAMG_Recovery");	// death and recovery
		PlayerController player = FieldStartTests.own_player_in_field(PLAYER_ID, OptionsAndChatTests.sub_menu);
		CommonButton menu_button = GameObject.Find("UGuiRoot/Canvas/SubMenu/MenuIcon").GetComponent<CommonButton>();
		Vector3 lying = player.Position;
		FieldStartTests.server_event(new DeadEvent(FieldObjectType.Player, new[] { PLAYER_ID }));
		EngineHost.Frames(10);
		Assert.True(player.IsDead);
		Assert.False(player.isEnabledControl);
		Assert.True(menu_button.isDeactive);

		FieldStartTests.server_event(new RecoveryEvent(player.FieldObjectId, _type, 120, new Vector3Bridge(100f, 0f, 200f), 90f));
		EngineHost.Frames(10);
		Assert.False(player.IsDead);
		Assert.Null(player.GetOperationUnit<IDeadStateController>(OperationUnitType.DeadStateController));
		Assert.Equal(120, SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentHP);
		Assert.True(menu_button.isResponse);
		Assert.Equal(_moved ? new Vector2(100f, 200f) : new Vector2(lying.x, lying.z), new Vector2(player.Position.x, player.Position.z));
		// Control comes back once the recovery motion, queued after the death loop's, has played.
		for (int i = 0; i < MAX_FRAMES && !player.isEnabledControl; i++) EngineHost.Frame();
		Assert.True(player.isEnabledControl);
	}

	// A buff the server puts on the own player is shown among its buffs and ends when its time is
	// out.
	[Fact]
	public void Buff_OnTheOwnPlayerIsAppliedAndExpires()
	{
		PlayerController player = FieldStartTests.own_player_in_field(PLAYER_ID);
		PlayerStatusManager status = SingletonMonoBehaviour<PlayerStatusManager>.Instance;
		Assert.Null(status.GetBuffParamWithStartTimeNum(0));

		FieldStartTests.server_event(new BuffEvent(player.FieldObjectId, new ModifiedBuff(1, 1f)));
		EngineHost.Frames(2);
		Assert.Equal(1, status.GetBuffParamWithStartTimeNum(0).buffType);

		EngineHost.Frames(60);
		Assert.Null(status.GetBuffParamWithStartTimeNum(0));
	}
}
