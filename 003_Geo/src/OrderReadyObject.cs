/*
 * Pairs a collision trigger at a fixed world position with an optional navigator arrow. The
 * constructor creates a game object with OrderReadyCollision, emits it at generate_pos for the
 * local player, and wraps the callbacks so null ones are skipped. SetVisibleNavigator creates or
 * removes a navigator aimed at the same position. Destroy removes the collision object, the
 * navigator and the effect.
 */
using UnityEngine;

/// <summary>
/// ナビゲーション付きの当たり判定オブジェクト
/// </summary>
public class OrderReadyObject
{
	private int effect_id;
	private OrderReadyCollision collision;
	private OrderReadyNavigator navigator;

	// 当たり判定の座標
	private readonly Vector3 generate_pos = new Vector3(-4, 0.411f, 3110);

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_hit_callback">当たったときのコールバック</param>
	/// <param name="_exit_callback">当たらなくなったときのコールバック</param>
	/// <param name="_is_navigator">ナビゲーターを表示するかどうか</param>
	public OrderReadyObject(System.Action _hit_callback, System.Action _exit_callback, bool _is_navigator)
	{
		// オブジェクト作成
		GameObject obj = new GameObject();
		// OrderReadyCollisionコンポーネントをアタッチ
		this.collision = obj.AddComponent<OrderReadyCollision>();
		// 発射
		this.collision.EmitCollision(
			this.generate_pos,
			SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId,
			() => { if (_hit_callback != null) { _hit_callback(); } },
			() => { if (_exit_callback != null) { _exit_callback(); } }
		);
		// コンストラクタで指定された場合のみナビゲーターを再生
		if (_is_navigator)
		{
			// The navigator is created only when asked for, and it points at the same position as
			// the collision.
			this.SetVisibleNavigator(true);
		}
	}

	/// <summary>
	/// ナビゲーターの表示設定
	/// </summary>
	/// <param name="_visible">表示するかどうか</param>
	public void SetVisibleNavigator(bool _visible)
	{
		if (!_visible)
		{
			if (null != this.navigator)
			{
				// The navigator's effect is removed before its game object is destroyed, because
				// destroying the object does not remove the effect.
				this.navigator.Destroy();
				GameObject.Destroy(this.navigator.gameObject);
				this.navigator = null;
			}
		}
		else
		{
			// Creates only when none exists, so repeated calls with true do not stack navigators.
			if (this.navigator == null)
			{
				GameObject obj = new GameObject();
				this.navigator = obj.AddComponent<OrderReadyNavigator>();
				this.navigator.SetTargetPos(this.generate_pos);
			}
		}
	}

	public void Update()
	{
	}

	// コライダーの削除・判定が外れたとき
	public void Destroy()
	{
		if (null != this.collision)
		{
			// The collision and navigator references are cleared after destroying them, so calling
			// Destroy twice is harmless.
			GameObject.Destroy(this.collision.gameObject);
			this.collision = null;
		}

		if (null != this.navigator)
		{
			this.navigator.Destroy();
			GameObject.Destroy(this.navigator.gameObject);
			this.navigator = null;
		}

		// An id of 0 is treated as no effect, and removal is skipped.
		if(this.effect_id != 0)
		{
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(this.effect_id);
		}
	}
}
