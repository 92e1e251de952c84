/*
 * Picks a restriction level from 0 to 4 out of the saved option at Awake and derives limits from
 * it: the player cap, shadows, second-area players and other players' effects. With auto on, it
 * creates an FpsChecker, starts a measurement one frame later, and replaces the level with one
 * chosen from the measured rate. FinishDestroy ends and deletes the checker if one exists.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 表示制限の管理. オプションの制限レベル(0～4)で、表示する他プレイヤーの数、影、
/// 第二エリアのプレイヤー、他プレイヤーのエフェクトを絞る. 自動設定なら fps を測って
/// レベルを決める.
/// </summary>
public class VisibleResrictionManager : SingletonDeletableMonoBehaviour<VisibleResrictionManager>
{
	/// <summary>
	/// レベル毎の表示する他プレイヤーの上限.
	/// </summary>
	private static readonly int[] VISIBLE_PLAYER_MAX = { 32, 16, 8, 4, 0 };

	/// <summary>
	/// 影を出す最大のレベル.
	/// </summary>
	private const int SHADOW_LEVEL_MAX = 1;

	/// <summary>
	/// 第二エリアのプレイヤーと他プレイヤーのエフェクトを出す最大のレベル.
	/// </summary>
	private const int OTHER_PLAYER_DETAIL_LEVEL_MAX = 2;

	/// <summary>
	/// 自動設定で各レベルにする fps の下限(この値以上ならそのレベル).
	/// </summary>
	private static readonly float[] AUTO_LEVEL_MIN_FPS = { 50.0f, 40.0f, 30.0f, 20.0f };

	private int resriction_level = 0;

	/// <summary>
	/// 現在の制限レベル.
	/// </summary>
	public int resrictionLevel { get { return resriction_level; } }

	/// <summary>
	/// 表示する他プレイヤーの上限.
	/// </summary>
	public int visiblePlayerMax { get { return VISIBLE_PLAYER_MAX[ resriction_level ]; } }

	/// <summary>
	/// 影を表示するか.
	/// </summary>
	public bool isVisibleShadow { get { return resriction_level <= SHADOW_LEVEL_MAX; } }

	/// <summary>
	/// 第二エリアのプレイヤーを表示するか.
	/// </summary>
	public bool isVisiblePlayerSecondArea { get { return resriction_level <= OTHER_PLAYER_DETAIL_LEVEL_MAX; } }

	void Awake()
	{
		UiOptionVisibleResrictionData option = Singleton<PlayerPrefsManager>.Instance.GetOptionVisibleResrictionData();
		// Missing option data means level 0, the least restricted.
		set_level( null != option ? option.VisibleResrictionLv : 0 );

		if( null != option && option.VisibleResrictionAuto ) {
			FpsChecker.CreateInstance();
		}
	}

	/// <summary>
	/// 自動設定なら計測を始める. 計測器の Start が計測状態を初期化するので、その次のフレームから.
	/// </summary>
	IEnumerator Start()
	{
		if( !FpsChecker.IsEntityInstance ) {
			yield break;
		}
		yield return null;
		FpsChecker.Instance.StartCheck( FpsChecker.MeasurementTimeSecondDefault, on_finish_fps_check );
	}

	/// <summary>
	/// 他プレイヤーのエフェクトを隠すか.
	/// </summary>
	public bool IsHideEffectOtherPlayer()
	{
		return OTHER_PLAYER_DETAIL_LEVEL_MAX < resriction_level;
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public void FinishDestroy()
	{
		if( FpsChecker.IsEntityInstance ) {
			FpsChecker.Instance.EndCheck();
			FpsChecker.DeleteInstance();
		}
	}

	private void on_finish_fps_check( float _result_frame_rate )
	{
		int level = AUTO_LEVEL_MIN_FPS.Length;
		// The first threshold the rate meets gives the level. For example, 35 fps fails 50 and 40
		// but meets 30, so level 2: 8 players, no shadow, second-area players and effects kept. A
		// rate below 20 falls through to level 4, which hides all other players.
		for( int i = 0; i < AUTO_LEVEL_MIN_FPS.Length; ++i ) {
			if( AUTO_LEVEL_MIN_FPS[i] <= _result_frame_rate ) {
				level = i;
				break;
			}
		}
		set_level( level );
	}

	private void set_level( int _level )
	{
		// Clamping keeps the index valid for VISIBLE_PLAYER_MAX, e.g. a stored 7 becomes 4.
		resriction_level = Mathf.Clamp( _level, 0, VISIBLE_PLAYER_MAX.Length - 1 );
	}
}
