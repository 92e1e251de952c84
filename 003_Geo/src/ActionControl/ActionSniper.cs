using UnityEngine;

namespace ActionControl
{
  /// <summary>
  /// Sniper gun action: a normal shot with one blowback; state setup and unique action as ActionGun
  /// gives them.
  /// </summary>
  public class ActionSniper : ActionGun {

    public ActionSniper(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, IArmsController _arms) : base(_info, _input, _action, _player, _arms) {
	}

	/// <summary>
	/// Set once the blowback motion of the normal shot has played, so one shot plays it once.
	/// </summary>
	private bool is_done_blowback = false;

	public override void InitState () {
		base.InitState ();
		is_done_blowback = false;
	}

	/// <summary>
	/// Normal shot: the bullet leaves as the action starts (ActCtrlsManager's ACTION_SHOOT); here the
	/// gun plays its blowback motion once and the action may end with its motion.
	/// </summary>
	public override void ActionShotNormal() {
		if (!is_done_blowback) {
			armsController.PlayBlowBackShootMotion();
			is_done_blowback = true;
		}
		enableActionEnd = true;
	}

	/// 各武器特有のアクションはここに書く
	public override void ActionGunsUnique() {
		base.ActionGunsUnique ();
	}
	}
}
