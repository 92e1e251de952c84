/*
 * Packs an enemy action ID and a part number into one integer animation ID through the static
 * CalcID, so no instance is needed.
 */
using Geo.Common.GameParameter;

public class EnemyAnimationIDUtility {

    /// <summary>
    /// ActionIDの桁数
    /// </summary>
    private const int DIGIT_ACTION_ID = 1000;

    /// <summary>
    /// Part番号の桁数
    /// </summary>
    private const int DIGIT_PART_NUMBER = 1;

    public EnemyAnimationIDUtility() { }
    
    /// <summary>
    /// アニメーションIDを取得する
    /// </summary>
    /// <param name="_action_id">敵アクションID</param>
    /// <param name="_part_number">アクションのパート番号</param>
    /// <returns>アニメーションID</returns>
    public static int CalcID(EnemyActionID _action_id, int _part_number)
    {
        int animation_id = 0;
        // Example: action 12, part 3 gives 12003; part 1000 of action 12 would give the same ID as
        // part 0 of action 13.
        animation_id += (int)_action_id * DIGIT_ACTION_ID;
        animation_id += _part_number * DIGIT_PART_NUMBER;
        return animation_id;
    }
}
