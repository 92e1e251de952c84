/// <summary>
/// オーダー受注
/// </summary>
public class Tutorial_06_ReceiveOrder : TutorialReceiveEvent, TutorialStateBase
{
    private const int NPC_ORDER = 7;

    /// <summary>
    /// Values are the step numbers the explanation panel passes to callback_action; only step 0 is
    /// named and acted on.
    /// </summary>
    public enum TUTORIAL_06_WAIT
    {
        /// <summary>オーダーエリアエンターまち</summary>
        WAIT_EVENT_AREA = 0,
    };

    /// <summary>状態変化待ちフラグ</summary>
    private bool is_next_state = false;

    /// <summary>任意位置まで進んだか</summary>
    private bool is_wait_event_area = false;

    /// <summary>
    /// Latches after the first Trigger, so entering fa_7 again does not trigger the panel a second
    /// time.
    /// </summary>
    private bool is_area_trigger = false;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Tutorial_06_ReceiveOrder()
    {
    }

    /// <summary>
    /// ステートの状態待ち
    /// </summary>
    /// <returns>true;完了</returns>
    public bool IsNextState()
    {
        // Read by Tutorial_06.Update after each step; true only once the explanation panel has
        // closed.
        return is_next_state;
    }

    /// <summary>
    /// 実行(IEnumratorで抜けたりまた開始)
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator Execute()
    {
        // Opens the Order explanation, then registers callback_action for the step numbers it
        // reports.
        SingletonMonoBehaviour<UIExplanationManager>.Instance.Open(UIExplanationManager.ExplanationType.Order);
        SingletonMonoBehaviour<UIExplanationManager>.Instance.SetCallbackAction(callback_action);

        // Yields one frame at a time while the panel stays open; each Tutorial_06.Update resumes
        // the check once.
        while (SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen())
        {
            yield return null;
        }

        is_next_state = true;
        yield break;
    }

    /// <summary>
    /// コールバック
    /// </summary>
    /// <param name="_number"></param>
    private void callback_action(int _number)
    {
        // The int is cast without a range check; e.g. 0 arms the area wait, while 1 or any other
        // value falls to default and changes nothing.
        TUTORIAL_06_WAIT wait_event_id = (TUTORIAL_06_WAIT)_number;
        switch (wait_event_id)
        {
            case TUTORIAL_06_WAIT.WAIT_EVENT_AREA:
                this.is_wait_event_area = true;
                break;

            default:
                break;
        }
    }

    #region フィールドイベント受信用
    /// <summary>
    /// フィールドイベント受信
    /// </summary>
    /// <param name="_field_event_area_id">フィールドイベントの種類</param>
    public void OnFieldEventArea(FieldEventAreaID _field_event_area_id)
    {
        // Area entries before step 0 is reported are ignored, so reaching fa_7 early does nothing.
        if (!is_wait_event_area)
        {
            return;
        }
        
        if (_field_event_area_id == FieldEventAreaID.fa_7)
        {
            if (is_area_trigger)
            {
                return;
            }

            // Reached at most once per instance because of the latch set just below.
            SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
            is_area_trigger = true;
        }
    }
    #endregion
    #region UIイベント受信用
    /// <summary>
    /// 移動以外
    /// </summary>
    public void OnActionComboA()
    {
    }

    /// <summary>
    /// 移動以外
    /// </summary>
    public void OnActionComboB()
    {
    }

    /// <summary>
    /// 移動以外
    /// </summary>
    public void OnActionComboEat()
    {
    }

    /// <summary>
    /// 移動以外
    /// </summary>
    public void OnActionChargeFinish()
    {
    }

    /// <summary>
    /// 移動以外
    /// </summary>
    public void OnActionJump()
    {
    }
    #endregion
    #region 汎用イベント受信用
    /// <summary>
    /// 敵が死んだイベント
    /// </summary>
    public void OnEnemyDead(int _enemy_pop_group_id)
    {
    }

    /// <summary>
    /// ミッションステートが変更された時を受け取ります。
    /// </summary>
    /// <param name="_mission_state"></param>
    public void OnChangeMissionState(MissionProgress.MissionState _mission_state)
    {
    }

    /// <summary>
    /// イベントIDが送られてきた時.
    /// </summary>
    /// <param name="_event_id"></param>
    public void OnEventId(int _event_id)
    {
    }
    #endregion
}
