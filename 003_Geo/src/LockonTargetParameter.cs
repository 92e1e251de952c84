using UnityEngine;

/// <summary>
/// ロックオン対象の生成設定.
/// </summary>
[System.Serializable]
public class LockonTargetParameter
{
	/// <summary>
	/// 追従するボーン.
	/// </summary>
	public Transform TargetBone;

	/// <summary>
	/// 判定の半径.
	/// </summary>
	public float Radius;
}
