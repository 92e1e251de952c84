/*
 * Detects a stuck player by watching how far the average of its last four positions shifts each
 * frame. After StartCheck fills the ring buffer with the current position, Update waits 5 s, then
 * each frame records the position, averages the buffer and scores the shift from the previous
 * average, with smaller shifts scoring more. Scores add up and IsStuck turns true once the total
 * passes 100; since no score is negative, it stays true until StopCheck resets everything.
 */
using UnityEngine;

public class MovingStuckChecker : MonoBehaviour, IMovingStuckChecker, IPlayerOperationUnit
{
	private const int NumberOfRecords = 4;
	/// <summary>
	/// IsStuck is set once the total exceeds this; a still player scoring 10 per frame passes it on
	/// the 11th scored frame (110).
	/// </summary>
	private const int ThresholdPoint = 100;
	private const float CheckStartTime = 5f;

	private Vector3 latest_average_position;
	private int records_index;
	private int point;
	
	private float passed_time;
	/// <summary>
	/// Makes the first Update after StartCheck count as zero time instead of adding that frame's
	/// deltaTime.
	/// </summary>
	private bool is_starting_frame;
	
	private Vector3[] position_records = new Vector3[NumberOfRecords];


	//------------------------------------------------------------
	// IPlayerOperationUnit
	//------------------------------------------------------------
	public OperationUnitType OperationUnitType
	{
		get{ return OperationUnitType.MovingStuckChecker; }
	}

	public bool IsPublic
	{
		get{ return true; }
	}

	public void SetReferences()
	{
	}
	
	public bool IsStuck { get; private set; }
	public bool IsCheckStarted { get; private set; }
	
	
	// init --------------------------------------------------------------
	private void Awake()
	{
		init_state();
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// チェックを開始していないなら、何もしない
		if(!IsCheckStarted)
		{
			return;
		}
		
		
		update_passed_time();
		
		// 開始直後（CheckStartTime経過まで）は何もしない
		if(passed_time < CheckStartTime)
		{
			return;
		}
		
		
		// 配列更新
		record_new_position();
		
		// 現在の 平均 = (r1 + r2 + r3 + r4) / 4 を行う
		Vector3 current_average_position = calc_average_position();
		
		
		// 一定経過したら、前回フレームの平均位置と、現在フレームの平均位置とを比較し、指定の移動量があるかを判定する
		bool is_stuck = check_stuck(current_average_position);
		this.IsStuck = is_stuck;
		
		
		// 平均位置更新
		latest_average_position = current_average_position;
	}
	
	public void StartCheck()
	{
		// Repeated calls while running are ignored, so the timer and records are kept.
		if(IsCheckStarted)
		{
			return;
		}
		
		this.IsCheckStarted = true;
		this.is_starting_frame = true;
		passed_time = 0f;
		
		Vector3 current_postion_all_records = this.transform.position;
		latest_average_position = current_postion_all_records;
		// All four slots and the previous average start at the current position, so the first
		// averages are not pulled toward the origin.
		for(int i=0; i<NumberOfRecords; ++i)
		{
			position_records[i] = current_postion_all_records;
		}
	}
	
	public void StopCheck()
	{
		init_state();
	}
	
	private void init_state()
	{
		this.IsStuck = false;
		this.IsCheckStarted = false;
		this.latest_average_position = Vector3.zero;
		this.records_index = 0;
		point = 0;
		is_starting_frame = false;
		passed_time = 0f;
	}
	
	/// <summary>
	/// 現在の座標を記録する
	/// </summary>
	private void record_new_position()
	{
		// 自分の位置
		Transform trans = this.transform;
		
		// 配列へセット、更新
		Vector3 player_position = trans.position;
		position_records[records_index] = player_position;

		// 配列番号更新
		increment_records_index();
	}

	/// <summary>
	/// 配列番号を進める
	/// </summary>
	private void increment_records_index()
	{
		// Wraps 0, 1, 2, 3, 0; the newest position overwrites the oldest.
		records_index = ++records_index % NumberOfRecords;
	}

	/// <summary>
	/// 経過時間を更新する。開始直後の呼び出しは、更新スキップ
	/// </summary>
	private void update_passed_time()
	{
		if(is_starting_frame)
		{
			is_starting_frame = false;
			passed_time = 0f;
		}
		else
		{
			passed_time += Time.deltaTime;
		}
	}

	/// <summary>
	/// (r1 + r2 + r3 + r4) / 4
	/// </summary>
	/// <returns>The average position.</returns>
	private Vector3 calc_average_position()
	{
		Vector3 calc = Vector3.zero;
		for(int i=0; i<NumberOfRecords; ++i)
		{
			calc += position_records[i];
		}

		return calc / NumberOfRecords;
	}

	/// <summary>
	/// 前回の平均位置からの移動量で得点を加算し、スタックしているかチェックする
	/// </summary>
	/// <returns><c>true</c>, if stuck was checked, <c>false</c> otherwise.</returns>
	/// <param name="_current_average_position">Current average position.</param>
	private bool check_stuck(Vector3 _current_average_position)
	{
		// 平均位置ベクトルの移動量を見る
		Vector3 move = latest_average_position - _current_average_position;
		
		// Squared distance avoids a square root; the table borders are the squares of 10, 5 and 1
		// units.
		float move_length_2 = Vector3.SqrMagnitude(move);
	
		// Example: a shift of 3 units gives 9, between 1 and 25, so 5 points.
		int score = MovingStuckChecker.ScoreTable.GetPoint(move_length_2);
		point += score;
		
		return (point > MovingStuckChecker.ThresholdPoint);
	}
	
	/// <summary>
	/// スコア表
	/// </summary>
	private class ScoreTable
	{
		private enum Scores
		{
			Score_01 = 1,
			Score_05 = 5,
			Score_10 = 10,
			/// <summary>
			/// Declared last but valued 0; it is the score for a shift above 10 units.
			/// </summary>
			Score_00 = 0,
		}
		
		private const float BorderLength2_01pt = 100f;
		private const float BorderLength2_05pt = 25f;
		private const float BorderLength2_10pt = 1f;
		
		/// <summary>
		/// 得点を返す
		/// </summary>
		/// <returns>The point.</returns>
		/// <param name="_length2">Length2.</param>
		public static int GetPoint(float _length2)
		{
			// 判定
			if(_length2 > BorderLength2_01pt)
			{
				// Shifts over 10 units count as moving and add nothing.
				return (int)Scores.Score_00;
			}
			else if(_length2 > BorderLength2_05pt)
			{
				return (int)Scores.Score_01;
			}
			else if(_length2 > BorderLength2_10pt)
			{
				return (int)Scores.Score_05;
			}
			else
			{
				return (int)Scores.Score_10;
			}
		}
	}
}
