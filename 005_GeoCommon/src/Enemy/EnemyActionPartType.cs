/*
 * Invalid is 0 and each member after it counts up by one in the order written, so inserting a
 * member shifts every value after it.
 */
namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵アクションパートの種類. エクスポートデータはパートをメンバー名で指す。
    /// </summary>
    public enum EnemyActionPartType
    {
        Invalid = 0,
        ONE_SHOT,
        Loop,
        LoopForward,
        MoveForward,
        Jump,
        Rotate,
        TURN,
        Ex_ROT_R30,
        Ex_ROT_R90,
        Ex_ROT_L30,
        Ex_ROT_L90,
        INTRO,
        LOOP_1,
        RESEND,
        enemyActionStart,
        enemyActionLoop,
        enemyActionEnd,
        enemyActionOnetime,
        FULL,
        UPPER,
        LOWER,
        LOWER_MOVEANIM,
        /// <summary>
        /// INVALID and JUMP are aliases that share the values of Invalid and Jump, so parsing
        /// either spelling gives the same part type.
        /// </summary>
        INVALID = Invalid,
        JUMP = Jump,
    }
}
