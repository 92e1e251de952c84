/*
 * Draws a UI text label that follows a world position. After FieldTextManager adds this component,
 * it calls SetFont, SetParameter and the animation setters, and then calls UpdatePosition every
 * time the camera updates. In Automatic mode, each Update compares the squared distance from the
 * player camera to target_position with the squared reaction length, and starts the show or hide
 * animation only when that result changes. In Manual mode nothing happens until ManualVisible is
 * called. The world position comes only from UpdateTargetPosition, and the Text is disabled
 * whenever its alpha is at or below zero.
 */
using UnityEngine;
using UnityEngine.UI;
/** @file   FieldText.cs
 *  @brief  フィールド上にUIを置く物
 */
/// <summary> キャラに付属するnameのUI </summary>
public class FieldText : MonoBehaviour
{
	/// <!-- コンポーネント名 -->
	private const string this_name = "UIFieldText";
	/// <!-- 行間の設定 -->
	private const float line_spacing = 1.0f;
	/// <!-- 移動後位置 -->
	private Vector3 target_position = Vector3.zero;
	/// <!-- アニメーション用パラメーター(文字が見えるようになるとき) -->
	private ParamUIAnimation param_to_max = new ParamUIAnimation();
	/// <!-- アニメーション用パラメーター(文字が見えなくなるとき) -->
	private ParamUIAnimation param_to_min = new ParamUIAnimation();
	/// <!-- 対象とrect上で見たときのプレイヤーへのオフセット -->
	private Vector2 local_position = Vector2.zero;
	/// <!-- 文字タイプ -->
	private TextType text_type = TextType.Automatic;

	/// <!-- 対象のpositionにアクセス -->
	public Vector3 worldPosition
	{
		// Returns the last value passed to UpdateTargetPosition, not this object's transform
		// position.
		get { return this.target_position; }
	}

	/// <!-- 文字 -->
	private Text text_name = null;
	/// <!-- rectTransform -->
	private RectTransform this_rect = null;

	/// <!-- 反応する長さ -->
	private float sqr_reaction_length;
	/// <!-- 当たったか -->
	private bool hited;

	/// <!-- 動き -->
	private UIAnimationController ctr_anim = null;
	/// <!-- 文字アウトライン -->
	private OutlineAndGradation out_gra = null;

	/// <!-- 文字の種類 -->
	public enum TextType
	{
		/// <!-- 手動 -->
		Manual,
		/// <!-- 自動 -->
		Automatic,
	}

	/// <!-- 初期化処理 -->
	void Awake()
	{
		this.name = this_name;

		// テキスト作成
		this.text_name = this.gameObject.GetComponentWithAdd<Text>();

		// rectTransformの更新
		this.this_rect = this.gameObject.GetComponentWithAdd<RectTransform>();
		// A fixed 400x100 rect, wide enough for a name line.
		this.this_rect.sizeDelta = new Vector2(400.0f, 100.0f);
		// Scale starts at zero, so the label stays invisible until a scale animation grows it.
		this.this_rect.localScale = Vector3.zero;

		// style
		this.ctr_anim = this.gameObject.GetComponentWithAdd<UIAnimationController>();
	}

	/// Set
	public void SetFont(Font _use_font)
	{
		// font
		this.text_name.font = _use_font;
		this.text_name.alignment = TextAnchor.MiddleCenter;
		this.text_name.lineSpacing = line_spacing;
		// Starting fully transparent means Update keeps the Text disabled until its alpha rises
		// above zero.
		this.text_name.color = Color.clear;
	}

	/// Set
	public void SetParameter(Transform _parent, string _text, float _coll_length, int _font_size, TextType _type)
	{
		// parent変更
		this.transform.SetParent(_parent);

		// テキスト
		this.text_name.text = _text;

		// リアクション長さ計算
		this.sqr_reaction_length = _coll_length * _coll_length;

		// フォントサイズ
		this.text_name.fontSize = _font_size;

		// 文字タイプ
		this.text_type = _type;
	}

	/// 文字
	public void SetText(string _text)
	{
		this.text_name.text = _text;
	}

	/// 文字
	public void SetText(string _text, int _font_size)
	{
		this.text_name.text = _text;
		this.text_name.fontSize = _font_size;
	}

	/// 文字揃えの設定
	public void SetAlignment(TextAnchor _alignment)
	{
		this.text_name.alignment = _alignment;
	}

	/// アニメーションTIME
	public void SetAnimationTime(float _in, float _out)
	{
		// The in time drives the show animation and the out time drives the hide animation.
		this.param_to_max.SetAnimationTime(_in);
		this.param_to_min.SetAnimationTime(_out);
	}

	/// スケールアニメーション
	public void SetScaleAnimation(float _min_size, float _max_size)
	{
		// The two parameter sets mirror each other: with min 0 and max 1, showing scales 0 to 1
		// and hiding scales 1 to 0, both with EaseInOutQuad.
		this.param_to_max.SetScaleAnimation(Vector2.one * _min_size, Vector2.one * _max_size, InterpolationType.EaseInOutQuad);
		this.param_to_min.SetScaleAnimation(Vector2.one * _max_size, Vector2.one * _min_size, InterpolationType.EaseInOutQuad);
	}

	/// エフェクト
	public void SetEffect(Color _gradation_color, Color _outline_color)
	{
		// The outline component is added on the first call only and reused by later calls.
		if (null == out_gra)
		{
			this.out_gra = this.text_name.gameObject.GetComponentWithAdd<OutlineAndGradation>();
		}
		this.out_gra.gradationColor = _gradation_color;
		this.out_gra.effectColor = _outline_color;
	}

	/// 色アニメーション
	public void SetColorAnimation(Color _min, Color _max)
	{
		// The color animation mirrors the same way as scale: showing goes from _min to _max,
		// hiding from _max to _min.
		this.param_to_max.SetColorAnimation(_min, _max, InterpolationType.EaseInOutQuad);
		this.param_to_min.SetColorAnimation(_max, _min, InterpolationType.EaseInOutQuad);
	}

	/// 更新
	public void UpdateTargetPosition(Vector3 _position)
	{
		this.target_position = _position;
	}

	/// 初期化処理
	void Start()
	{

	}
	
	/// 計算
	void Update()
	{
		// If the Text component has been destroyed, the label asks the manager to remove it, and
		// the manager destroys this game object.
		if (null == this.text_name)
		{
			destroy_this();
			return;
		}

		/// タイプごとの処理
		switch (this.text_type)
		{
			// Only Automatic labels check distance here; Manual labels rely on ManualVisible.
			case TextType.Automatic:
				/// 当たり判定
				func_automatic();
				break;
			case TextType.Manual:
				break;
			default:
				break;
		}

		// Disabling a fully transparent Text stops it from being drawn; any alpha above zero turns
		// it back on.
		if (this.text_name.color.a <= 0.0f)
		{
			this.text_name.enabled = false;
		}
		else
		{
			this.text_name.enabled = true;
		}
	}

	/// 自動処理時の処理
	private void func_automatic()
	{
		// The hited flag makes each animation start only on a change between in range and out of
		// range, so an animation is not restarted every frame.
		if(calc_hit())
		{
			if (!this.hited)
			{
				this.ctr_anim.RunAnimation(this.param_to_max);
				this.hited = true;
			}
		}
		else
		{
			if (this.hited)
			{
				this.ctr_anim.RunAnimation(this.param_to_min);
				this.hited = false;
			}
		}
	}

	/// TextTypeがManualの時invokeしてください
	public void ManualVisible(bool _b_active)
	{
		// Does nothing for Automatic labels, so it cannot fight with the distance check.
		if (TextType.Manual != this.text_type)
		{
			return;
		}
		if (_b_active)
		{
			this.text_name.gameObject.SetActive(true);
			// Showing clears any offset set by SetLocalPosition, so the label appears straight at
			// the projected point.
			this.local_position = Vector2.zero;
			this.ctr_anim.RunAnimation(this.param_to_max);
		}
		else
		{
			this.ctr_anim.RunAnimation(this.param_to_min);
		}
	}

	/// アニメーションを強制終了させる
	public void AnimationEnd()
	{
		// Forces the current animation to its final state at once.
		this.ctr_anim.SetToEnd();
	}

	/// UIの更新
	public void UpdatePosition(Camera _p_camera)
	{
		if (null == this.text_name)
		{
			return;
		}

		// スクリーン座標に変換
		Vector3 position;
		// Converts the world point to screen pixels, then subtracts the value UIManager returns
		// for the right/top anchor to get rect coordinates.
		position = _p_camera.WorldToScreenPoint(this.target_position);
		position -= UIManager.AnchorPositionLaw(AnchorHoriz.Right, AnchorVert.Top);

		// 裏側に居たら画面外に飛ばす
		if (0.0f > position.z)
		{
			position = new Vector3(-5000.0f, 0.0f, 0.0f);
		}

		// キャラクタのローカル値適用
		Vector2 ret = position;
		// The per-label offset is added after projection, so it is in rect units, not world units.
		ret += this.local_position;

		// 画面上部を超えたら画面上部に固定
		Vector2 mode = UIManager.AnchorPositionLaw(AnchorHoriz.Center, AnchorVert.Top);
		// Clamps the label below the top edge by half the font size: with fontSize 24, y never
		// goes above the top anchor y minus 12.
		if (ret.y >= mode.y - (this.text_name.fontSize * 0.5f))
		{
			ret.y = mode.y - (this.text_name.fontSize * 0.5f);
		}

		// 反映
		this.this_rect.anchoredPosition = ret;
	}

	/// Playerからのローカル座標を設定する
	public void SetLocalPosition(Vector2 _local)
	{
		this.local_position = _local;
	}

	/// リアクションの長さに入ったかどうか
	private bool calc_hit()
	{
		// Distance is measured from the player camera's position, not from the player; the
		// comparison is inclusive, so with reach 1600 (squared 2,560,000) a point exactly 1600
		// away counts as in range.
		Vector3 cal_pos = this.target_position - SingletonMonoBehaviour<GameManager>.Instance.playerCamera.Position;
		if (cal_pos.sqrMagnitude <= this.sqr_reaction_length)
		{
			return true;
		}
		return false;
	}

	/// 文字を最前面に持ってくる
	public void ShowFront()
	{
		// Moves this label to the end of its priority root's children, so it draws over the other
		// labels in that root.
		this.text_name.transform.SetAsLastSibling();
	}

	/// 削除
	private void destroy_this()
	{
		// The manager removes the label from its list and destroys the game object.
		SingletonDeletableMonoBehaviour<FieldTextManager>.Instance.RemoveText(this);
	}
};
