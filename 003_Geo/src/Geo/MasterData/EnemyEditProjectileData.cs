namespace Geo.MasterData
{
	/// <summary>
	/// 敵種別編集弾データ
	/// </summary>
	public class EnemyEditProjectileData
	{
		/// <summary>
		/// EnemyEditProjectileData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyEditProjectileData";
		/// <summary>
		/// EnemyEditProjectileData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyEditProjectileData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyEditProjectileData.txt". Each row holds seven derive slots with the same
			// layout, numbered 1 to 7.
			get
			{
				// In each slot, DeriveBase picks the origin: 1 for the fire position, 2 for the
				// fire position facing the shot direction, 3 when the current child bullet
				// disappears. DeriveCondition picks the trigger: 1 on spawn, 2 on hitting an
				// obstacle, 3 on hitting a target. DeriveProjectileId names the bullet to spawn,
				// and the position and angle fields adjust where it appears.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 編集弾ID
		/// </summary>
		public int EditID { get; set; }
		/// <summary>
		/// 派生前弾ID
		/// </summary>
		public int RootProjectileId { get; set; }
		/// <summary>
		/// 派生条件１
		/// 1 : 弾の発射座標
		/// 2 : 弾の発射座標(発射方向にｙ軸を向く座標)
		/// 3 : 現在の子弾が消滅するとき(姿勢は親弾の2と同様のため未入力可)
		/// </summary>
		public int DeriveBase1 { get; set; }
		/// <summary>
		/// 派生条件２
		/// 1 : 発生と同時
		/// 2 : 障害物に当たったら
		/// 3 : 処理対象に当たったら
		/// </summary>
		public int DeriveCondition1 { get; set; }
		/// <summary>
		/// 派生先の弾ID
		/// </summary>
		public int DeriveProjectileId1 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＸ座標
		/// </summary>
		public float DerivePosX1 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＹ座標
		/// </summary>
		public float DerivePosY1 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＺ座標
		/// </summary>
		public float DerivePosZ1 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｘ
		/// </summary>
		public float DeriveAngleX1 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｙ
		/// </summary>
		public float DeriveAngleY1 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｚ
		/// </summary>
		public float DeriveAngleZ1 { get; set; }
		/// <summary>
		/// 派生条件１
		/// 1 : 弾の発射座標
		/// 2 : 弾の発射座標(発射方向にｙ軸を向く座標)
		/// 3 : 現在の子弾が消滅するとき(姿勢は親弾の2と同様のため未入力可)
		/// </summary>
		public int DeriveBase2 { get; set; }
		/// <summary>
		/// 派生条件２
		/// 1 : 発生と同時
		/// 2 : 障害物に当たったら
		/// 3 : 処理対象に当たったら
		/// </summary>
		public int DeriveCondition2 { get; set; }
		/// <summary>
		/// 派生先の弾ID
		/// </summary>
		public int DeriveProjectileId2 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＸ座標
		/// </summary>
		public float DerivePosX2 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＹ座標
		/// </summary>
		public float DerivePosY2 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＺ座標
		/// </summary>
		public float DerivePosZ2 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｘ
		/// </summary>
		public float DeriveAngleX2 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｙ
		/// </summary>
		public float DeriveAngleY2 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｚ
		/// </summary>
		public float DeriveAngleZ2 { get; set; }
		/// <summary>
		/// 派生条件１
		/// 1 : 弾の発射座標
		/// 2 : 弾の発射座標(発射方向にｙ軸を向く座標)
		/// 3 : 現在の子弾が消滅するとき(姿勢は親弾の2と同様のため未入力可)
		/// </summary>
		public int DeriveBase3 { get; set; }
		/// <summary>
		/// 派生条件２
		/// 1 : 発生と同時
		/// 2 : 障害物に当たったら
		/// 3 : 処理対象に当たったら
		/// </summary>
		public int DeriveCondition3 { get; set; }
		/// <summary>
		/// 派生先の弾ID
		/// </summary>
		public int DeriveProjectileId3 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＸ座標
		/// </summary>
		public float DerivePosX3 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＹ座標
		/// </summary>
		public float DerivePosY3 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＺ座標
		/// </summary>
		public float DerivePosZ3 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｘ
		/// </summary>
		public float DeriveAngleX3 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｙ
		/// </summary>
		public float DeriveAngleY3 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｚ
		/// </summary>
		public float DeriveAngleZ3 { get; set; }
		/// <summary>
		/// 派生条件１
		/// 1 : 弾の発射座標
		/// 2 : 弾の発射座標(発射方向にｙ軸を向く座標)
		/// 3 : 現在の子弾が消滅するとき(姿勢は親弾の2と同様のため未入力可)
		/// </summary>
		public int DeriveBase4 { get; set; }
		/// <summary>
		/// 派生条件２
		/// 1 : 発生と同時
		/// 2 : 障害物に当たったら
		/// 3 : 処理対象に当たったら
		/// </summary>
		public int DeriveCondition4 { get; set; }
		/// <summary>
		/// 派生先の弾ID
		/// </summary>
		public int DeriveProjectileId4 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＸ座標
		/// </summary>
		public float DerivePosX4 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＹ座標
		/// </summary>
		public float DerivePosY4 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＺ座標
		/// </summary>
		public float DerivePosZ4 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｘ
		/// </summary>
		public float DeriveAngleX4 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｙ
		/// </summary>
		public float DeriveAngleY4 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｚ
		/// </summary>
		public float DeriveAngleZ4 { get; set; }
		/// <summary>
		/// 派生条件１
		/// 1 : 弾の発射座標
		/// 2 : 弾の発射座標(発射方向にｙ軸を向く座標)
		/// 3 : 現在の子弾が消滅するとき(姿勢は親弾の2と同様のため未入力可)
		/// </summary>
		public int DeriveBase5 { get; set; }
		/// <summary>
		/// 派生条件２
		/// 1 : 発生と同時
		/// 2 : 障害物に当たったら
		/// 3 : 処理対象に当たったら
		/// </summary>
		public int DeriveCondition5 { get; set; }
		/// <summary>
		/// 派生先の弾ID
		/// </summary>
		public int DeriveProjectileId5 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＸ座標
		/// </summary>
		public float DerivePosX5 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＹ座標
		/// </summary>
		public float DerivePosY5 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＺ座標
		/// </summary>
		public float DerivePosZ5 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｘ
		/// </summary>
		public float DeriveAngleX5 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｙ
		/// </summary>
		public float DeriveAngleY5 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｚ
		/// </summary>
		public float DeriveAngleZ5 { get; set; }
		/// <summary>
		/// 派生条件１
		/// 1 : 弾の発射座標
		/// 2 : 弾の発射座標(発射方向にｙ軸を向く座標)
		/// 3 : 現在の子弾が消滅するとき(姿勢は親弾の2と同様のため未入力可)
		/// </summary>
		public int DeriveBase6 { get; set; }
		/// <summary>
		/// 派生条件２
		/// 1 : 発生と同時
		/// 2 : 障害物に当たったら
		/// 3 : 処理対象に当たったら
		/// </summary>
		public int DeriveCondition6 { get; set; }
		/// <summary>
		/// 派生先の弾ID
		/// </summary>
		public int DeriveProjectileId6 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＸ座標
		/// </summary>
		public float DerivePosX6 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＹ座標
		/// </summary>
		public float DerivePosY6 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＺ座標
		/// </summary>
		public float DerivePosZ6 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｘ
		/// </summary>
		public float DeriveAngleX6 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｙ
		/// </summary>
		public float DeriveAngleY6 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｚ
		/// </summary>
		public float DeriveAngleZ6 { get; set; }
		/// <summary>
		/// 派生条件１
		/// 1 : 弾の発射座標
		/// 2 : 弾の発射座標(発射方向にｙ軸を向く座標)
		/// 3 : 現在の子弾が消滅するとき(姿勢は親弾の2と同様のため未入力可)
		/// </summary>
		public int DeriveBase7 { get; set; }
		/// <summary>
		/// 派生条件２
		/// 1 : 発生と同時
		/// 2 : 障害物に当たったら
		/// 3 : 処理対象に当たったら
		/// </summary>
		public int DeriveCondition7 { get; set; }
		/// <summary>
		/// 派生先の弾ID
		/// </summary>
		public int DeriveProjectileId7 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＸ座標
		/// </summary>
		public float DerivePosX7 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＹ座標
		/// </summary>
		public float DerivePosY7 { get; set; }
		/// <summary>
		/// 派生したときの位置調整をするＺ座標
		/// </summary>
		public float DerivePosZ7 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｘ
		/// </summary>
		public float DeriveAngleX7 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｙ
		/// </summary>
		public float DeriveAngleY7 { get; set; }
		/// <summary>
		/// 発生したときの方向調整に用いる角度Ｚ
		/// </summary>
		public float DeriveAngleZ7 { get; set; }
	}
}
