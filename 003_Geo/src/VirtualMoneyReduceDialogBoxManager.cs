/*
 * Singleton front end for the virtual-money spend dialog: on first use it finds the dialog
 * component under the UI root and caches it, then forwards show calls, and force-close calls only
 * while the box is shown; while the UI is absent it does nothing.
 */
using UnityEngine;

/// <summary>
/// 仮想通貨消費ダイアログボックスの管理. UI ルートの VirtualMoneyReduceDialogBox を使う.
/// </summary>
public class VirtualMoneyReduceDialogBoxManager : Singleton<VirtualMoneyReduceDialogBoxManager>
{
	private const string PATH_DIALOG_BOX = "VirtualMoneyReduceDialogBox";

	private UIVirtualMoneyReduceDialogBox dialog_box;

	/// <summary>
	/// ダイアログを表示する. UI が無い時は何もしない.
	/// </summary>
	public void CreateDialobBox( DialogBoxParameter<VirtualMoneyReduceDialogBoxParameter> _parameter )
	{
		UIVirtualMoneyReduceDialogBox box = get_dialog_box();
		if( box == null )
		{
			return;
		}
		box.CreateDialogBox( _parameter );
	}

	/// <summary>
	/// 表示中のダイアログを即座に閉じる
	/// </summary>
	public void ForceClose()
	{
		UIVirtualMoneyReduceDialogBox box = get_dialog_box();
		if( box == null || !box.isShow )
		{
			return;
		}
		box.ForceClose();
	}

	private UIVirtualMoneyReduceDialogBox get_dialog_box()
	{
		// Unity's null check also catches a destroyed component, so the lookup runs again until a
		// box is found.
		if( dialog_box == null )
		{
			GameObject gobj = UIManager.FindChildObject( PATH_DIALOG_BOX );
			if( gobj != null )
			{
				dialog_box = gobj.GetComponent<UIVirtualMoneyReduceDialogBox>();
			}
		}
		return dialog_box;
	}
}
