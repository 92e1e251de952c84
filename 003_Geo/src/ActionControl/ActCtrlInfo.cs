/*
 * Holds the shared per-player action state: the selected action, where it may run, elapsed time,
 * motion playback settings and the sub-stage of a guard, eat, charge or dodge. Combo limits are
 * fixed at construction from InitData. Everything else is reset by InitActCtrlInfo and then
 * written by action selection and by the motion code. ConvertToOptinalInteger and
 * SetPartDataFromOptionalInteger pack and unpack, as an int, the one sub-stage that matters for an
 * action.
 */
namespace ActionControl {
	/// <summary>
	/// プレイヤーのアクション制御情報
	/// </summary>
	public class ActCtrlInfo {

		// [ReadOnly] コンボの数の限度値
		public readonly int groundComboLimit; // 地上コンボの数の限度値
		public readonly int airComboLimit;    // 空中アクションコンボの数の限度値


		public ACTION_LOCATION location { get; private set; } // アクションの場所（地上・空中・両方）
		public float passedTime { get; private set; } // アクションにかかっている時間

		public ACTIONS currAction { get; private set; } // 現在選択されているアクション


		public int motionID; // モーションのID
		public float motionLength = -1f;  // モーションの長さ
		public float motionSpeed = 1f; // モーションの速度
		public int motionNo = 1; // ブレード種別によるモーション番号
		public float fadeTime; // フェードアウトで遷移する時間

		// 武器種ごとに異なる情報
		// 状態
		public bool isComboStarted;	// 攻撃コンボが開始されているか
		public bool isAbyssDrive; // アビスドライブ状態か
		public bool canConnectCombo;// 次のコンボが接続できるか
		public bool isSuccessEat;	// 食事を成功させたかどうか
		public bool isSuccessGuard;	// ガードを成功させたかどうか
		public int comboCount;	// コンボ数
		// アクションに関する状態管理
		public GUARD_PART guardPart;	// どっち側のガードをしているか
		public bool isGuardBigKnockback;	// ガードに成功した時大きくのけぞるか
		public EAT_PART eatPart;		// 食事行動の段階
		public CHARGE_PART chargePart; // 溜め行動の段階
		public MOVE_DIRECTION inputDirection;	// 入力された方向
		public bool isBoosted; // ブーストしているか

		/// <summary>
		/// The constructor sets only the limits; until InitActCtrlInfo runs, the other fields hold
		/// their initializers or default enum values.
		/// </summary>
		public ActCtrlInfo(InitData _init_datas) {
			// [set] コンボ数の制限
			groundComboLimit = _init_datas.groundComboLimit;
			airComboLimit = _init_datas.airComboLimit;
		}


		//========================================

		/// <summary>
		/// アクションを初期化する
		/// </summary>
		public void InitActCtrlInfo() {
			// タイム、ステートを初期化
			currAction = ACTIONS.NOTHING;
			passedTime = 0f;
			location = ACTION_LOCATION.Both;
			// プレイヤーの設定。アニメーション情報の初期化
			motionLength = -1f;
			motionID = 0;
			motionSpeed = 1f;
			motionNo = 1;
			fadeTime = 0f;
			isComboStarted = false;
			isAbyssDrive = false;
			canConnectCombo = false;
			isSuccessEat = false;
			isSuccessGuard = false;
			comboCount = 0;
			guardPart = GUARD_PART.Open;
			eatPart = EAT_PART.Charge;
			chargePart = CHARGE_PART.ChargeStart;
			inputDirection = MOVE_DIRECTION.Neutral;
			isBoosted = false;
		}


		/// <summary>
		/// アクショングループに従って、アクションを選択する
		/// </summary>
		public void SelectAction(ACTIONS _act_group, BLADE_TYPE _blade_type) {
			// アクションの場所を取得
			ACTION_LOCATION location = ActCtrlInfoUtility.GetActionLocation(_act_group, _blade_type);
			// アクションの更新
			this.location = location;
			// Selecting any action reopens guardPart, so a guard always starts from Open.
			currAction = _act_group;
			// ガード状態の更新
			this.guardPart = GUARD_PART.Open;
		}

		/// <summary>
		/// アクションの経過時間を更新する
		/// </summary>
		public void UpdatePassedTime(float _time) {
			// The value replaces passedTime rather than adding to it.
			passedTime = _time;
		}


		/// <summary>
		/// 方向タイプに従って、サーバに送る必要があるかどうか
		/// </summary>
		public static bool IsNeedSendComboDodgeDir(MOVE_DIRECTION _dir) {
			// Only Forward and Neutral are excluded; every other direction needs sending.
			if( _dir == MOVE_DIRECTION.Forward )	{ return false; }
			if( _dir == MOVE_DIRECTION.Neutral )	{ return false; }
			return true;
		}



		/// <summary>
		/// アクションによって保持している状況データの取得
		/// </summary>
		public int ConvertToOptinalInteger() {
			// Actions outside the four groups yield 0. For example, GROUND_GUARD yields
			// guardPart's enum value, which SetPartDataFromOptionalInteger called with
			// GROUND_GUARD turns back into guardPart.
			int part_id = 0;
			switch( currAction ) {
				case ACTIONS.GROUND_DODGE:
				case ACTIONS.UJCUBE_DODGE:
					part_id = (int)inputDirection;
					break;
				case ACTIONS.GROUND_GUARD:
				case ACTIONS.AIR_GUARD:
					part_id = (int)guardPart;
					break;
				case ACTIONS.COMBO_EAT:
				case ACTIONS.CHARGE_EAT:
					part_id = (int)eatPart;
					break;
				case ACTIONS.CHARGE_ATTACK:
					part_id = (int)chargePart;
					break;
			}
			return part_id;
		}

		/// <summary>
		/// アクションによって保持している状況データの設定
		/// </summary>
		public void SetPartDataFromOptionalInteger(ACTIONS _action, int _id) {
			// Keyed by the passed action rather than currAction; for unlisted actions every field
			// stays unchanged and the id is ignored.
			switch( _action ) {
				case ACTIONS.GROUND_DODGE:
				case ACTIONS.UJCUBE_DODGE:
					inputDirection = (MOVE_DIRECTION)_id;
					break;
				case ACTIONS.GROUND_GUARD:
				case ACTIONS.AIR_GUARD:
					guardPart = (GUARD_PART)_id;
					break;
				case ACTIONS.COMBO_EAT:
				case ACTIONS.CHARGE_EAT:
					eatPart = (EAT_PART)_id;
					break;
				case ACTIONS.CHARGE_ATTACK:
					chargePart = (CHARGE_PART)_id;
					break;
			}
		}
	}
}
