// Stand-in for UnityStandardAssets.ImageEffects (the engine's standard image-effect scripts the
// client names): the sepia tone camera effect, holding its shader. It renders nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class SepiaTone : MonoBehaviour
	{
		public Shader shader;
	}
}
