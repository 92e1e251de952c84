/*
 * Startup task with an empty Run: it ends without yielding a frame, and the counter stays 0, so
 * Progress reports 0 even after it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 起動時タスク：各種マネージャを初期化
/// </summary>
public class StartupTask_InitializeManagers : CoroutineTaskBase
{
	const int WAIT_TIME_SECCONDS = 10;
	const int TASK_MAX = 1;

	int		task_count = 0;

	
	public override float Progress
	{
		get { return (task_count / (float)TASK_MAX); }
	}

	public override IEnumerator Run()
	{
		yield break;
	}
	

}
