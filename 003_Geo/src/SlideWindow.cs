using UnityEngine;

/// <summary>
/// スライドして出てくるウィンドウを管理する
/// たとえば戦利品など下からウィンドウを出して表示し、閉じる時は下にスライドするように消すためクラス
/// </summary>
public class SlideWindow
{
	/// <summary>アニメーション時間</summary>
	const float animation_time = 0.12f;
	
	/// <summary>スライドさせるオブジェクト</summary>
	private GameObject gobj_win;
	
	/// <summary>キャンバス</summary>
	private Canvas canvas;
	
	#region スライド位置
	/// <summary>隠しときの位置</summary>
	public Vector2 hidePos{ get; private set; }
	/// <summary>表示するときの位置</summary>
	public Vector2 showPos{ get; private set; }
	#endregion
	
	/// <summary>表示してるか</summary>
	public bool isShow{ get; private set; }
	
	/// <summary>アニメーション管理者</summary>
	private UIAnimationController ctr_anim;
	
	/// <summary>アニメーション終了したか</summary>
	public bool isEndAnimation{
		get{
			if(null == ctr_anim){
				return false;
			}
			return ctr_anim.is_end;
		}
	}
	
	/// <summary>アニメーションのパラメーター</summary>
	private ParamUIAnimation anim_param = new ParamUIAnimation();
	
	/// <summary>矩形のトランスフォーム</summary>
	private RectTransform rect;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_pass">ウィンドウのパス</param>
	public SlideWindow(string _pass)
	{
		gobj_win = UIManager.FindChildObject(_pass);
		if(null == gobj_win){
#if UNITY_EDITOR
			Debug.LogError("not found SlideWindow : " + _pass);
#endif//UNITY_EDITOR
		}
		//キャンバスを確認
		canvas = gobj_win.GetComponent<Canvas>();

		ctr_anim = gobj_win.GetComponentWithAdd<UIAnimationController>();
		anim_param.SetAnimationTime(animation_time);

		rect = gobj_win.GetComponent<RectTransform>();

		hidePos = showPos = rect.anchoredPosition;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		isShow = false;
		if(null != canvas){
			canvas.enabled = false;
		}else{
			gobj_win.SetActive(false);
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	/// <returns>非アクティブになったらtrue</returns>
	public bool Update()
	{
		if(null != canvas){
			if(!isShow && canvas.enabled && ctr_anim.is_end){
				canvas.enabled = false;
				return true;
			}
		}else if(!isShow && null != gobj_win && gobj_win.activeSelf && ctr_anim.is_end){
			gobj_win.SetActive(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 表示アニメーションをかける
	/// </summary>
	public void Show()
	{
		//アクティブにして画面に出す
		if(null != canvas){
			canvas.enabled = true;
		}else{
			gobj_win.SetActive(true);
		}
		
		//アニメーションをかける
		anim_param.SetTranslateAnimation(hidePos, showPos, InterpolationType.Sinusoidal);
		ctr_anim.RunAnimation(anim_param);
		
		//表示してるか
		isShow = true;
	}

	/// <summary>
	/// 画面から非表示にするアニメーションをかける
	/// </summary>
	public void Hide()
	{
		//既に非表示
		if(!isShow){
			//戦利品にとってのここの処理はおまけみたいな
			//既に非表示になってるのにこの処理がきたのは
			//途中で表示アニメーションを停止したこと
			//表示アニメーションを中断させることは一応できるが
			//開放波動で戦利品表示中にがつんと重くなってしまった
			//アクティブにしたがビルボードのせいでアニメーションが一瞬遅延する
			//さらにアニメーションを一瞬で中断させるのは難点がある
			//なのでアニメーションを途中で中断させないように中断要求があると
			//アニメーション終了時に非アクティブの要求になるよう変更した
			return;
		}

		//初期位置に戻す
		anim_param.SetTranslateAnimation(showPos, hidePos, InterpolationType.Sinusoidal);
		ctr_anim.RunAnimation(anim_param);

		//表示してないので
		isShow = false;
	}
	
	/// <summary>
	/// アニメーション時間を変更
	/// </summary>
	public void SetAnimationTime(float _animation_time)
	{
		anim_param.SetAnimationTime(_animation_time);
	}

	/// <summary>
	/// 表示アニメーションの位置を指定する
	/// </summary>
	/// <param name="_pos">表示アニメーションの位置</param>
	public void SetShowPos(Vector2 _pos)
	{
		showPos = _pos;
	}

	/// <summary>
	/// 非表示位置を指定する
	/// </summary>
	/// <param name="_pos">ウィンドウを出したくない位置</param>
	public void SetHidePos(Vector2 _pos)
	{
		hidePos = _pos;
	}
}
