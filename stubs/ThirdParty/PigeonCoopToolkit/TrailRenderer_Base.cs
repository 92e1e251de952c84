// Stand-in for PigeonCoopToolkit (the trail-renderer library the client names): the trail
// component, holding its data, camera and emit state. The stand-in draws nothing.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRenderer_Base : MonoBehaviour
	{
		public TrailRendererData TrailData = new TrailRendererData();

		public Camera EffectCamera;

		/// <summary>Whether new trail points are laid down.</summary>
		public bool Emit;

		private bool update_enabled = true;

		/// <summary>Pauses (false) or resumes (true) the trail's update.</summary>
		public void SetEnableUpdate(bool enable)
		{
			update_enabled = enable;
		}
	}
}
