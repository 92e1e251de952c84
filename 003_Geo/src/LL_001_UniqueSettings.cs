/*
 * Gives LL-001 a stretched shadow between its shadow_node1 and shadow_node2 children. If the
 * shadow manager, either node or the created shadow is missing, it returns without attaching
 * anything.
 */
using UnityEngine;

public class LL_001_UniqueSettings : MonoBehaviour
{
	private const float SHOW_SHADOW_HIGHT_LIMIT = 2000.0f;

	public static void Setting(EnemyController _controller)
	{
		if(!ShadowManager.IsEntityInstance)
		{
			return;
		}
		
		Transform shadow1 = _controller.FindChildTransform("shadow_node1");
		
		if(null == shadow1)
		{
			return;
		}

		Transform shadow2 = _controller.FindChildTransform("shadow_node2");
		
		if(null == shadow2)
		{
			return;
		}

		GameObject shadow = ShadowManager.Instance.CreateShadow();

		if(null == shadow)
		{
			return;
		}

		// The projector sits on the first node, so that node's position is one end of the stretch.
		FlexibleShadowProjector projector = shadow1.gameObject.GetComponentWithAdd<FlexibleShadowProjector>();
		projector.SetSecondNode(shadow2);
		projector.SetControllTransform(shadow.transform, SHOW_SHADOW_HIGHT_LIMIT, new Vector3(4.0f, 1.0f, 4.0f));
	}
}
