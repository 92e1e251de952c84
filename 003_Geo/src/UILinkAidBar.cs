/*
 * Shows a fill gauge for link aid progress and, on each LateUpdate, places itself at the screen
 * point above a followed transform.
 */
using UnityEngine;
using UnityEngine.UI;

/** @file UILinkAidBar.cs
 *  @brief
 */

/// <summary> 協力バー. 介抱の進み具合を表示し、対象の頭上に付いて行く </summary>
public class UILinkAidBar : MonoBehaviour
{
	/// 進み具合のゲージ
	[SerializeField]
	private Image gauge = null;

	/// 頭上に出す高さ
	[SerializeField]
	private float height_offset = 200.0f;

	/// 付いて行く対象
	private Transform target = null;

	/// 初期化
	public void SetInitializeValue()
	{
		target = null;
		SetRate(0.0f);
	}

	/// 進み具合(0～1)の設定
	public void SetRate(float _rate)
	{
		if(null != gauge)
		{
			// Out-of-range rates are clamped: 1.3 fills the gauge and -0.2 empties it.
			gauge.fillAmount = Mathf.Clamp01(_rate);
		}
	}

	/// 付いて行く対象の設定
	public void SetTarget(Transform _target)
	{
		target = _target;
		// Placed at once, so the bar does not stay at its old spot until the next LateUpdate.
		follow();
	}

	/// <summary>
	/// LateUpdate runs after Update, so the position is taken after the target has moved this
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		follow();
	}

	private void follow()
	{
		Camera main_camera = Camera.main;
		if(null == target || null == main_camera)
		{
			return;
		}
		// height_offset is added in world units before projecting, and the resulting pixel
		// position is written straight to transform.position.
		Vector3 screen_pos = main_camera.WorldToScreenPoint(target.position + Vector3.up * height_offset);
		transform.position = screen_pos;
	}
}
