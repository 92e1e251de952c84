/*
 * Shows the maintenance error dialog with localized title, message and a single Close button,
 * through ErrorDialogManager. Pressing Close opens the maintenance information page first and then
 * runs the caller's action, if one was given.
 */
using System;
using UnityEngine;

public class MaintenanceManager : Singleton<MaintenanceManager>
{
    public MaintenanceManager() { }

    /// <summary>
    /// メンテナンスエラー時のダイアログを表示
    /// </summary>
    /// <param name="_end_action">ダイアログを閉じた場合の挙動</param>
    public void OpenErrorDialogMaintenance(Action _end_action)
    {
        //「メンテナンスダイアログを出します」
        DialogBoxParameter dialog_param = new DialogBoxParameter(
            Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MaintenanceDialogTitle),
            Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.MaintenanceDialogMessage));
        dialog_param.AddButtonParameter(
            Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
            () => {
                // メンテナンス情報のページを開く
                Application.OpenURL(ApplicationSettings.MAINTENANCE_URL);

                // 外部から指定されたアクション
                if (_end_action != null)
                    _end_action();
            },
            true);
        // The dialog is only built here; display and the button callback are handled by
        // ErrorDialogManager.
        SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox(dialog_param);
    }
}
