/*
 * Serializable holder for a detailed arms status display: the root RectTransform plus fixed-size
 * slot arrays for three main statuses, four attributes and four status effects.
 */
using UnityEngine;
using System;
using Geo;
using Geo.Common.GameParameter;

[Serializable]
public class AttachDetailArmsStatus
{
	// 定義はUNIからそのまま取得してきたもの
	private const int MAX_MAIN_CONTENTS = 3;	// 3オリジナルだった
	private const int MAX_SUB_CONTENTS = 4;		// 3オリジナルだった

	// 上記ステータス表示の外部参照用
	public RectTransform RootTransform = null;
	public DetailArmsStatusContent[] MainStatuses = new DetailArmsStatusContent[MAX_MAIN_CONTENTS];
	/// <summary>
	/// Attributes and StatusEffects share the sub-content size, so both arrays hold four slots.
	/// </summary>
	public DetailArmsStatusContent[] Attributes = new DetailArmsStatusContent[MAX_SUB_CONTENTS];
	public DetailArmsStatusContent[] StatusEffects = new DetailArmsStatusContent[MAX_SUB_CONTENTS];
}
