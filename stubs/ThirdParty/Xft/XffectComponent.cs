// Stand-in for Xft (the Xffect particle-effect library the client names): the effect component,
// holding its layers and camera. The stand-in draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Xft
{
	public class XffectComponent : MonoBehaviour
	{
		public Camera MyCamera;

		public List<EffectLayer> EffectLayerList = new List<EffectLayer>();

		/// <summary>Gathers the effect's layers from its children.</summary>
		public void Initialize()
		{
			EffectLayerList = new List<EffectLayer>(GetComponentsInChildren<EffectLayer>(true));
		}

		/// <summary>Starts the effect; nothing is drawn.</summary>
		public void Active()
		{
		}

		/// <summary>Stops the effect; nothing is drawn.</summary>
		public void DeActive()
		{
		}

		/// <summary>Sets the billboard rotation of the named layer.</summary>
		public void SetRotation(float angle, string layerName)
		{
			foreach(EffectLayer layer in EffectLayerList)
			{
				if(layer.name == layerName) layer.RotationAngle = angle;
			}
		}
	}
}
