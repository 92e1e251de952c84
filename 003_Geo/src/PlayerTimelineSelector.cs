/*
 * Static helpers for timeline and motion IDs. The Get...DefaultID methods turn a weapon type, or
 * the city, into a base ID by multiplying a small code by DIGGIT. ToAbyssDriveControlData walks
 * each action's parts and skips those before a start count. It turns each ordinary part into a
 * single-motion entry and gathers INTRO, RESEND and LOOP_1 parts into one separated entry emitted
 * at LOOP_1. The entries for each action are then added to one group.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// タイムラインの選別
/// </summary>
public class PlayerTimelineSelector
{
    private const int DIGGIT = 10000000;

    /// <summary>
    /// ブレードタイプの基準ID取得
    /// </summary>
    /// <param name="_blade_type">ブレードタイプ</param>
    public static int GetBladeDefaultID(BLADE_TYPE _blade_type)
    {
        // Unlisted blade types keep 0 and so return 0. Buster gives 11 × 10000000 = 110000000 and
        // Scythe 160000000, all within int range.
        int id = 0;
        switch (_blade_type)
        {
            case BLADE_TYPE.Buster:
                id = 11;
                break;
            case BLADE_TYPE.Short:
                id = 12;
                break;
            case BLADE_TYPE.Long:
                id = 13;
                break;
            case BLADE_TYPE.Hammer:
                id = 14;
                break;
            case BLADE_TYPE.Spear:
                id = 15;
                break;
            case BLADE_TYPE.Scythe:
                id = 16;
                break;
        }
        return id * DIGGIT;
    }


    /// <summary>
    /// ガンタイプの基準ID取得
    /// </summary>
    /// <param name="_gun_type">ガンタイプ</param>
    public static int GetGunDefaultID(GUN_TYPE _gun_type)
    {
        // Unlisted gun types return 0; Assault gives 34 × 10000000 = 340000000.
        int id = 0;
        switch (_gun_type)
        {
            case GUN_TYPE.Sniper:
                id = 31;
                break;
            case GUN_TYPE.Bluster:
                id = 32;
                break;
            case GUN_TYPE.ShotGun:
                id = 33;
                break;
            case GUN_TYPE.Assault:
                id = 34;
                break;
        }
        return id * DIGGIT;
    }


    /// <summary>
    /// 街の基準ID取得
    /// </summary>
    public static int GetCityID()
    {
        // This is 900000000, above every weapon base ID here.
        return 90 * DIGGIT;
    }
    
    /// <summary>
    /// アビスドライブデータ取得
    /// </summary>
    /// <param name="_array_action">ActionDataから取得した配列</param>
    /// <param name="_start_count">スタート番号</param>
    public static ActionControl.AbyssDriveActionDataPartGroup ToAbyssDriveControlData(ConvertedActionData[] _array_action, int _start_count)
    {
        ActionControl.AbyssDriveActionDataPartGroup group = new ActionControl.AbyssDriveActionDataPartGroup();
        for (int actionDataIndex = 0; actionDataIndex < _array_action.Length; actionDataIndex++)
        {
            ConvertedActionData actionData = _array_action[actionDataIndex];
            // The lists are created per action, so a separated sequence never spans two actions.
            List<ActionControl.AbyssDriveControlDataPart> list = new List<ActionControl.AbyssDriveControlDataPart>();
            List<string> animation_name_list = new List<string>();
            List<int> id_list = new List<int>();

            for (int dataPartIndex = 0; dataPartIndex < actionData.arrayPartData.Length; dataPartIndex++)
            {
                var partData = actionData.arrayPartData[dataPartIndex];

                // A part is kept when partId + 1 >= _start_count: with a start count of 3, partIds
                // 0 and 1 are skipped and 2 onward are kept.
                if (partData.partId + 1 < _start_count)
                {
                    continue;
                }


                if (is_separated_part(partData.partType)) //パーツが分かれているモーション対応
                {
                    int id = 0;
                    switch (partData.partType)
                    {
                        case Geo.Common.Enemy.EnemyActionPartType.INTRO:
                            // INTRO restarts the sequence with sub-index 1, RESEND appends with 2,
                            // and LOOP_1 appends with 3 and emits a snapshot of the lists. The
                            // lists are not cleared after LOOP_1, so later RESEND or LOOP_1 parts
                            // without a new INTRO extend the same sequence. INTRO or RESEND parts
                            // with no following LOOP_1 emit nothing.
                            animation_name_list.Clear();
                            id_list.Clear();
                            animation_name_list.Add(partData.animationName);
                            id = MotionNamesUtility.CalcIDAbyssDrive(actionData.actionId, 1);
                            id_list.Add(id);
                            break;
                        case Geo.Common.Enemy.EnemyActionPartType.RESEND:
                            animation_name_list.Add(partData.animationName);
                            id = MotionNamesUtility.CalcIDAbyssDrive(actionData.actionId, 2);
                            id_list.Add(id);
                            break;
                        case Geo.Common.Enemy.EnemyActionPartType.LOOP_1:
                            animation_name_list.Add(partData.animationName);
                            id = MotionNamesUtility.CalcIDAbyssDrive(actionData.actionId, 3);
                            id_list.Add(id);

                            // ループ部分のみ記録
                            ActionControl.ActionsMotionName act_name = new ActionControl.ActionsMotionName(
                                    ActionControl.MotionsRelativity.Separated, animation_name_list.ToArray(), id_list.ToArray()
                                    );
                            list.Add(new ActionControl.AbyssDriveControlDataPart(act_name, 1f));
                            break;
                    }

                }
                else
                {

                    // Every ordinary part becomes its own Single entry and always uses sub-index 1
                    // for its ID.
                    ActionControl.ActionsMotionName act_name = new ActionControl.ActionsMotionName(
                                    ActionControl.MotionsRelativity.Single, new string[] { partData.animationName }, new int[] { MotionNamesUtility.CalcIDAbyssDrive(actionData.actionId, 1) }
                                    );
                    list.Add(new ActionControl.AbyssDriveControlDataPart(act_name, 1f));

                }
            }
            // Called once per action, even when all of its parts were skipped and the array is
            // empty.
            group.AddPartData(_start_count, actionData.actionId, list.ToArray());
        }
        return group;
    }

    /// <summary>
    /// パーツが開始・ループ・終了で分かれているかどうかのチェック
    /// </summary>
    /// <param name="_part_type"></param>
    private static bool is_separated_part(Geo.Common.Enemy.EnemyActionPartType _part_type)
    {
        // Only INTRO, RESEND and LOOP_1 count as separated.
        bool result = false;

        switch (_part_type)
        {
            case Geo.Common.Enemy.EnemyActionPartType.INTRO:
            case Geo.Common.Enemy.EnemyActionPartType.RESEND:
            case Geo.Common.Enemy.EnemyActionPartType.LOOP_1:
                result = true;
                break;
            default:
                break;
        }
        return result;
    }

}
