/*
 * Keeps at most one OrderReadyObject, the ready zone for the player's own order, placed by
 * InitField3D or GenerateReadyCollision and updated every frame from Update. Entering the zone
 * while not yet ready hides the navigator and asks OrderCommManager to mark the player ready;
 * leaving while ready shows the navigator again and cancels. The ready state itself is read from
 * OrderManager, not kept here.
 */
using UnityEngine;
using Geo.Common.Packet;

/// <summary>
/// フィールドでのオーダー準備. オーダーを受注していて未開始なら準備の当たり判定を置き、
/// 入ったら準備完了、出たら準備取り消しをサーバーへ送る. フィールドごとに作られ、フィールドと共に消える.
/// </summary>
public class FieldOrderManager : SingletonDeletableMonoBehaviour<FieldOrderManager>
{
	/// <summary> 準備の当たり判定（ナビゲーター付き） </summary>
	private OrderReadyObject ready_object = null;

	/// <summary>
	/// フィールドを離れてもオーダーを中断しないか. 準備完了中に離れると開始を妨げるので false.
	/// </summary>
	public bool isDiscontinuation
	{
		get { return !SingletonMonoBehaviour<OrderManager>.Instance.isMyReady; }
	}

	#region Unity method

	private void Awake()
	{
		SetParent("FieldManager");
	}

	private void Update()
	{
		if (null != ready_object)
		{
			ready_object.Update();
		}
	}

	#endregion

	#region public method

	/// <summary>
	/// フィールド開始時. 受注済みで未開始なら準備の当たり判定を置く（準備前はナビゲーター付き）.
	/// </summary>
	public void InitField3D()
	{
		OrderManager order_manager = SingletonMonoBehaviour<OrderManager>.Instance;
		if (!order_manager.isEnable || order_manager.isMyOrderStart)
		{
			return;
		}
		// The navigator is shown only while the player's progress is not ready.
		GenerateReadyCollision(order_manager.isMyProgressNotReady);
	}

	/// <summary> 準備の当たり判定が置かれているか </summary>
	public bool IsGenerateReadyCollision()
	{
		return (null != ready_object);
	}

	/// <summary> 準備の当たり判定を置き直す </summary>
	public void GenerateReadyCollision(bool _is_navigator)
	{
		// Removing first keeps a single zone: the old one is destroyed before the new one is made.
		RemoveReadyCollision();
		ready_object = new OrderReadyObject(on_hit_ready, on_exit_ready, _is_navigator);
	}

	public void RemoveReadyCollision()
	{
		if (null != ready_object)
		{
			ready_object.Destroy();
			ready_object = null;
		}
	}

	/// <summary> オーダー終了 </summary>
	public void OrderEnd()
	{
		RemoveReadyCollision();
	}

	/// <summary> フィールド終了時の後始末 </summary>
	public void FinishDestroy()
	{
		RemoveReadyCollision();
	}

	#endregion

	#region private method

	private void on_hit_ready()
	{
		// This guard and the one in on_exit_ready stop repeated requests when the player is
		// already in the matching state.
		if (!SingletonMonoBehaviour<OrderManager>.Instance.isMyProgressNotReady)
		{
			return;
		}
		if (null != ready_object)
		{
			ready_object.SetVisibleNavigator(false);
		}
		// The response is ignored; later checks read the state from OrderManager instead.
		SingletonDeletable<OrderCommManager>.Instance.OrderReadyRequest(true, (OrderRes _res_packet) => { });
	}

	private void on_exit_ready()
	{
		if (!SingletonMonoBehaviour<OrderManager>.Instance.isMyReady)
		{
			return;
		}
		if (null != ready_object)
		{
			ready_object.SetVisibleNavigator(true);
		}
		SingletonDeletable<OrderCommManager>.Instance.OrderReadyRequest(false, (OrderRes _res_packet) => { });
	}

	#endregion
}
