// Stand-in for UnityStandardAssets.ImageEffects (the engine's standard image-effect scripts the
// client names): the optimized bloom camera effect, holding its settings. It renders nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
		public float threshold;
		public float intensity;
		public float blurSize;
		public int blurIterations;
		public Shader fastBloomShader;
	}
}
