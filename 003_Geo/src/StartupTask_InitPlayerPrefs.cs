/*
 * Startup task that loads the stored player preferences at once, marks its single step done, then
 * yields one frame before ending.
 */
using System.Collections;

/// <summary>
/// 起動時タスク：PlayerPrefs初期化
/// </summary>
public class StartupTask_InitPlayerPrefs : CoroutineTaskBase
{
	const int TASK_MAX = 1;

	int		task_count = 0;


	public override float Progress
	{
		get { return (task_count / (float)TASK_MAX); }
	}

	public override IEnumerator Run()
	{

		//プレイヤーPrefs初期化
		Singleton<PlayerPrefsManager>.Instance.LoadInitialData();

		task_count++;

		yield return null;
	}
}
