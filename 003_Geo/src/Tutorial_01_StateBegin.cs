/*
 * Opening step of the first tutorial. It resets the player to default slots, blades, animation and
 * arms with stamina use off, reveals the navigation window, toasts and lock-on, and posts message
 * 1. Once that message is drawn it enables the sub menu and shows a tips box with a collision mask
 * while camera rotation is frozen. It then restores the camera, posts message 2 and restarts the
 * mission text animation before reporting done.
 */
using System.Collections;

public class Tutorial_01_StateBegin : TutorialStateBase
{
	private const string PATH_MESSAGE_BOX_IMAGE = "Tips/tips_09";

	private bool is_end;

	public Tutorial_01_StateBegin()
	{
		is_end = false;
	}

	public bool IsNextState()
	{
		return is_end;
	}

	public IEnumerator Execute()
	{
		// Stamina use stays off until OnFinalizeTutorial switches it back on.
		SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableUsingStamina(false);
		SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetSlotDefault();
		SingletonMonoBehaviour<GameManager>.Instance.playerController.ChangeArmsType(Geo.Common.GameParameter.ArmsModeType.Blades);
		SingletonMonoBehaviour<GameManager>.Instance.playerController.SetDefaultAnimation();
		SingletonMonoBehaviour<GameManager>.Instance.playerController.SetDefaultArmsState();
		SingletonDeletableMonoBehaviour<FieldManager>.Instance.ChangeSkillPanels();
		// Yields at most one frame here, not until the animation finishes.
		if (!SingletonMonoBehaviour<UIMissionText>.Instance.isFinishedAnimation)
		{
			yield return null;
		}
		set_visible_navigation_window(true);
		set_visible_toast_message(true);
		set_visible_lockon(true);
		set_navigation_message(1);
		while (SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			yield return null;
		}
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetTutorialUsable();
		set_visible_sub_menu(true);
		// The title and body come from tips text ids 17 and 18, shown around the image at the
		// Tips/tips_09 path.
		SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.Open(Singleton<TextDataManager>.Instance.GetTipsText(17), "Tips/tips_09", Singleton<TextDataManager>.Instance.GetTipsText(18));
		SingletonMonoBehaviour<UICollisionMaskManager>.Instance.Open();
		// Camera rotation is frozen only while the tips box is open and is freed once it closes.
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = true;
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = true;
		while (SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.IsOpen())
		{
			yield return null;
		}
		SingletonMonoBehaviour<UICollisionMaskManager>.Instance.Close();
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = false;
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = false;
		set_navigation_message(2);
		// Restarts the mission text animation that was checked at the start.
		SingletonMonoBehaviour<UIMissionText>.Instance.InitAnimationMission();
		is_end = true;
	}

	private void set_navigation_message(int _state_id)
	{
		SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(1, _state_id, false);
	}

	private void set_visible_sub_menu(bool _is_visible)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.SubMenu);
	}

	private void set_visible_navigation_window(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.NavigationWindow);
	}

	private void set_visible_toast_message(bool _is_visible)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.ToastMessage);
	}

	private void set_visible_lockon(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.LockOnTarget);
	}
}
