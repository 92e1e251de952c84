/// <summary>
/// クラフト説明
/// </summary>
public class Tutorial_08_Craft : TutorialReceiveEvent, TutorialStateBase
{
    private const int NPC_ORDER = 8;

    /// <summary>
    /// Stage numbers the explanation panel passes to callback_action; stage 0 advances on entering
    /// area fa_8, and stages 1 to 4 advance on the event ID with the same number.
    /// </summary>
    public enum TUTORIAL_08_WAIT
    {
        /// <summary>オーダーエリアエンターまち</summary>
        WAIT_EVENT_AREA = 0,

        /// <summary>武器選択まち</summary>
        WAIT_EVENT_SELECT_CRAFT_ITEM = 1,
        
        /// <summary>クラフトボタンまち</summary>
        WAIT_EVENT_BUTTON_CRAFT = 2,
        
        /// <summary>確認はいまち</summary>
        WAIT_EVENT_CONFIRM_YES = 3,

        /// <summary>終了まち</summary>
        WAIT_EVENT_END = 4,
    };

    /// <summary>状態変化待ちフラグ</summary>
    private bool is_next_state = false;

    /// <summary>
    /// Starts as WAIT_EVENT_AREA because an enum field defaults to 0, so area entries are acted on
    /// before any callback arrives.
    /// </summary>
    private TUTORIAL_08_WAIT current_wait_event;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Tutorial_08_Craft()
    {
    }

    /// <summary>
    /// ステートの状態待ち
    /// </summary>
    /// <returns>true;完了</returns>
    public bool IsNextState()
    {
        // Polled by Tutorial_08.Update; becomes true only after the panel closes.
        return is_next_state;
    }

    /// <summary>
    /// 実行(IEnumratorで抜けたりまた開始)
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator Execute()
    {
        // Opens the Craft explanation and registers callback_action to track the current stage.
        SingletonMonoBehaviour<UIExplanationManager>.Instance.Open(UIExplanationManager.ExplanationType.Craft);
        SingletonMonoBehaviour<UIExplanationManager>.Instance.SetCallbackAction(callback_action);

        // Yields one frame per Update while the panel stays open.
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
        // Cast without a range check; a number outside 0 to 4 matches no stage, so neither handler
        // triggers until a valid stage arrives.
        this.current_wait_event = (TUTORIAL_08_WAIT)_number;
    }

    #region フィールドイベント受信用
    /// <summary>
    /// フィールドイベント受信
    /// </summary>
    /// <param name="_field_event_area_id">フィールドイベントの種類</param>
    public void OnFieldEventArea(FieldEventAreaID _field_event_area_id)
    {
        // With no latch, each entry into fa_8 while the stage is still 0 calls Trigger again.
        if (TUTORIAL_08_WAIT.WAIT_EVENT_AREA == this.current_wait_event)
        {
            if (_field_event_area_id == FieldEventAreaID.fa_8)
            {
                SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
            }
        }
    }
    #endregion

    #region アクションイベント受信用
    /// <summary>
    /// イベントIDが送られてきた時.
    /// </summary>
    /// <param name="_event_id">イベントID</param>
    public void OnEventId(int _event_id)
    {
        // Each stage n from 1 to 4 advances only on event ID n; e.g. at WAIT_EVENT_BUTTON_CRAFT
        // (2), an event ID of 1 or 3 does nothing.
        if (this.current_wait_event == TUTORIAL_08_WAIT.WAIT_EVENT_SELECT_CRAFT_ITEM)
        {
            if (_event_id == 1)
            {
                SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
            }
        }


        if (this.current_wait_event == TUTORIAL_08_WAIT.WAIT_EVENT_BUTTON_CRAFT)
        {
            if (_event_id == 2)
            {
                SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
            }
        }

        if (this.current_wait_event == TUTORIAL_08_WAIT.WAIT_EVENT_CONFIRM_YES)
        {
            if (_event_id == 3)
            {
                SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
            }
        }

        if (this.current_wait_event == TUTORIAL_08_WAIT.WAIT_EVENT_END)
        {
            if (_event_id == 4)
            {
                SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
            }
        }
    }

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
    #endregion
}
