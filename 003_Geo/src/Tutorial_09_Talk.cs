/*
 * Sends the TUTORIAL_09_TALK checkpoint and saves it to prefs, then shows message 1 of navigation
 * group 7. It yields each frame while that navigation is drawn, then marks itself done.
 */
using System.Collections;
using Geo.Common.GameParameter;

public class Tutorial_09_Talk : TutorialStateBase
{
    private bool is_next_state;

    public Tutorial_09_Talk()
    {
    }

    public bool IsNextState()
    {
        return is_next_state;
    }

    public IEnumerator Execute()
    {
        //チュートリアルを遊ぶチェックポイントを送信し、プレフへ保存
        Singleton<TutorialCheckPointComm>.Instance.SendWithSavePrefs
         (TutorialCheckPoint.TUTORIAL_09_TALK);

        set_navigation_message(1);

        while (SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
        {
            yield return null;
        }

        is_next_state = true;
        yield break;
    }

    private void set_navigation_message(int _state_id)
    {
        SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(7, _state_id, false);
    }
}
