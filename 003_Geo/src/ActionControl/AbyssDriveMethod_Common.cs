/*
 * Gives abyss drives that have no dedicated method class a default update, which only runs the
 * base class's separated-motion shifting on each AbyssDriveUpdate call.
 */
using UnityEngine;
using Geo.Common;

namespace ActionControl
{
	/// <summary>
	/// 固有クラスを持たないアビスドライブのコモンクラス
	/// </summary>
	public class AbyssDriveMethod_Common : AbyssDriveMethodBase
	{
		/// <summary>
		/// 初期化
		/// </summary>
		public AbyssDriveMethod_Common(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
		: base(_info, _input, _action, _player, _arms)
		{}

		/// <summary>
		/// アビスドライブをプレイヤー側に反映させる
		/// </summary>
		public override void AbyssDriveUpdate()
		{
			separate_motion_shifter();
		}
	}
}
