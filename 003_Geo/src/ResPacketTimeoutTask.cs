/*
 * Attaches a per-frame timeout watcher to a new GameObject. Create adds this component with a
 * callback and a ResPacketTaskHandler, Start calls the handler's OnStart, and each Update checks
 * whether the handler has marked itself finished. A finished handler reports its success flag and
 * result code with a false first argument. If the handler has not finished within 91 seconds, the
 * callback gets true, false and the current result code; either way the GameObject is then
 * destroyed.
 */
using UnityEngine;

/// <summary>レスポンスパケットをタイムアウトさせるタスクの結果ハンドラ</summary>
public abstract class ResPacketTaskHandler
{
	/// <summary>タスク終了をハンドリングしたかのフラグ</summary>
	bool bis_finished = false;
	/// <summary>タスク成功をハンドリングしたかのフラグ</summary>
	bool bis_successed = false;
	/// <summary>リザルトコード</summary>
	int result_code = 0;

	/// <summary>OnStart</summary>
	public abstract void OnStart();

	/// <summary>コンストラクタ</summary>
	protected ResPacketTaskHandler()
	{
	}

	/// <summary>IsFinish</summary>
	public bool IsFinish() { return this.bis_finished; }		// メソッドの方が他クラスと統一
	/// <summary>
	/// The watcher only reads these flags, so whoever runs the work must call SetFinish(true) after
	/// setting the success flag and result code for the callback to fire.
	/// </summary>
	public void SetFinish( bool _b ) { this.bis_finished = _b; }

	/// <summary>IsSuccessed</summary>
	public bool IsSuccessed { get { return this.bis_successed; } }
	public void SetSuccessed( bool _b ) { this.bis_successed = _b; }

	/// <summary>ResultCode</summary>
	public int ResultCode { get { return this.result_code; } }
	public void SetResultCode( int _code ) { this.result_code = _code; }
} // class ResPacketTaskHandler

/// <summary>
/// レスポンスパケットをタイムアウトさせるタスク
/// 複数の引数を持てるデリゲートに束ねた物
/// </summary>
public class ResPacketTimeoutTask : MonoBehaviour
{
	/// <summary>[秒]タイムアウトになるまでの秒数</summary>
	const float TIME_OUT_SECONDS = 91.0f;

	/// <summary>タイムアウト破棄時のコールバック</summary>
	private ResPacketTimeoutCallback callback = null;
	/// <summary>タスクハンドラ</summary>
	private ResPacketTaskHandler task_handler = null;
	/// <summary>[秒]経過時間</summary>
	private float elapsed_time_sec = 0.0f;

	/// <summary>Createからのみ設定</summary>
	private void set_callback( ResPacketTimeoutCallback _callback ) { this.callback = _callback; }
	/// <summary>Createからのみ設定</summary>
	private void set_task_handler( ResPacketTaskHandler _task_handler ) { this.task_handler = _task_handler; }

	/// <summary>Awake</summary>
	private void Awake()
	{
	}

	/// <summary>Start</summary>
	private void Start()
	{
		this.task_handler.OnStart();
	}

	/// <summary>Update</summary>
	private void Update()
	{
		// Finish is checked before the timer, so a handler that finishes in the same frame the
		// limit is reached still reports success rather than a timeout.
		if( this.task_handler.IsFinish() )
		{
			// 終了
			this.callback( false, this.task_handler.IsSuccessed, this.task_handler.ResultCode );
			// * タスク終了後は自ら破棄する
			Object.Destroy( this.gameObject );
			return;
		}

		this.elapsed_time_sec += Time.deltaTime;

		if( this.elapsed_time_sec < TIME_OUT_SECONDS )
		{
			return;
		}

		// 失敗
		this.callback( true, false, this.task_handler.ResultCode );
		// * タスク終了後は自ら破棄する
		Object.Destroy( this.gameObject );
	}

	/// <summary>
	/// ゲームオブジェクトを作成し、
	/// タスクとしてレスポンスパケットタイムアウト処理をコンポーネントに持つ
	/// </summary>
	public static void Create( ResPacketTimeoutCallback _callback, ResPacketTaskHandler _task_handler )
	{
		// Null arguments create nothing and give the caller no signal.
		if( _callback == null )		return;
		if( _task_handler == null )	return;

		// ゲームオブジェクトを新規作成
		GameObject game_object = new GameObject();
		// コンポーネントをゲームオブジェクトに追加
		ResPacketTimeoutTask task = game_object.AddComponent<ResPacketTimeoutTask>();

		// コンポーネントにコールバックを設定
		task.set_callback( _callback );
		// コンポーネントに実処理用ハンドラを設定
		task.set_task_handler( _task_handler );
	}
} // class ResPacketTimeoutTask
