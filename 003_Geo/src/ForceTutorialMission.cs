/// <summary>
/// チュートリアル用課題強制受注実行クラス.
/// インスペクター非依存、返答コールバックが存在します.
/// インスタンスを使用前に「TutorialManager」以下のコンポーグネントを参照し「ForceMissionStart」型の情報を渡します.
/// </summary>
using Geo.Common.GameParameter;

public class ForceTutorialMission : Singleton<ForceTutorialMission>
{
	#region 各種定数
	/// <summary>
	/// 実行対象の課題ID「はじめてのおつかい」.
	/// </summary>
	public const int INTRODUCTORY_MISSION_ID = 1;
	#endregion

	/// <summary>
	/// Must be supplied through SetMissionStarter before KickIntroductoryMissionTutorial, which
	/// dereferences it.
	/// </summary>
	private ForceMissionStart force_mission_start;

	#region
	/// <summary>
	/// 課題開始制御クラスを設定.
	/// </summary>
	/// <param name="_force_mission_start"></param>
	public void SetMissionStarter(ForceMissionStart _force_mission_start)
	{
		force_mission_start = _force_mission_start;
	}

	#region 各種登録メソッド
	/// <summary>
	/// はじめてのおつかい課題開始チュートリアル実行.
	/// </summary>
	/// <param name="_recieve_action"></param>
	/// <returns></returns>
	public bool KickIntroductoryMissionTutorial(System.Action<bool> _recieve_action)
	{
		// Orders mission 1 through the shared starter and returns its request result; a failed
		// order leads to mission_order_fail_action.
		return force_mission_start.KickMissionOrder(INTRODUCTORY_MISSION_ID, _recieve_action, new System.Action(this.mission_order_fail_action));
	}
	#endregion
	#region privateメソッド
	/// <summary>
	/// 課題開始のリクエストが失敗した場合、タイトルに戻す.
	/// </summary>
	private void mission_order_fail_action()
	{
		// Logs out to the title scene.
		SingletonMonoBehaviour<SceneManager>.Instance.LogoutSceneChange(SceneManager.ChangeType.Normal, null);
	}
	#endregion
	/// <summary>
	/// チュートリアル進行状態を保存する.
	/// </summary>
	/// <param name="_mission_id"></param>
	public void SaveMissionComplete(int _mission_id)
	{

        // Once the Finish checkpoint is stored, nothing more is recorded.
        if (Singleton<PlayerPrefsManager>.Instance.IsMatchCheckPoint(TutorialCheckPoint.Finish))
        {
            return; // 強制チュートリアル終了済み
        }

        // 課題IDから必要な値を実施する.
        TutorialCheckPoint check_at;
        TutorialCheckPoint send_at;
        switch(_mission_id)
        {
            case INTRODUCTORY_MISSION_ID:
                check_at = TutorialCheckPoint.None;
                send_at = TutorialCheckPoint.CompleteIntroductoryMission;
                break;
            // Mission 101 maps to the first mission checkpoints; any other id records
            // nothing.
            case 101:
                check_at = TutorialCheckPoint.CompleteBrefingFirstMission;
                send_at = TutorialCheckPoint.CompleteFirstMission;
                break;
            default:
                return;
        }

        // The next checkpoint is sent only when the stored checkpoint equals the expected one. For
        // example, finishing mission 1 while at None sends CompleteIntroductoryMission, and
        // finishing mission 101 counts only after CompleteBrefingFirstMission.
        if(Singleton<PlayerPrefsManager>.Instance.IsMatchCheckPoint(check_at))
        {
            Singleton<TutorialCheckPointComm>.Instance.SendWithSavePrefs(send_at);
        }
	}
	#endregion
}
