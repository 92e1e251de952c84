// Stand-in for PigeonCoopToolkit (the trail-renderer library the client names): the look of a
// trail as the client sets it.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRendererData
	{
		public AnimationCurve SizeOverLife = new AnimationCurve();
		public Gradient ColorOverLife = new Gradient();
		public Material TrailMaterial;
	}
}
