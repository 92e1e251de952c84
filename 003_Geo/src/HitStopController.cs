/*
 * Sets a Puppeteer's play speed to 0 for a time set by the level, then restores the speed saved at
 * the start once Update has counted the time down. StartHitStop and Update share remain_sec,
 * resume_speed and isEndHitStop.
 */
using UnityEngine;

/// <summary>
/// ヒットストップ制御. 開始すると再生速度を止め、レベルに応じた時間が過ぎたら元の速度に戻す.
/// </summary>
public class HitStopController
{
	/// <summary>
	/// レベル毎の停止時間(秒). HitStopLevel の値で引く.
	/// </summary>
	private static readonly float[] STOP_SEC = { 0.0f, 2.0f / 60.0f, 4.0f / 60.0f, 6.0f / 60.0f, 8.0f / 60.0f };

	private Puppeteer puppeteer;
	private float remain_sec;
	private float resume_speed;

	/// <summary>
	/// ヒットストップ中でなければ true.
	/// </summary>
	public bool isEndHitStop { get; private set; }

	public HitStopController( Puppeteer _puppeteer )
	{
		puppeteer = _puppeteer;
		isEndHitStop = true;
	}

	/// <summary>
	/// ヒットストップ開始. 停止中に重ねた場合は残り時間を長い方にする.
	/// </summary>
	public void StartHitStop( HitStopLevel _level )
	{
		int index = (int)_level;
		// Level 0 and values outside STOP_SEC are ignored; level 2, for example, stops for 4/60 s,
		// about 0.067 s.
		if( index <= 0 || STOP_SEC.Length <= index ) {
			return;
		}

		// The speed is saved only when no stop is running, so a stacked hit never saves the frozen
		// 0 as the speed to resume.
		if( isEndHitStop ) {
			resume_speed = puppeteer.PlaySpeed;
			puppeteer.ChangePlaySpeed( 0.0f );
		}
		remain_sec = Mathf.Max( remain_sec, STOP_SEC[ index ] );
		isEndHitStop = false;
	}

	/// <summary>
	/// 毎フレームの更新.
	/// </summary>
	public void Update()
	{
		if( isEndHitStop ) {
			return;
		}

		remain_sec -= Time.deltaTime;
		if( remain_sec > 0.0f ) {
			return;
		}

		remain_sec = 0.0f;
		puppeteer.ChangePlaySpeed( resume_speed );
		isEndHitStop = true;
	}
}
