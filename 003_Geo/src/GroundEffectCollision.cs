/*
 * Marks a ground collider with a ground type and left and right foot SE ids, set in the inspector.
 * GroundEffectUtility reads the ground type from whichever collider a downward ray hits.
 */
using UnityEngine;

class GroundEffectCollision : MonoBehaviour
{
    /// <summary>
    /// 軌跡エフェクトの左足のSEID
    /// </summary>
    [SerializeField]
    private int left_foot_se = 10001;
    public int LeftFootSe { get { return left_foot_se; } }

    /// <summary>
    /// 軌跡エフェクトの右足のSEID
    /// </summary>
    [SerializeField]
    private int right_foot_se = 10002;
    public int RightFootSe { get { return right_foot_se; } }


    /// <summary>
    /// 地面の色種別
    /// </summary>
    [SerializeField]
    private GroundEffectUtility.GROUND_TYPE ground_type = GroundEffectUtility.GROUND_TYPE.DEFAULT;
    /// <summary>
    /// A hit collider without this component gives INVALID, not DEFAULT.
    /// </summary>
    public GroundEffectUtility.GROUND_TYPE GroundType { get { return ground_type; } }
}
