/*
 * Shows error dialogs for two application version failures: the version file cannot be found, or
 * the installed version is not the target. Each method builds a dialog from menu text with a
 * single Close button and passes it to the error dialog manager. The optional callback runs when
 * that button is pressed. The second dialog also opens this app's store page before the callback
 * runs.
 */
using UnityEngine;

/**
* @class  ApplicationVersionManager
* @brief  アプリケーションバージョン管理クラス
*//*==========================================================================*/
public class ApplicationVersionManager : Singleton<ApplicationVersionManager>
{
	public ApplicationVersionManager()
	{
	}

	public void		OpenErrorDialogNotFindVersionFile( System.Action _end_action )
	{
		// エラーメッセージの表示
		DialogBoxParameter param = new DialogBoxParameter(
			Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ApplicationVersionDialogNotFindVersionFileTitle ),
			Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ApplicationVersionDialogNotFindVersionFileMessage ) );
		param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close ),
			() => {
				// The callback may be null, and the dialog still closes without it.
				if( null != _end_action ) {
					_end_action();
				}
			}, true );
		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	public void OpenErrorDialogNotTargetVersion( System.Action _end_action )
	{
		DialogBoxParameter param = new DialogBoxParameter(
									Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ApplicationVersionDialogNotTargetVersionTitle ),
									Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ApplicationVersionDialogNotTargetVersionMessage ) );
		param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close ),
			() => {
				Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);
				if( null != _end_action ) {
					_end_action();
				}
			}, true );
		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}
}
