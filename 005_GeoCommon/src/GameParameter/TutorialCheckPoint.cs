namespace Geo.Common.GameParameter
{
    // このEnumのためだけのXmlファイルは原則作らないこと
    public enum TutorialCheckPoint : short
    {
        /// <summary>
        /// Steps are 100 apart, so a comparison such as &gt;= CompleteOrder means that step and
        /// every earlier step are done.
        /// </summary>
        None = 0,
        CompleteIntroductoryMission = 100,      // 導入ミッション終わったフラグ
        CompleteBrefingFirstMission = 200,      // 1-1ブリーフィング終わったフラグ
        CompleteFirstMission = 300,             // 1-1終わったフラグ
        CompleteBrefingOrder = 400,             // OrderBrefing終わったフラグ
        CompleteOrder = 500,                    // チュートリアルオーダー終わったフラグ
        CompleteArmsCraft = 600,                // 強化制作終わったフラグ
        /// <summary>
        /// Finish (700) is the highest value.
        /// </summary>
        Finish = 700,                           // チュートリアル終了
    }
}
