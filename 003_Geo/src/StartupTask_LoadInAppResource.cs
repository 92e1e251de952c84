/*
 * Startup task with an empty Run: it ends at once, and with two steps and a counter that never
 * rises, Progress stays 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 起動時タスク：内蔵アセットデータ読み込み
/// </summary>
public class StartupTask_LoadInAppResource : CoroutineTaskBase
{
	const int WAIT_TIME_SECCONDS = 10;
	const int TASK_MAX = 2;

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
