/*
 * EnemyCommonSEList  敵のコモンなSEを取り扱う
 */
public static class EnemyCommonSEList
{
    // 敵全体で使うSE。敵ごとに登録変数作るの結局素晴らしくないなあ結果的に長くなるという
    public enum EnemyCommonSE
    {
        VANISH_1 = 20118,
        VANISH_2 = 20119,
    }

    /*
     * SEを直に鳴らす場合
     */
    public static void PlaySE(EnemyCommonSE _se, UnityEngine.Vector3 _position, bool _is_loop = false)
    {
        // Without a live SoundManager the call does nothing.
        if (SingletonMonoBehaviour<SoundManager>.IsEntity)
        {
            // The enum value itself is passed as the SE ID.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)_se, 0, _is_loop, _position);
        }
    }

    private static int[] get_all_se_id()
    {
        System.Collections.Generic.List<int> se_list = new System.Collections.Generic.List<int>();
        // Built from the enum's members, so adding a member to EnemyCommonSE automatically
        // includes it in loading, the load check and release.
        foreach (EnemyCommonSE se in System.Enum.GetValues(typeof(EnemyCommonSE)))
        {
            se_list.Add((int)se);
        }

        return se_list.ToArray();
    }

    /*
     * 全てのSEをロードする
     */
    public static void StartLoadSe()
    {
        // Loading is started for each ID without waiting; poll IsEndLoadSe to know when loading
        // has finished.
        if (false == SingletonMonoBehaviour<SoundManager>.IsEntity )
        {
            return;
        }

        int[] all_se_array = get_all_se_id();

        foreach (int se_id in all_se_array)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, se_id);
        }
    }

    /*
     * 全SEのロード完了チェック
     */
    public static bool IsEndLoadSe()
    {
        // A missing SoundManager counts as not loaded, so a polling loop keeps waiting rather than
        // going on without sounds.
        if (false == SingletonMonoBehaviour<SoundManager>.IsEntity)
        {
            return false;
        }

        int[] all_se_array = get_all_se_id();

        foreach (int se_id in all_se_array)
        {
            // Stops at the first SE that is not loaded yet, so true means every enum member is
            // loaded.
            if (false == SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE, se_id))
            {
                return false;
            }
        }

        return true;
    }

    /*
     * 全てのSEを破棄する
     */
    public static void StartReleaseSe()
    {
        if (false == SingletonMonoBehaviour<SoundManager>.IsEntity)
        {
            return;
        }

        int[] all_se_array = get_all_se_id();

        foreach (int se_id in all_se_array)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(se_id);
        }
    }
}
