namespace Geo.MasterData
{
	/// <summary>
	/// 敵がつかう弾データ
	/// </summary>
	public class EnemyProjectileData
	{
		/// <summary>
		/// EnemyProjectileData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyProjectileData";
		/// <summary>
		/// EnemyProjectileData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyProjectileData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyProjectileData.txt". ColliderType is 1 for a sphere and 2 for a box, and
			// BallisticType is 1 for straight and 2 for parabolic.
			get
			{
				// The speed is in centimetres per second, so 500 means 5 m/s. For parabolic shots
				// it is the combined initial speed, not the vertical speed.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 弾のID
		/// </summary>
		public int ProjectileId { get; set; }
		/// <summary>
		/// 弾のエフェクト名
		/// </summary>
		public string EffectName { get; set; }
		/// <summary>
		/// 弾を発射するときSE
		/// </summary>
		public int SeId { get; set; }
		/// <summary>
		/// 衝突判定のタイプ
		/// 1 : 球判定
		/// 2 : 立方体判定
		/// </summary>
		public int ColliderType { get; set; }
		/// <summary>
		/// 衝突判定の横の大きさ（ｘ軸方向）
		/// </summary>
		public float Width { get; set; }
		/// <summary>
		/// 衝突判定の高さ
		/// </summary>
		public float Height { get; set; }
		/// <summary>
		/// 衝突判定の奥行き
		/// </summary>
		public float Depth { get; set; }
		/// <summary>
		/// キャラに当たったとき無敵時間
		/// </summary>
		public float HitDurationTimeSec { get; set; }
		/// <summary>
		/// 弾道の種類
		/// 1 : 直線型
		/// 2 : 放物線型
		/// </summary>
		public int BallisticType { get; set; }
		/// <summary>
		/// 直線が持つスピード
		/// 放物線の初期スピード(高さのスピードではなく、軌跡の角度すべての合成スピード)
		/// </summary>
		public float SpeedCentimeterPerSec { get; set; }
		/// <summary>
		/// 弾の持続時間
		/// </summary>
		public float AliveTimeSec { get; set; }
		/// <summary>
		/// プレイヤーに対しての当たり判定
		/// 0 : 当たらない
		/// 1 : 当たる
		/// </summary>
		public bool EnableHitPlayer { get; set; }
		/// <summary>
		/// 敵味方設定に関係して、自分以外の敵対しているものへの当たり判定
		/// 0 : 当たらない
		/// 1 : 当たる
		/// </summary>
		public bool EnableHitEnemy { get; set; }
		/// <summary>
		/// Playerにあたった場合、弾が消えるかどうか
		/// trueなら消える
		/// falseなら消えない
		/// </summary>
		public bool IsDisappearHitPlayer { get; set; }
		/// <summary>
		/// Enemyにあたった場合、弾が消えるかどうか
		/// trueなら消える
		/// falseなら消えない
		/// </summary>
		public bool IsDisappearHitEnemy { get; set; }
		/// <summary>
		/// FieldObstacleタグにあたった場合、弾が消えるかどうか
		/// trueなら消える
		/// falseなら消えない
		/// </summary>
		public bool IsDisappearHitField { get; set; }
		/// <summary>
		/// 攻撃力パラメータ
		/// </summary>
		public int AttackParamId { get; set; }
	}
}
