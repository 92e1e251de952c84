using Geo;
using Geo.Common;

/// <summary>
/// Placeholder tutorial with no behaviour; no id in create_class makes it.
/// </summary>
public class Tutorial_Craft : TutorialBase
{
    public Tutorial_Craft()
    {
    }


    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
    }

    /// <summary>
    /// パネル制御などできないときにナビ表示
    /// </summary>
    protected override int[] GetNavigationGroupId()
    {
        return null;
    }

    /// <summary>
    /// チュートリアル終了後処理
    /// </summary>
    public override void OnFinalizeTutorial()
    {
    }
}
