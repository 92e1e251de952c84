/*
 * Declares the enums that story-part scripts use for animation speed, character position, colors,
 * commands, shake modes, sound fades, text size and speed, and visibility. Counted enums end with
 * MAX_COUNT or Max, equal to the number of members before it.
 */
using UnityEngine;

// アニメーション速度
public enum StoryPartAnimationSpeed {
	NORMAL = 0,
	MOMENT = 1,
	FAST = 2,
	VERYFAST = 3,
	SLOW = 4,
	VERYSLOW = 5,
	/// <summary>
	/// MAX_COUNT is 6, the number of speed settings from NORMAL to VERYSLOW.
	/// </summary>
	MAX_COUNT = 6,
}

// キャラクター位置
public enum StoryPartCharacterPosition {
	/// <summary>
	/// Positions run from OUTLEFT at 0 to OUTRIGHT at 6, with CENTER at 3.
	/// </summary>
	OUTLEFT = 0,
	LEFTEND = 1,
	LEFT = 2,
	CENTER = 3,
	RIGHT = 4,
	RIGHTEND = 5,
	OUTRIGHT = 6,
	MAX_COUNT = 7,
}

// 色
public enum StoryPartColor {
	BLACK = 0,
	WHITE = 1,
	RED = 2,
	BLUE = 3,
	MAX_COUNT = 4,
}

// コマンド
public enum StoryPartCommand {
	/// <summary>
	/// NonInitialized is -1 and Invalid is 0, so a default-initialized field reads as Invalid, not
	/// NonInitialized; real commands run from 1 to 39.
	/// </summary>
	NonInitialized = -1,
	Invalid = 0,
	TITLE = 1,
	WAIT = 2,
	FADEIN = 3,
	FADEOUT = 4,
	EXIT = 5,
	SETIMAGE = 6,
	SCALEIMAGE = 7,
	MOVEIMAGE = 8,
	SETCHARIMAGE = 9,
	SETLARGECHARIMAGE = 10,
	HIDECHAR = 11,
	MOVECHAR = 12,
	FADEINCHAR = 13,
	FADEOUTCHAR = 14,
	WAITANIMATION = 15,
	PLAYBGM = 16,
	STOPBGM = 17,
	FADEBGM = 18,
	PLAYSE = 19,
	TEXT = 20,
	SETCHARNAME = 21,
	DISPTEXTWINDOW = 22,
	MARKER = 23,
	JUMP = 24,
	SELECT = 25,
	PLAYEFFECT = 26,
	SETSPOT = 27,
	CHARSHAKE = 28,
	EMOTICON = 29,
	EMOERACE = 30,
	PLAYVOICE = 31,
	TEXTSEX = 32,
	BACKSHAKE = 33,
	BACKSHAKESTOP = 34,
	INTERVALFADE = 35,
	SETCUT = 36,
	HIDECUT = 37,
	MOVECUT = 38,
	SPOTCUT = 39,
}

// 揺れモード
public enum StoryPartShakeMode {
	Invalid = 0,
	SURPRISE = 1,
	JOY = 2,
	DAMAGE = 3,
	/// <summary>
	/// Max is 4, one past DAMAGE, so it counts Invalid as well.
	/// </summary>
	Max = 4,
}

// サウンドフェード
public enum StoryPartSoundFade {
	IN = 0,
	OUT = 1,
	MAX_COUNT = 2,
}

// テキストサイズ
public enum StoryPartTextSize {
	SMALL = 0,
	NORMAL = 1,
	LARGE = 2,
	MAX_COUNT = 3,
}

// テキスト速度
public enum StoryPartTextSpeed {
	LOW = 0,
	NORMAL = 1,
	HIGH = 2,
}

// 表示状態
public enum StoryPartVisible {
	SHOW = 0,
	HIDE = 1,
}
