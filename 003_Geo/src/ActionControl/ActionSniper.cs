using UnityEngine;

namespace ActionControl
{
  /// <summary>
  /// Sniper gun action: state setup, normal shot and unique action as ActionGun gives them.
  /// </summary>
  public class ActionSniper : ActionGun {

    public ActionSniper(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, IArmsController _arms) : base(_info, _input, _action, _player, _arms) {
	}

	public override void InitState () {
		base.InitState ();
	}

	/// 各武器特有のアクションはここに書く
	public override void ActionGunsUnique() {
		base.ActionGunsUnique ();
	}
	}
}
