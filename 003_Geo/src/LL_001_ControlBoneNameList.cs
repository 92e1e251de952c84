/// <summary>
/// Holds constant names of the head and tail bones and of two shadow nodes, plus angle limits of 45
/// for the head and 60 for the tail.
/// </summary>
public static class LL_001_ControlBoneNameList {

	public const string BONE_HEAD = "joint_Neck_Dummy";

	public const string BONE_TAIL = "joint_Tail_Dummy";

	public const string SHADOW_NODE_1 = "shadow_node1";
	public const string SHADOW_NODE_2 = "shadow_node2";


	public const float LIMIT_ANGLE_HEAD = 45;
	public const float LIMIT_ANGLE_TAIL = 60;

}
