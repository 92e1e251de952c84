/*
 * Static helpers for the player's common sound effects. All calls go through the SoundManager
 * singleton and are skipped silently when it does not exist. The ID set is rebuilt from every
 * value of PlayerCommonSEType on each call, so a new enum member joins loading, the load check and
 * release. Callers start loading, poll IsEndLoadSe until it returns true, and later call
 * StartReleaseSe.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCommonSEList
{
    public static void PlaySE(PlayerCommonSEType _se, Vector3 _position)
    {
        if (SingletonMonoBehaviour<SoundManager>.IsEntity)
        {
            // The enum value is used directly as the sound ID.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)_se, 0, false, _position);
        }
    }

    // 全部のSEのIDを返す
    private static int[] get_all_se_id()
    {
        List<int> id_list = new List<int>();
        // 列挙体の全てを対象
        foreach (PlayerCommonSEType se_type in System.Enum.GetValues(typeof(PlayerCommonSEType)))
        {
            id_list.Add((int)se_type);
        }
        return id_list.ToArray();
    }

    // プレイヤー必要SEロード開始
    public static void StartLoadSe()
    {
        if (SingletonMonoBehaviour<SoundManager>.IsEntity == false)
        {
            return;
        }
        int[] player_se_id = get_all_se_id();
        foreach (int se_id in player_se_id)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, se_id);
        }
    }

    // プレイヤー必要SEロード終了
    public static bool IsEndLoadSe()
    {
        if (SingletonMonoBehaviour<SoundManager>.IsEntity == false)
        {
            // Without a SoundManager this reports not loaded rather than done, so polling does not
            // finish while none exists.
            return false;
        }
        int[] player_se_id = get_all_se_id();
        foreach (int se_id in player_se_id)
        {
            // 一つでも読み込めていない音がある場合
            if (SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE, se_id) == false)
            {
                return false;
            }
        }
        // Reached only when every ID is loaded; an enum with no members returns true at once.
        return true;
    }

    // プレイヤー必要SE解放開始
    public static void StartReleaseSe()
    {
        if (SingletonMonoBehaviour<SoundManager>.IsEntity == false)
        {
            return;
        }
        int[] player_se_id = get_all_se_id();
        foreach (int se_id in player_se_id)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(se_id);
        }
    }
}
