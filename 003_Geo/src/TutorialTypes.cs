/*
 * Declares the step states of three tutorials, the tutorial ids and two interfaces: one receives
 * tutorial events such as combos, jumps, area entry and enemy deaths, and one is a tutorial state
 * base. The three state enums have no access modifier, so they are internal to their assembly.
 */
using UnityEngine;
using System.Collections;

// チュートリアル1状態
enum TUTORIAL_01_STATE {
	Invalid = 0,
	Begin = 1,
	VirtualStick = 2,
	Movie = 3,
	Attack = 4,
	Jump = 5,
	Skill = 6,
	Battle = 7,
	Predator = 8,
	/// <summary>
	/// End is 9, and Invalid at 0 sits below Begin, so valid steps run 1 to 9.
	/// </summary>
	End = 9,
}

// チュートリアル2状態
enum TUTORIAL_02_STATE {
	Invalid = 0,
	Init = 1,
	Loading = 2,
	Begin = 3,
	WaitNavigation = 4,
	Predator = 5,
	Battle = 6,
	End = 7,
}

// チュートリアル3状態
enum TUTORIAL_03_STATE {
	Invalid = 0,
	Init = 1,
	Loading = 2,
	Begin = 3,
	ChangeGun = 4,
	Aim = 5,
	Shot = 6,
	Battle = 7,
	End = 8,
}

// チュートリアルID
public enum TUTORIAL_ID {
	TutorialId_01 = 0,
	TutorialId_02 = 1,
	TutorialId_03 = 2,
	TutorialId_04 = 3,
	TutorialId_05 = 4,
	TutorialId_06 = 5,
	TutorialId_07 = 6,
	TutorialId_08 = 7,
	TutorialId_09 = 8,
	/// <summary>
	/// Invalid is 9, right after the nine ids from 0 to 8.
	/// </summary>
	Invalid = 9,
}

/// <summary>
/// チュートリアルイベント受信インターフェイス
/// </summary>
interface TutorialReceiveEvent {
	/// <summary>
	/// Members have no access modifier because interface members are public by default.
	/// </summary>
	void OnActionComboA();
	void OnActionComboB();
	void OnActionComboEat();
	void OnActionChargeFinish();
	void OnActionJump();
	void OnFieldEventArea( FieldEventAreaID _field_event_area_id );
	void OnEnemyDead( int _enemy_pop_group_id );
	void OnChangeMissionState( MissionProgress.MissionState _mission_state );
	void OnEventId( int _event_id );
}

/// <summary>
/// チュートリアル状態基底インターフェイス
/// </summary>
public interface TutorialStateBase {
	bool IsNextState();
	/// <summary>
	/// Execute returns an IEnumerator, the type Unity coroutines use; IsNextState reports whether
	/// to move to the next state.
	/// </summary>
	IEnumerator Execute();
}
