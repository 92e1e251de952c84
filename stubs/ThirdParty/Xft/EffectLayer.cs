// Stand-in for Xft (the Xffect particle-effect library the client names): one layer of an effect,
// holding the emitter sizes the client scales.
using UnityEngine;

namespace Xft
{
	public class EffectLayer : MonoBehaviour
	{
		public float OriSpeed;
		public float Radius;
		public Vector3 BoxSize;
		public float ConeSize;
		public float DecalSize;
		public float MaxScaleCalue;
		public float MaxScaleValueY;
		public float CircleRadiusMin;
		public float OriScaleXMin;
		public float OriScaleYMin;
		public float OriScaleXMax;
		public float OriScaleYMax;

		/// <summary>Billboard rotation set through XffectComponent.SetRotation.</summary>
		public float RotationAngle;
	}
}
