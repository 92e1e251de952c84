/// <summary>
/// ストーリーパートの再生を管理する
/// @note ドライブルームUI時のストーリー再生専用を想定
/// </summary>
public class StoryPartPlayWithFade {
	/// <summary>
	/// チュートリアルのストーリーパート再生ステート
	/// </summary>
	private enum TutorialStoryPartState {
		WaitBeginStoryPart,	// ストーリーパート準備待ち中
		WaitLoadStoryPart,	// ストーリーパートロード中
		WaitEndStoryPart,	// ストーリーパート終了待ち中
		End,				// 終了
	}

	//=========================================================================
	// メンバ変数
	//=========================================================================

	private int story_part_id;	// 再生するストーリーパートID
	/// <summary>
	/// The constructor sets this to End, so isEnd is true before any PlayStoryPart call.
	/// </summary>
	private TutorialStoryPartState current_state;	// 現在のステート

	/// <summary>
	/// コンストラクタ	
	/// </summary>
	public StoryPartPlayWithFade() {
		// 初期化処理
		set_state(TutorialStoryPartState.End);
	}

	/// <summary>
	/// 終了状態かどうか
	/// </summary>
	public bool isEnd {
		get {
			return this.current_state == TutorialStoryPartState.End;
		}
	}

	/// <summary>
	/// ストーリーパート開始待ち状態かどうか
	/// </summary>
	public bool isWaitStartStoryPart {
		get {
			// True from PlayStoryPart until the story part's initialize callback runs.
			return (this.current_state == TutorialStoryPartState.WaitBeginStoryPart ||
					this.current_state == TutorialStoryPartState.WaitLoadStoryPart);
		}
	}

	//=========================================================================
	// ステート制御
	//=========================================================================

	#region ステート制御
	/// <summary>
	/// ステートを変更する
	/// </summary>
	/// <param name="_next_state">次のステート</param>
	private void set_state(TutorialStoryPartState _next_state) {
		this.current_state = _next_state;

		// Only WaitBeginStoryPart has an entry action: it starts the fade-out that
		// update_wait_begin_story_part then waits on.
		switch (_next_state) {
			case TutorialStoryPartState.WaitBeginStoryPart: {
				// ストーリー開始まで画面を見せないため、フェードアウトする
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut();
			}
			break;
			case TutorialStoryPartState.WaitLoadStoryPart: {

			}
			break;
			case TutorialStoryPartState.WaitEndStoryPart: {

			}
			break;
		}
	}
	#endregion ステート制御

	/// <summary>
	/// 更新
	/// </summary>
	public void Update() {
		// The owner must keep calling this, or the begin-wait state never advances. The later
		// states move on only through GameManager's callbacks.
		switch (this.current_state) {
			case TutorialStoryPartState.WaitBeginStoryPart: {
				this.update_wait_begin_story_part();
			}
			break;
		}
	}

	/// <summary>
	/// ストーリーパート開始待ち状態での更新
	/// </summary>
	private void update_wait_begin_story_part() {
		// Holds off while the fade-out from set_state is still animating, so the story part starts
		// only once the screen is hidden.
		if (SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation()) {
			return;
		}

		GameManager.Instance.StartStoryPart(
			this.story_part_id,
			this.on_story_part_initalize,
			this.on_story_part_finalize
		);

		// Leaving the begin-wait state means StartStoryPart is requested once, since Update does
		// nothing in WaitLoadStoryPart.
		this.set_state(TutorialStoryPartState.WaitLoadStoryPart);
	}

	/// <summary>
	/// ストーリーパートを再生する
	/// </summary>
	/// <param name="_story_part_id"></param>
	public void PlayStoryPart(int _story_part_id) {
		this.story_part_id = _story_part_id;
		// Calling again while playing overwrites the ID and restarts from the fade-out.
		this.set_state(TutorialStoryPartState.WaitBeginStoryPart);
	}

	/// <summary>
	/// ストーリーパートの初期化処理が完了したときの通知
	/// </summary>
	/// <param name="_is_success">成功したか</param>
	private void on_story_part_initalize(bool _is_success) {
		// シーン制御のストーリーパートフェード処理
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn(0);

		// FadeIn runs before this check, so the screen is restored even when initialization fails,
		// and the state goes straight to End.
		if (!_is_success) {
			this.set_state(TutorialStoryPartState.End);
			return;
		}

		this.set_state(TutorialStoryPartState.WaitEndStoryPart);
	}

	/// <summary>
	/// ストーリーパートの終了通知
	/// </summary>
	private void on_story_part_finalize() {
		// ドライブルームに出る時のストーリーの処理
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut(0);

		// Reaching End makes isEnd true, with the screen left faded out after the story.
		this.set_state(TutorialStoryPartState.End);
	}
}
