/*
 * Plain data classes for saving collision editor output. The output is a list of per-action
 * entries, each holding the capsules defined for that action with their timing, joint, group,
 * attack parameter and size.
 */
using System.Collections.Generic;
using UnityEngine;

// エクスポートしてもいいよ
public class CollisionEditorExporter
{
    public List<CollisionActionData> listData = new List<CollisionActionData>();
}

// エクスポートしてもおｋ
public class CollisionActionData
{
    public int actionId;
    public List<CapsuleSaveData> listCapsule;

    public CollisionActionData()
    {
        actionId = 0;
        listCapsule = new List<CapsuleSaveData>();
    }
}

public class CapsuleSaveData
{
    // エクスポート対象
    public Vector3 offsetPosition = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 rotateAngle = Vector3.zero;
    public byte actionID;
    public int partId;
    public float beginSecond;
    public float endSecond;
    public int eventAttribute;
    public string jointName;
    public int capsuleGroupId;
    public int attackParamId;
    public bool isKeepAtTheLoop;
    public float capsuleRadius;
    public float capsuleHeight;

    public CapsuleSaveData()
    {
    }

    /// <summary>
    /// 正しいデータかを判定する
    /// </summary>
    /// <remarks>
    /// Json等はゴミになる　ゴミに対して、「イベント属性が立っているか」「ジョイント名が設定されているか」でチェックする
    /// </remarks>
    /// <returns>正しいデータなら、true</returns>
    public bool IsValidData()
    {
        // Only an entry with eventAttribute 0 and no joint name is rejected. For example,
        // eventAttribute 2 with an empty joint name still counts as valid.
        if (eventAttribute == 0 && string.IsNullOrEmpty(jointName))
            return false;

        return true;
    }
}
