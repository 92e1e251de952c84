/*
 * Runs a full-screen black overlay found under UIManager. FadeOut animates its colour to opaque
 * black and FadeIn animates it back to transparent, over a given time or the 0.2 s default with a
 * cubic ease-out, or at once when the time is zero or less. Either fade activates the overlay and
 * opens it in WindowFocusManager if it was hidden. Update deactivates and closes it once a fade-in
 * has finished, and IsAnimation lets other managers wait for a running fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFadeManager : SingletonMonoBehaviour<UIFadeManager> , IWindow {

	#region define value
	private const string path_root = "FadeUI";
	private const string path_back_ground = path_root+"/BackGround";
	private const float ANIMATION_TIME_DEFAULT = 0.2f;
	#endregion

	#region private field
	private GameObject root;
	private Image image;
	private UIAnimationController animation_controller;
	private ParamUIAnimation animation_param;
	/// <summary>
	/// The two target colours differ only in alpha: fade-in ends transparent and fade-out ends
	/// opaque.
	/// </summary>
	private Color color_fade_in = new Color(0, 0, 0, 0);
	private Color color_fade_out = new Color(0, 0, 0 ,1);
	#endregion

    #region IWindow
    public bool IsEnableControll
    {
        get
        {
            return false;
        }
    }
    public WindowPriority Priority
    {
        get
        {
            return WindowPriority.CommonFade;
        }
    }
    public void OnEscape()
    {
    }
    #endregion

	public bool IsFadeIn{
		get;
		private set;
	}

	private void Awake() {
		SetParent ("UIManager");
		root = UIManager.FindChildObject(path_root);
		if (null == root) {
			return;
		}
		// The overlay starts hidden, so the first fade call is the one that opens it as a window.
		root.SetActive (false);
	}

	private void Start() {
		if (null != root) {
			root.transform.localPosition = UIManager.AnchorPosition (AnchorHoriz.Center, AnchorVert.Center);
		}
		GameObject go = UIManager.FindChildObject (path_back_ground);
		if (null == go) {
			return;
		}
		image = go.GetComponent<Image> ();
		// image and animation_controller are assigned only here, so fades need Start to have run
		// first.
		animation_controller = go.GetComponentWithAdd<UIAnimationController> ();
		animation_param = new ParamUIAnimation ();
	}

	public bool IsAnimation(){
		if (null == animation_controller) {
			return false;
		}

		// True while a fade is running; with no controller, for example when the background is
		// missing, it reports false.
		return !animation_controller.is_end;
	}

	#region update
	private void Update() {
		// Only a finished fade-in closes the overlay; a finished fade-out leaves the black screen
		// up and registered.
		if (IsFadeIn
			&& animation_controller.is_end 
			&& root.activeSelf){
			root.SetActive (false);
			Singleton<WindowFocusManager>.Instance.CloseWindow (this);
		}
	}
	#endregion

	/// <summary>
	/// 暗転からの明転処理を行う
	/// </summary>
	/// <param name="_animation_time">明転アニメーション時間[s] _animation_time が0以下なら即時に明転させる</param>
	public void FadeIn(float _animation_time){
		fade_in (_animation_time);
	}

	/// <summary>
	/// 暗転から明転処理をデフォルトの時間で行う
	/// </summary>
	public void FadeIn(){
		fade_in(ANIMATION_TIME_DEFAULT);
	}

	private void fade_in(float _animation_time){
		// Set before the animation starts, so that Update knows the finished animation was a
		// fade-in.
		IsFadeIn = true;

		if (!root.activeSelf) {
			root.SetActive(true);
			Singleton<WindowFocusManager>.Instance.OpenWindow (this);
		}

		// 0秒時間の場合は即時に明転を行う
		if(_animation_time <= 0){
			image.color = color_fade_in;
			animation_controller.Stop ();
			return;
		}

		// The fade starts from the current colour, so a fade-in that interrupts a half-done
		// fade-out continues from that alpha instead of from full black.
		animation_param.SetColorAnimation (image.color, color_fade_in, InterpolationType.EoutCubic);
		animation_param.SetAnimationTime (_animation_time);
		animation_controller.RunAnimation (animation_param);
	}
	/// <summary>
	/// 暗転処理を行う
	/// </summary>
	/// <param name="_animation_time">暗転アニメーション時間[s] _animation_timeが0以下なら即時に暗転させる</param>
	public void FadeOut(float _animation_time){
		fade_out (_animation_time);
	}

	/// <summary>
	/// 暗転処理をデフォルトのアニメーション時間で行う
	/// </summary>
	public void FadeOut(){
		fade_out (ANIMATION_TIME_DEFAULT);
	}

	private void fade_out(float _animation_time){
		// Clearing the flag keeps Update from closing the overlay while it is black.
		IsFadeIn = false;

		// Registers with the focus manager when the layer is first shown, as fade_in does.
		if (!root.activeSelf) {
			root.SetActive (true);
			Singleton<WindowFocusManager>.Instance.OpenWindow (this);
		}

		// 0秒時間の場合は即時に暗転を行う
		if(_animation_time <= 0){
			// The colour snaps to opaque black and any running fade is stopped.
			image.color = color_fade_out;
			animation_controller.Stop ();
			return;
		}

		animation_param.SetColorAnimation (image.color, color_fade_out, InterpolationType.EoutCubic);
		animation_param.SetAnimationTime (_animation_time);
		animation_controller.RunAnimation (animation_param);
	}
}
