/// <summary>
/// オーダー受注(後からオーダーをもらえるチュートリアル)
/// </summary>
public class Tutorial_07_OrderAfter : TutorialStateBase
{
    /// <summary>状態変化待ちフラグ</summary>
    private bool is_next_state = false;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Tutorial_07_OrderAfter()
    {
    }

    /// <summary>
    /// ステートの状態待ち
    /// </summary>
    /// <returns>true;完了</returns>
    public bool IsNextState()
    {
        return is_next_state;
    }

    /// <summary>
    /// 実行(IEnumratorで抜けたりまた開始)
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator Execute()
    {
        // Opens the OrderAfter explanation; the callback registered next is empty, so any step
        // number passed to it is ignored and progress depends only on the panel closing.
        SingletonMonoBehaviour<UIExplanationManager>.Instance.Open(UIExplanationManager.ExplanationType.OrderAfter);

        // 説明パネル終了コールバック
        SingletonMonoBehaviour<UIExplanationManager>.Instance.SetCallbackAction((int _number)=>{ });

        // 説明終わるまで待ち
        while (SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen())
        {
            yield return null;
        }

        // Set only after the panel closes; Tutorial_07.Update sees it on the same frame and ends
        // the tutorial.
        is_next_state = true;
        yield break;
    }
}
