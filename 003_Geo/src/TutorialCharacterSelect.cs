/*
 * Decides where character selection leads for players still in the tutorial or in minimum-resource
 * download mode. BeginCharaSelectScene picks the first character-select screen from the tutorial
 * flag and the player count. SceneChange either routes through the resource download scene,
 * registering itself as the scene changer, or uses the saved tutorial checkpoint to start a
 * mission, enter a fixed field or go to briefing. Field entry is requested asynchronously: success
 * switches to the field scene, and failure shows an error dialog whose button forces a logout.
 */
using Geo.Common;
using UnityEngine;


public class TutorialCharacterSelect : ITutorialSceneChanger
{
	private const int COMPLATE_BRIFING_ORDER_FIELD_SET_ID = 52;
	private const int COMPLATE_ORDER_FIELD_SET_ID = 53;


	public TutorialCharacterSelect()
	{
	}

	/// <summary>
	/// チュートリアルが有効か
	/// </summary>
	public bool isEnableTutorial
	{
		get
		{
    		// Minimum-resource download mode keeps tutorial handling on even after the tutorial is
    		// finished.
    		return (Singleton<PlayerPrefsManager>.Instance.IsFinishedTutorial() == false) || this.isResourceDownloadMinimum;
		}
	}

	/// <summary>
	/// 最低限のリソースを落とすか
	/// </summary>
	public bool isResourceDownloadMinimum
	{
		get
		{
			return ResourceDownloadSceneManager.NextDownloadMode == ResourceDownloadSceneManager.DownloadMode.MinimumRemnant;
		}
	}

	/// <summary>
	/// 一番最初のキャラ選択のシーン
	/// </summary>
	public CharaSelectSceneManager.Scene BeginCharaSelectScene()
	{
        if (Singleton<PlayerPrefsManager>.Instance.IsFinishedTutorial())
            return CharaSelectSceneManager.Scene.SELECT;


        int player_count = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.PlayerAllCount;

        // For an unfinished tutorial, 2 or more players lead to SELECT, exactly 1 to NONE and 0 to
        // CREATE.
        if (player_count > 1)
            return CharaSelectSceneManager.Scene.SELECT;	// すでに育成が進んでいる場合は普通のキャラ選択のシーン

        if (player_count > 0)
            return CharaSelectSceneManager.Scene.NONE;		// チュートリアル用キャラ以外がいた場合はキャラを育成する前のキャラ選択のシーン

		return CharaSelectSceneManager.Scene.CREATE;	// キャラ生成のシーン
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	public void SceneChange()
	{
		if(this.isResourceDownloadMinimum)
		{
			// This object is handed to the download scene as its scene changer before the switch
			// to that scene.
			ResourceDownloadSceneManager.SetMinimumRemnantSceneChanger( this );
			SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene( Scenes.ResourceDownload, SceneManager.ChangeType.Normal );
		}
		else
		{
            // Each listed checkpoint has its own destination; any other checkpoint goes to the
            // briefing scene.
            switch (Singleton<PlayerPrefsManager>.Instance.GetTutorialCheckPoint())
			{
				case GameParameter.TutorialCheckPoint.START_SECOND_MISISON:
					Singleton<ForceTutorialMission>.Instance.KickIntroductoryMissionTutorial( null );
					break;

				case GameParameter.TutorialCheckPoint.TUTORAL_STEP_009_PLAY_BOSS:
					change_to_field( COMPLATE_BRIFING_ORDER_FIELD_SET_ID );
					break;

				case GameParameter.TutorialCheckPoint.ORDER_LIST_EXPLANATION_DONE:
					change_to_field( COMPLATE_ORDER_FIELD_SET_ID );
					break;

				default:
					SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene( Scenes.Briefing, SceneManager.ChangeType.Normal );
					break;
			}
		}
	}

	private void change_to_field( int _field_set_id )
	{
		// The id is narrowed to ushort; both constants used here fit.
		FieldId field_id = FieldId.CreatePermanenceFieldId( (ushort)_field_set_id );
		
		// Only one of the two callbacks runs, and the failure callback carries the field set id
		// along.
		SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter( field_id, FieldPlayerSpawnID.Invalid, this.on_success_field_entrant, ()=>this.on_failed_field_entrant(_field_set_id) );
	}

	private void on_success_field_entrant()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
	}

	private void on_failed_field_entrant( int _field_set_id )
	{
		string t_title   = Singleton<TextDataManager>.Instance.GetErrorText( WordsAndText.ErrorTextID.FilledFieldErrorTitle );
		string t_message = Singleton<TextDataManager>.Instance.GetErrorText( WordsAndText.ErrorTextID.FieldEntrantErrorGoToTitle );

		DialogBoxParameter t_dialog_box_parameter = new DialogBoxParameter( t_title, t_message );
		
		// The button is labelled with the confirm text, and pressing it forces a logout scene
		// change.
		DialogBoxButtonParameter t_ok_button = 
			new DialogBoxButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Confirm ) ,
			                             () => SingletonMonoBehaviour<SceneManager>.Instance.LogoutSceneChange( SceneManager.ChangeType.Force, null ),
			                             true
			);
		
		t_dialog_box_parameter.AddButtonParameter( t_ok_button );
		
		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( t_dialog_box_parameter );
	}
}
