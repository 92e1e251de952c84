/*
 * Reports whether the assigned Animator's current state on the chosen layer is still playing,
 * meaning its normalized time is below 1.
 */
using UnityEngine;

///アニメーションの再生をコントロールするクラス
public class CutInUIController : MonoBehaviour
{
	[SerializeField]
	private Animator controll_animator;
	[SerializeField, Tooltip("animatorで再生終了を検知する対象のレイヤー番号。よっぽどのことがない限り0固定")]
	private int target_layer_id;
	public bool isAnimation
	{
		get
		{
			return controll_animator.GetCurrentAnimatorStateInfo( target_layer_id ).normalizedTime < 1.0f;
		}
	}
}
