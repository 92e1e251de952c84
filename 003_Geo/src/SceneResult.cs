/*
 * Sets up and tears down the result screen in one of two modes chosen by
 * OrderManager.isOrderResult: an order result through OrderResultManager, or a mission result
 * through ResultManager. Initialization first marks all inventory data dirty, and each mode starts
 * its BGM. Finalization stops the BGM and deletes the manager matching the mode.
 */
using System.Collections;
using Geo.Common;

/// <summary>
/// リザルトシーン処理クラス
/// </summary>
sealed class SceneResult : SceneInfo {

	protected override IEnumerator InitializeCoroutine() {
		while( !initialize() ){
			yield return null;
		}
	}

	protected override IEnumerator FinalizeCoroutine() {

		// The flag is read again here, so it must still hold the value seen at initialize; the
		// order branch resets it before deleting OrderResultManager.
		if(SingletonMonoBehaviour<OrderManager>.Instance.isOrderResult)
		{
			SingletonMonoBehaviour< OrderManager >.Instance.ResetOrderResult();
			SingletonDeletableMonoBehaviour< OrderResultManager >.Instance.StopBGM();
			SingletonDeletableMonoBehaviour< OrderResultManager >.DeleteInstance();
		}
		else
		{
			SingletonDeletableMonoBehaviour< ResultManager >.Instance.StopBGM();
			SingletonDeletableMonoBehaviour< ResultManager >.Instance.DestroyAll();
			SingletonDeletableMonoBehaviour< ResultManager >.DeleteInstance();
		}
		yield break;
	}

	private bool initialize() {
		InventoryCommManager.Instance.AddDirtyFlag(InventoryDirtyFlag.All);

		if(SingletonMonoBehaviour<OrderManager>.Instance.isOrderResult)
		{
			SingletonDeletableMonoBehaviour< OrderResultManager >.CreateInstance();
			SingletonDeletableMonoBehaviour< OrderResultManager >.Instance.PlayBGM();
		}
		else
		{
			// Only the mission-result branch calls FadeIn itself.
			SingletonMonoBehaviour< UIFadeManager >.Instance.FadeIn();

			SingletonDeletableMonoBehaviour< ResultManager >.CreateInstance();  
			// A running mission supplies its own result parameters. Otherwise a fixed
			// ResultParameter built from literal values fills the rank, common data and both
			// reward lists.
			if( SingletonMonoBehaviour< MissionManager >.Instance.isMission ){
				SingletonDeletableMonoBehaviour< ResultManager >.Instance.CreateResult( SingletonMonoBehaviour< MissionManager >.Instance.resultParameter );
			}
			else{
				ResultParameter parameter = new ResultParameter();
				parameter.SetRankData( 80, 1, 0, 11, 4, 2, 1, GameParameter.MissionRank.A_PLUS );
				parameter.SetCommonData( 10200 );
				parameter.AddBreakRewardItem( new ResultParameter.ResultItemData( 0, 1 ) );
				parameter.AddBreakRewardItem( new ResultParameter.ResultItemData( 1, 1 ) );
				parameter.AddBreakRewardItem( new ResultParameter.ResultItemData( 2, 1 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 0, 1 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 1, 2 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 2, 3 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 3, 1 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 4, 2 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 5, 3 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 6, 1 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 7, 2 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 8, 3 ) );
				parameter.AddMissionRewardItem( new ResultParameter.ResultItemData( 9, 1 ) );
				SingletonDeletableMonoBehaviour< ResultManager >.Instance.CreateResult( parameter );
			}

			SingletonDeletableMonoBehaviour< ResultManager >.Instance.PlayBGM();
		}

		return true;
	}
}
