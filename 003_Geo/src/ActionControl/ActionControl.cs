using UnityEngine;

namespace ActionControl {
	/// <summary>
	/// 移動方向
	/// </summary>
	public enum MOVE_DIRECTION {
		/// <summary>
		/// Neutral is zero, so a default direction is no movement.
		/// </summary>
		Neutral = 0,		//移動入力時も無入力状態を維持
		Forward = 1,		//前進状態を維持
		Backward = 2,
		Right = 3,
		Left = 4,
	}

	/// <summary>
	/// モーションの関連性
	/// </summary>
	public enum MotionsRelativity {
		Single = 0,			//関連する前後のモーション無し
		None = Single,		//ActionsMotionName での呼び名
		Separated = 1,		//関連前後のモーション有り
	}
	
	/// <summary>
	/// アクション行動パーツ枠
	/// モーションの関連性タイプ2の場合に利用するフラグ
	/// </summary>
	public enum SeparatedMotionsPart {
		/// <summary>
		/// Parts start at 1, so zero is not a valid part.
		/// </summary>
		Begin = 1,		//アクションパーツ１（開始）
		Loop = 2,		//アクションパーツ２（実行）
		End = 3,		//アクションパーツ３（終了）
	}


	/// <summary>
	/// チャージパーツ
	/// </summary>
	public enum CHARGE_PART {
		/// <summary>
		/// Values follow the order of play: start, then waiting loop, then attack.
		/// </summary>
		ChargeStart = 0,		//チャージ開始
		ChargeLoop = 1,		//チャージ待機ループ
		Attack = 2,		//チャージ攻撃
	}


	/// <summary>
	/// 食うパーツ
	/// </summary>
	public enum EAT_PART {
		/// <summary>
		/// Values follow the eat sequence from charge to the combo distance check.
		/// </summary>
		Charge = 0,				//食うチャージ部分
		ChargeBite = 1,			//食う噛み付きモーション
		ChargeBiteHit = 2,		//食う噛みつきヒット
		ChargeBiteHitDamaged = 3,	//食う噛みつきヒット時の移動中間判定
		ComboBite = 4,			//食うコンボ時噛み付き
		ComboBiteHit = 5,		//食うコンボ時繰り出し可能
		ComboBiteHitDamaged = 6,	//食うコンボ時距離判定

	}


	/// <summary>
	/// 防御パーツ
	/// </summary>
	public enum GUARD_PART {
		Open = 0,		//防御開始時
		Loop = 1,		//防御中
		Close = 2,		//防御終了時
		KnockBack = 3,		//防御成功時
		Landing = 4,		//グライダー防御
	}
}
