/*
 * Gun action that reuses ActionGun's setup and unique-action handling unchanged, and defines no
 * normal-shot behaviour of its own.
 */
using UnityEngine;

namespace ActionControl
{
  public class ActionBluster : ActionGun {

    /// <summary>
    /// Passes every dependency to ActionGun unchanged.
    /// </summary>
    public ActionBluster(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, IArmsController _arms) : base(_info, _input, _action, _player, _arms) {
	}

	public override void InitState () {
		base.InitState ();
	}

	/// 各武器の射撃はここに書く
	public override void ActionShotNormal() {
	}
    
	/// 各武器特有のアクションはここに書く
	public override void ActionGunsUnique() {
		base.ActionGunsUnique ();
	}
	}
}
