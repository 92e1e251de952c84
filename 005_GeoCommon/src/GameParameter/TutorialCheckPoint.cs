/*
 * Gives tutorial checkpoints as short values spaced by hundreds from 100 to 700, so finer client
 * steps fit between milestones and the values order the progress.
 */
namespace Geo.Common.GameParameter
{
    // このEnumのためだけのXmlファイルは原則作らないこと
    public enum TutorialCheckPoint : short
    {
        None = 0,
        CompleteIntroductoryMission = 100,      // 導入ミッション終わったフラグ
        CompleteBrefingFirstMission = 200,      // 1-1ブリーフィング終わったフラグ
        CompleteFirstMission = 300,             // 1-1終わったフラグ
        CompleteBrefingOrder = 400,             // OrderBrefing終わったフラグ
        CompleteOrder = 500,                    // チュートリアルオーダー終わったフラグ
        CompleteArmsCraft = 600,                // 強化制作終わったフラグ
        Finish = 700,                           // チュートリアル終了
        // 以下はクライアントが名指しするチェックポイント（進行順の値）
        TUTORIAL_00_FIRST = 10,
        /// <summary>
        /// Each step after a milestone takes its tens, so ToMission1_1 110 to RetryMission1_1 130
        /// follow CompleteIntroductoryMission 100.
        /// </summary>
        ToMission1_1 = 110,
        WatingMission1_1 = 120,
        RetryMission1_1 = 130,
        Missions = 210,
        SelectedStoryMenu = 220,
        START_SECOND_MISISON = 310,
        TUTORAL_STEP_009_PLAY_BOSS = 320,
        TUTORIAL_09_TALK = 330,
        ToHimalayaLoby = 410,
        WatingLobyChange = 420,
        ToMMO = 430,
        ENTER_ORDER = 440,
        BEGIN_WAITING_ROOM = 450,
        ORDER_LIST_EXPLANATION_DONE = 460,
        UnLockMission2_1 = 610,
        SkipTutorial = 650,
        /// <summary>
        /// Both aliases equal Finish 700, so they compare equal, and ToString may print any of the
        /// three names.
        /// </summary>
        TUTORIAL_FINISH = Finish,
        EndTutorial = Finish,
    }
}
