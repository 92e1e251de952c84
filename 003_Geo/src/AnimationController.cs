/*
 * Drives two Animation components from integer IDs, found in Awake by their object names Chara and
 * Move. AddAnimationClip and the AddID overloads map each ID to an AnimationNamesPair. The play
 * methods look the ID up, start the chara clip and then the pair's move clip, and give both states
 * one speed. current_playing_chara and current_playing_move hold the states that the getters and
 * ChangePlaySpeed read. current_playing_id holds the last requested ID and is -1 after
 * StopAnimation.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationController : MonoBehaviour {
	//const
	/**
	 * キャラ関連のAnimationBoneのルートオブジェクト名
	 */
	private const string NAME_ROOT_CHARA = "Chara";
	/**
	 * 移動関連のAnimationBoneのルートオブジェクト名
	 */
	private const string NAME_ROOT_MOVE = "Move";

	/**
	 * キャラ関連
	 * 手動でAnimationのIDを割り振る時に使う再生レイヤー
	 */
	private Animation animation_chara;
	/**
	 * 移動関連
	 * IDにより再生し分ける
	 */
	private Animation animation_move;

	/**
	 * 現在再生中のAnimationState
	 * キャラ部分
	 */
	private AnimationState current_playing_chara;
	/**
	 * 現在再生中のAnimationState
	 * 移動部分
	 */
	private AnimationState current_playing_move;

	/**
	 * 現在再生中のID
	 */
	private int current_playing_id = -1;
	public int CurrentPlayingId {
		get { return current_playing_id; }
	}

	/**
	 * IDとAnimationClip名指定型の辞書
	 */
	private Dictionary<int , AnimationNamesPair> dict_animation_name = new Dictionary<int, AnimationNamesPair>();

	//method
	//getter
	/**
	 * 何かのAnimationを再生中かどうか
	 */
	public bool IsPlayingAnyAnimation { get { return animation_chara.isPlaying; } }
	/**
	 * 再生中のAnimationはループ再生のAnimationと同じかどうか
	 */
	public bool IsPlayingLoop { get { return current_playing_chara != null ? current_playing_chara.wrapMode == WrapMode.Loop : false; } }
	/**
	 * 再生中のAnimationの長さ
	 */
	public float CurrentLength { get { return current_playing_chara != null ? current_playing_chara.length : -1; } }
	/**
	 * 再生速度
	 */
	public float CurrentPlaySpeed { get { return current_playing_chara != null ? current_playing_chara.speed : 0; } }

	/** ---------------------------------------------------------------------- **/

	//user-method
	/**
	 * 初期化
	 */
	private void Awake() {
		// Every play and stop method uses the two fields filled here, and a missing Chara or Move
		// object leaves its field null.
		memorize_animation_components();
	}

	/**
	 * Animationの持っている子オブジェクトに応じてAnimationのコンポーネントを振り分けてメンバ変数に代入
	 * 子オブジェクトの名前によってキャラ或いは移動に割り振る
	 */
	private void memorize_animation_components() {
		// GetComponentsInChildren also returns an Animation on this object itself. Components
		// under other names are ignored, and when two share a name the later one found wins.
		Animation[] anims = transform.GetComponentsInChildren<Animation>();
		foreach(Animation anim in anims) {
			switch(anim.gameObject.name) {
			case NAME_ROOT_CHARA:
				animation_chara = anim;
				animation_chara.cullingType = AnimationCullingType.AlwaysAnimate;
				break;
			case NAME_ROOT_MOVE:
				animation_move = anim;
				animation_move.cullingType = AnimationCullingType.AlwaysAnimate;
				break;
			}
		}
	}

	/**
	 * AnimationIDから割り振られているAnimationを引き出す
	 * @param int ID
	 * @return AnimationNamePair 名前のペア
	 */
	private AnimationNamesPair get_animation_names(int _id) {
		if(!dict_animation_name.ContainsKey(_id)) {
			return null;	//登録されていないID
		}
		return dict_animation_name[_id];
	}

	/**
	 * Animationの再生
	 */
	public bool PlayAnimation(int _id, float _speed){
		// Stopping first sets current_playing_id to -1, so play_move_animation compares against -1
		// instead of the previous ID and starts the move clip with Play.
		StopAnimation();
		bool ret = play_animation(_id, _speed, false);
		// The ID is recorded even when play_animation returns false for an unknown ID or clip.
		current_playing_id = _id;
		return ret;
	}

	/**
	 * ループ再生のAnimationの再生
	 */
	public bool PlayLoopAnimation(int _id, float _speed){
		StopAnimation();
		bool ret = play_animation(_id, _speed, true);
		current_playing_id = _id;
		return ret;
	}

	/**
	 * Animationのクロスフェード再生
	 * @param int ID
	 */
	public void PlayAnimationCrossFade(int _id, float _speed, float _fade_time){
		// No stop comes before the crossfade, so the previous ID is still current while
		// play_move_animation decides whether to rewind or replay the move clip.
		play_animation_crossfade(_id, _speed, _fade_time);
		current_playing_id = _id;
	}

	/**
	 * Animationの再生を中止する
	 */
	public void StopAnimation(){
		animation_chara.Stop();
		animation_move.Stop();
		// current_playing_chara and current_playing_move are kept, so the length, speed and time
		// getters still read the stopped states.
		current_playing_id = -1;
	}

	/**
	 * 移動Animationのみ再生中止する
	 */
	public void StopMoveAnimation() {
		animation_move.Stop();
		current_playing_move = null;
	}

	/**
	 * Animationを再生する
	 */
	private bool play_animation(int _id, float _speed, bool _for_loop) {
		bool is_play = false;
		if(!dict_animation_name.ContainsKey(_id)) {
			return false;
		}
		AnimationNamesPair names = dict_animation_name[_id];
		AnimationState anim_state = get_animation_state_chara(names.Chara);

		if(null == anim_state) {
			is_play = false;
		} else {
			if(_for_loop) {
				anim_state.wrapMode = WrapMode.Loop;
			}
			current_playing_chara = anim_state;
			animation_chara.Play(current_playing_chara.name);
			is_play = true;

			if(_for_loop) {
				// Loop playback starts the move clip and applies the speed before returning.
				play_move_animation(_id);
				ChangePlaySpeed(_speed);
				return is_play;
			}
			play_move_animation(_id);
		}

		//上で失敗したらここはやらない
		if(is_play) {
			// Reached with is_play true only on the non-loop path. Like the loop branch, it
			// applies _speed after the move clip has started, so both states get the speed.
			ChangePlaySpeed(_speed);
		}
		return is_play;
	}

	/**
	 * 移動Animationの再生
	 * essential よりも後に呼び出してね
	 */
	private void play_move_animation(int _id) {
		if(!dict_animation_name.ContainsKey(_id)) {
			return;
		}
		AnimationNamesPair names = dict_animation_name[_id];
		AnimationState anim_state = get_animation_state_move(names.Move);

		if(anim_state != null) {
			// current_playing_id still holds the earlier ID here, because callers update it only
			// after playing. If that ID uses the same move name, the move clip is rewound to 0
			// instead of being played anew.
			if(dict_animation_name.ContainsKey(current_playing_id) && names.Move == dict_animation_name[current_playing_id].Move) {
				//再生中の_idと再生したいidの移動Animationが同じだった
				animation_move[names.Move].time = 0;
			} else {
				//今再生しているぶんが変わった
				animation_move.Play(names.Move);
			}
			current_playing_move = anim_state;
		} else {
			// When this ID has no move clip, the move layer stops but current_playing_move still
			// points at the old state.
			animation_move.Stop();
		}
	}

	/**
	 * クロスフェード再生をする
	 */
	private bool play_animation_crossfade(int _id, float _speed, float _fade_time) {
		bool is_play = false;
		if(!dict_animation_name.ContainsKey(_id)) {
			return false;
		}
		AnimationNamesPair names = dict_animation_name[_id];
		AnimationState anim_state = get_animation_state_chara(names.Chara);

		// A crossfade needs something already playing and a different target clip. With nothing
		// played yet, or with the current clip requested again, it returns false and changes
		// nothing.
		if(null == anim_state || current_playing_chara == null || current_playing_chara.name == anim_state.name) {
			is_play = false;
		} else {
			// CrossFadeQueued with CompleteOthers starts the fade once the other clips finish and
			// returns the queued state. That state becomes current, so later speed changes reach
			// it.
			current_playing_chara = animation_chara.CrossFadeQueued(anim_state.name, _fade_time, QueueMode.CompleteOthers);
			is_play = true;
			play_move_animation(_id);
		}

		//上で失敗したらここはやらない
		if(is_play) {
			ChangePlaySpeed(_speed);
		}
		return is_play;
	}

	/**
	 * AnimationStateを名前から引き出す
	 */
	private AnimationState get_animation_state_chara(string _animation_name) {
		if(string.IsNullOrEmpty(_animation_name)) {
			return null;	//存在しないAnimationを検索
		}
		return animation_chara[_animation_name];
	}
	private AnimationState get_animation_state_move(string _animation_name) {
		if(string.IsNullOrEmpty(_animation_name)) {
			return null;	//存在しないAnimationを検索
		}
		return animation_move[_animation_name];
	}

	/**
	 * 再生中かどうかを取得する
	 */
	public bool IsPlaying(int _id){
		AnimationNamesPair names =  get_animation_names(_id);
		if(names == null) {
			return false;
		}
		return animation_chara.IsPlaying(names.Chara);
	}
	public bool IsPlayingMove() {
		return current_playing_move != null ? animation_move.IsPlaying(current_playing_move.name) : false;
	}

	/**
	 * どんなモーションデータかわからないが全体の長さ取得します
	 * ないAnimationを指定したら-1が返ってきます
	 */
	public float GetAnimationLength(int _id) {
		float pass = -1; //failedValue
		AnimationNamesPair names = get_animation_names(_id);
		if(names == null) {
			return pass;
		}
		pass = GetAnimationLength(names.Chara);
		return pass;
	}
	/**
	 * 名前を指定してAnimationの全体の長さ取得
	 * @param string AnimationClipの名前
	 * @return float Animationが存在しなかったらfailedValue
	 */
	public float GetAnimationLength(string _name) {
		float pass = -1; //failedValue
		AnimationState anim_state = get_animation_state_chara(_name);

		if(anim_state != null) {
			pass = anim_state.length;
		}
		return pass;
	}

	/**
	 * 現在再生中のAnimationの再生時間
	 * ループ再生のAnimationだった場合、_fixedはtrueにする
	 * @param bool _fixed 常に0～再生時間に収める
	 * @return float Animation再生していなかったらfailedValue
	 */
	public float GetPassdTime(bool _fixed) {
		float pass = 0;

		if(current_playing_chara == null){
			return -1;
		}

		if(current_playing_chara != null){
			if(IsPlayingLoop && _fixed){
				// A looping state's time keeps growing past its length, and the remainder folds it
				// back: time 5.5 with length 2 gives 1.5.
				pass = current_playing_chara.time % CurrentLength;
			} else {
				pass = current_playing_chara.time;
			}
		}else{
			pass = -1; //failedVal
		}
		return pass;
	}

	/**
	 * 再生中のAnimationの速度を変更できるようにする
	 * @param float 再生速度
	 */
	public void ChangePlaySpeed(float _speed){
		if(current_playing_chara == null){
			return;
		}
		current_playing_chara.speed = _speed;

		// After StopMoveAnimation current_playing_move is null, so only the chara speed changes.
		if(null == current_playing_move) {
			return;
		}
		current_playing_move.speed = _speed;
	}

	/**
	 * Animationクリップとそのクリップを再生させるIDをセットする(とても重い)
	 * @param int IDを指定
	 * @param Animation AnimationクラスにセットしているAnimationClipを指定
	 */
	public void AddAnimationClip(int _id, AnimationClip _chara, AnimationClip _move) {
		if(null == animation_chara) {
			return;
		}
		if(null == _chara) {
			return;
		}

		// Re-adding an ID replaces its name pair, while the clips added before stay on both
		// Animation components.
		if(dict_animation_name.ContainsKey(_id)) {
			dict_animation_name.Remove(_id);
		}

		//キャラ関連
		string name_anim_chara = _chara.name;
		// An empty move name makes get_animation_state_move return null, so playing this ID stops
		// the move layer.
		string name_anim_move = string.Empty;

		animation_chara.AddClip(_chara, name_anim_chara);

		//移動関連
		if(null != _move) {
			name_anim_move = _move.name;
			animation_move.AddClip(_move, name_anim_move);
		}

		AnimationNamesPair pair = new AnimationNamesPair(name_anim_chara, name_anim_move);
		dict_animation_name.Add(_id, pair);
	}

	/**
	 * IDからAnimationの割り当て
	 * @param int IDを指定
	 * @param string String AnimationClipの名前を指定
	 */
	public bool AddID(int _id, string _chara_name) {
		if(string.IsNullOrEmpty(_chara_name)) {
			return false;
		}

		//キャラ関連
		AnimationNamesPair pair = new AnimationNamesPair(_chara_name, string.Empty);
		// Only clips already added to the chara Animation are accepted. The move name is left
		// empty, so this ID plays no move clip.
		if(null == animation_chara[_chara_name]) {
			return false;
		}

		// This overload does not remove an existing entry, so Dictionary.Add throws
		// ArgumentException when _id is already mapped.
		dict_animation_name.Add(_id, pair);
		return true;
	}

	/**
	 * AnimationNamesPairからAnimationの割り当て
	 */
	public bool AddID(int _id, AnimationNamesPair _names_pair) {
		if(_names_pair == null) {
			return false;
		}
		if(dict_animation_name.ContainsKey(_id)) {
			dict_animation_name.Remove(_id);
		}
		// Any existing mapping is replaced, and the pair is stored as given with no check that its
		// clips exist.
		dict_animation_name.Add(_id, _names_pair);
		return true;
	}

}
