/*
 * Final state: replays the mission text animation, waits for it, then resets it again. IsNextState
 * is always false, so the tutorial stays here.
 */
using System.Collections;

public class Tutorial_01_StateEnd : TutorialStateBase
{
	public Tutorial_01_StateEnd()
	{
	}

	public bool IsNextState()
	{
		return false;
	}

	public IEnumerator Execute()
	{
		SingletonMonoBehaviour<UIMissionText>.Instance.InitAnimationMission();
		while (!SingletonMonoBehaviour<UIMissionText>.Instance.isFinishedAnimation)
		{
			yield return null;
		}
		SingletonMonoBehaviour<UIMissionText>.Instance.InitAnimationMission();
	}
}
