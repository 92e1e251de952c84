/*
 * Pairs a chara clip name with an optional move clip name. SetPlayerMoveName sets Move to MV_ plus
 * the part of Chara after its first underscore. It does so only when PlayerMotionDataManager
 * reports a move motion for that chara name.
 */
using UnityEngine;

public class AnimationNamesPair {

	public AnimationNamesPair(string _chara_name) {
		Chara = _chara_name;
	}

	public AnimationNamesPair(string _chara_name, string _move_name) {
		Chara = _chara_name;
		Move = _move_name;
	}

	//MV_Exなどが無かったらcharaと同じねということを伝える
	public string Chara { get; private set; }
	public string Move { get; private set; }

	//PlayerのAnimation移動名置き換えムーブ入力Excelを持ってくるとき使う
	private char[] SEPARATOR_ANIMATION_GROUP = new char[] { '_' };

	public void SetPlayerMoveName() {
		//プレイヤーのデータが正しいかどうか確認
		if(string.IsNullOrEmpty(Chara)) {
			return;
		}

		if(!Singleton<PlayerMotionDataManager>.Instance.ExistMoveMotion(Chara)) {
			return;
		}

		Move = rename_chara_to_move(Chara);
	}

	/**
	 * キャラ名から移動名を作成
	 */
	private string rename_chara_to_move(string _chara_name) {
		// The split stops at the first underscore, so PL_Run_A gives MV_Run_A.
		string[] charaname_ary = _chara_name.Split(SEPARATOR_ANIMATION_GROUP, 2);
		return "MV_" + charaname_ary[1];
	}
}
