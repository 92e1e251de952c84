/*
 * Runs a scripted explanation as a coroutine that is stepped by hand. A subclass supplies
 * execute(); Open shows the root and creates the iterator; each Update advances it one step; when
 * it ends, Close hides the root. The protected helpers are sub-iterators that execute steps frame
 * by frame. talk waits on a flag that the tap-collision callback clears, and wait_trigger waits on
 * a flag that Trigger clears.
 */
#pragma warning disable 1591

using UnityEngine;
using System.Collections;

/// <summary>説明用Controller</summary>
public abstract class ExplanationControllerBase
{
	#region const

	/// <summary>const : 矢印X補正値</summary>
	private const float ARROW_OFFSET_X = -10.0f;
	/// <summary>矢印Y補正値</summary>
	private const float ARROW_OFFSET_Y = 10.0f;

	#endregion

	#region vars

	/// <summary>説明用Root</summary>
	protected UIExplanationRoot explanation_root;

	/// <summary>説明用Cor</summary>
	protected IEnumerator enumerator_execute;
	
	/// <summary>待機フラグ [クリック用]</summary>
	private bool is_wait_tap;
	/// <summary>待機フラグ [トリガー用]</summary>
	private bool is_wait_trigger;

	/// <summary>デリゲート</summary>
	private System.Action<int> action;

	#endregion

	#region default methods

	/// <summary>実行法</summary>
	protected abstract IEnumerator execute();

	/// <summary>Constructor</summary>
	public ExplanationControllerBase(UIExplanationRoot _explanation_root)
	{
		// 初期化
		this.explanation_root = _explanation_root;
		// The root starts hidden, and only Open shows it.
		this.explanation_root.gameObject.SetActive(false);
		// A tap on the collision clears is_wait_tap, which lets talk move on to its next string.
		this.explanation_root.SetCallbackTapCollision( () => { this.is_wait_tap = false; } );
	}

	/// <summary>プロパティ : 説明中かどうか</summary>
	public bool IsOpen { get; private set; }

	/// <summary>プロパティ : キャラの可動域(キャラ座標から過ぎた時点で終了)</summary>
	protected virtual float frameDetachRange { get { return 16.0f; } }

	/// <summary>プロパティ : Character演出開始座標</summary>
	protected virtual int characterMoveStart { get { return 1230; } }
	/// <summary>プロパティ : Character演出終了座標</summary>
	protected virtual int characterMoveFinish { get { return 650; } }
	/// <summary>プロパティ : Character演出速度</summary>
	protected virtual int characterMoveSpeed { get { return 80; } }

	#endregion

	#region public methods

	/// <summary>更新</summary>
	public void Update()
	{
		// 再生
		if(this.enumerator_execute != null)
		{
			// The sequence advances exactly one step per Update. When execute has no steps left,
			// Close hides the root and drops the iterator.
			bool _is_play = this.enumerator_execute.MoveNext();

			// 再生終了
			if(!_is_play)
			{
				// 終了
				this.Close();
			}
		}

		// Blink
		if(this.explanation_root != null)
		{
			this.explanation_root.UpdateBlinkAlphaAnimationLine();
		}
	}

	/// <summary>説明開始</summary>
	public void Open()
	{
		// 開いている場合は無視
		if(this.IsOpen){ return; }

		// ON
		this.explanation_root.gameObject.SetActive(true);

		// 初期化
		this.explanation_root.Init();

		// 説明
		if(this.enumerator_execute == null)
		{
			// Close sets the iterator back to null, so every reopen restarts the sequence from the
			// beginning. Its body first runs on the next Update, not here.
			this.enumerator_execute = this.execute();
		}
		else
		{
		}

		this.IsOpen = true;

		// 描画順制御OPEN
		WindowFocusManager _manager = Singleton<WindowFocusManager>.Instance;
		_manager.OpenWindow(this.explanation_root);
	}

	/// <summary>説明終了</summary>
	public void Close()
	{
		// 開いていない場合は無視
		if(!this.IsOpen){ return; }

		// OFF
		this.explanation_root.gameObject.SetActive(false);

		// 開放
		this.enumerator_execute = null;

		this.IsOpen = false;

		// 描画順制御CLOSE
		WindowFocusManager _manager = Singleton<WindowFocusManager>.Instance;
		// Open and Close each return early on a repeated call, so every OpenWindow is matched by
		// one CloseWindow.
		_manager.CloseWindow(this.explanation_root);
	}

	/// <summary>トリガー解除処理</summary>
	public void Trigger()
	{
		// This only ends a wait that has already started. wait_trigger sets the flag to true again
		// when it is first stepped.
		this.is_wait_trigger = false;
	}

	/// <summary>[デリゲート登録] トリガー操作が入った時</summary>
	public void SetCallbackAction(System.Action<int> _action)
	{
		this.action = _action;
	}

	#endregion

	#region private methods

	/// <summary>会話処理</summary>
	protected IEnumerator talk(string[] _texts)
	{
		int _index = 0;
		// Each string is shown, then waits for one tap, so two strings need two taps. An empty
		// array returns at once.
		while(_index < _texts.Length)
		{
			// テキスト設定
			this.explanation_root.SetTextTalkMessage(_texts[_index]);
			_index += 1;

			// コリジョンにタップが入るまで待機
			this.is_wait_tap = true;
			// Setting the flag right before waiting cancels any tap that landed while the previous
			// string was shown.
			while(this.is_wait_tap){ yield return null; }
		}
	}

	/// <summary>Trigger待機</summary>
	protected IEnumerator wait_trigger()
	{
		// フラグ設定
		this.is_wait_trigger = true;
		// The flag is set on the first MoveNext, not when the iterator is created. So a Trigger
		// call made before that first step, even one made inside the callback, is overwritten.
		while(this.is_wait_trigger){ yield return null; }
	}

	/// <summary>キャラ演出</summary>
	protected IEnumerator wait_move_character_x(int _start_x, int _goal_x, int _speed)
	{
		int _current_x = _start_x;

		// 左から右の場合
		if(_start_x < _goal_x)
		{
			// Moving right, the position grows by _speed each frame. The step that reaches or
			// passes the goal breaks out without yielding.
			while(_current_x < _goal_x)
			{
				_current_x += _speed;
				if(_current_x >= _goal_x)
				{
					_current_x = _goal_x; break;
				}

				this.explanation_root.SetPositionTalkCharacterImage(_current_x);

				yield return null;
			}
		}
		// 右から左の場合
		else
		{
			// Example: from 1230 to 650 at speed 80, positions 1150 down to 670 take one frame
			// each. The next step, 590, passes the goal and is clamped to 650.
			while(_current_x > _goal_x)
			{
				_current_x -= _speed;
				if(_current_x <= _goal_x)
				{
					_current_x = _goal_x; break;
				}

				this.explanation_root.SetPositionTalkCharacterImage(_current_x);
				yield return null;
			}
		}
		// This places the clamped final position. When start equals goal, neither loop runs and
		// only this call moves the image.
		this.explanation_root.SetPositionTalkCharacterImage(_current_x);
	}

	/// <summary>[デリゲート呼び出し] トリガー番号</summary>
	protected void call_action(int _number)
	{
		if(this.action != null)
		{
			this.action.Invoke(_number);
		}
	}

	/// <summary>Character画像設定</summary>
	protected IEnumerator set_sprite(UIExplanationRoot.ExplanationCharacter _explanation_character)
	{
		this.explanation_root.SetSpriteAndLoadCharacter(_explanation_character);
		// Polls once per frame until the root reports that the character sprite has loaded.
		while(!this.explanation_root.IsLoadEndSpriteCharacter){ yield return null; }
	}

	/// <summary>Tips画像設定</summary>
	protected IEnumerator set_sprite_tips(string _sprite_name)
	{
		this.explanation_root.SetSpriteAndLoadTips(_sprite_name);
		while(!this.explanation_root.IsLoadEndSpriteTips){ yield return null; }
	}

	/// <summary>enum : 矢印をどの部位にセットしているか</summary>
	protected enum ArrowPosY { Up, Center }
	/// <summary>矢印設定</summary>
	protected void set_active_line_and_arrow(float x, float y, float w, float h, ArrowPosY _enum_arrow_pos_y = ArrowPosY.Up)
	{
		this.explanation_root.SetLineData(x, y, w, h);

		float _arrow_posy = 0;
		switch(_enum_arrow_pos_y)
		{
			// default is stacked on the Up label, so any other value also puts the arrow above the
			// line.
			default:
			// 上
			case ArrowPosY.Up:     _arrow_posy = y + (h / 2.0f) + ARROW_OFFSET_Y; break;
			// 中央
			case ArrowPosY.Center: _arrow_posy = y; break;
		}
		
		// Example: x=-370, y=50, w=470, h=110 with Up puts the arrow at (-370-235-10, 50+55+10) =
		// (-615, 115).
		this.explanation_root.SetArrowPosition(x - (w / 2.0f) + ARROW_OFFSET_X, _arrow_posy);
	}

	#endregion
}
