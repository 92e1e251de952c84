/*
 * Every LateUpdate, sizes own_rect to target_rect's sizeDelta minus margin.
 */
using UnityEngine;

public class UIRectTuning : MonoBehaviour {

	[SerializeField]
	private RectTransform own_rect;

	[SerializeField]
	private RectTransform target_rect;

	[SerializeField]
	private Vector2 margin = Vector2.zero;

	void LateUpdate ()
	{
		if( null == own_rect || null == target_rect)
		{
			return ;
		}

		Vector2 own = own_rect.sizeDelta;
		Vector2 target = target_rect.sizeDelta;
		// For example, target (400,300) with margin (20,10) gives (380,290).
		target -= margin;

		// Nothing is written when the size already matches.
		if(own.x == target.x && own.y == target.y)
		{
			return ;
		}

		own_rect.sizeDelta = target;
	}
}
