/// <summary>
/// Runs one Tutorial_09_Talk state, stepping its Execute coroutine by hand each Update and ending
/// the tutorial once the state reports completion. It returns no navigation group and does nothing
/// on finalize.
/// </summary>
public class Tutorial_09 : TutorialBase
{
    private TutorialStateBase current_tutorial_state = null;

    private System.Collections.IEnumerator enumerator = null;

    public Tutorial_09()
    {
        init();
    }

    public override void Update()
    {
        if (enumerator == null)
        {
            enumerator = current_tutorial_state.Execute();
        }
        else
        {
            enumerator.MoveNext();
        }

        // 進行状態がNextなら終了。
        if (current_tutorial_state.IsNextState())
        {
            enumerator = null;
            EndTutorial();
        }
    }

    protected override int[] GetNavigationGroupId()
    {
        return null;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void OnFinalizeTutorial()
    {
    }

    private void init()
    {
        // ステートクラスを初期化
        current_tutorial_state = new Tutorial_09_Talk();
    }
}
