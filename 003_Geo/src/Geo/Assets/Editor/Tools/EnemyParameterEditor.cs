/*
 * Forwards Unity's Awake and Update, plus PlayerAction, to static Action hooks that other code
 * assigns. Because the hooks are static, every instance shares them, and a hook that is not set is
 * skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Geo.Assets.Editor.Tools
{
	public class EnemyParameterEditor : MonoBehaviour {
		public static Action OnAwakeEvent;
		public static Action OnUpdateEvent;
		public static Action OnPlayAction;

		public EnemyParameterEditor()
		{
		}

		/* Unity event functions
		 * ***********************************************************************/
		public void Awake()
		{
			if (null != OnAwakeEvent) {
				OnAwakeEvent ();
			}
		}

		public void Update()
		{
			if (null != OnUpdateEvent) {
				OnUpdateEvent ();
			}
		}

		public void PlayerAction()
		{
			if (null != OnPlayAction) {
				OnPlayAction ();
			}
		}
	}
}
