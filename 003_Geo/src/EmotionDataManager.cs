/*
 * Loads the emotion master table asynchronously into one EmotionDataMaster per emotion id. It then
 * precomputes, for each sex, the list of all motion resource names together with the matching
 * motion ids. RequestLoadOnGameStart clears the table before starting the loader, and
 * on_loading_callback fills it; the name and id pairs stay null until that callback has run.
 * Lookups by emotion id give null, 0 or an empty string for unknown ids. MotionData wraps one
 * emotion's ids and tracks which part of a looping motion is current.
 */
using System.Collections.Generic;
using Geo.Common.Player;
using Geo.MasterData;
using Geo.Common.Tools;

/// <summary>
/// リソースから読み込んだエモーションのデータ一覧～の管理クラス
/// </summary>
public class EmotionDataManager : Singleton<EmotionDataManager>, IMasterDataLoader
{
    private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + EmotionData.MASTER_BASE_NAME;
    private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.MasterData;

    private AsyncMasterDataLoader<EmotionData> master_data_loader = new AsyncMasterDataLoader<EmotionData>();

    private Dictionary<int, EmotionDataMaster> dic_data = new Dictionary<int, EmotionDataMaster>();

    /// <summary>
    /// Both name pairs are built by on_loading_callback from every stored emotion and are null
    /// before that.
    /// </summary>
    private AnimationIDandNamesPair name_pair_male = null;

    private AnimationIDandNamesPair name_pair_female = null;

    private bool data_loaded = false;

    /// <summary>
    /// エモーションIDに対応するモーションの情報
    /// </summary>
    public class MotionData
    {
        private int[] array_motion_ids;

        public MotionData(int[] _array_motion_ids, bool _is_loop)
        {
            array_motion_ids = _array_motion_ids;
            isLoop = _is_loop;
            // A looping motion begins at Start. A one-shot motion starts at End because it has a
            // single id.
            currentPart = _is_loop ? MotionPart.Start : MotionPart.End;
        }

        public bool isLoop { get; private set; }

        public MotionPart currentPart { get; private set; }

        /// <summary>
        /// A looping motion indexes by part (Start 0, Loop 1, End 2), matching the three ids from
        /// EmotionDataMaster.GetMotionIds. A one-shot motion always uses index 0, whatever
        /// currentPart holds.
        /// </summary>
        public int currentMotionId { get { return isLoop ? array_motion_ids[(int)currentPart] : array_motion_ids[0]; } }

        public void SetCurrentPart(MotionPart _part)
        {
            // Rejects values cast from ints outside 0 to 2, such as (MotionPart)3, and leaves
            // currentPart unchanged.
            if ((int)_part < (int)MotionPart.Start || (int)MotionPart.End < (int)_part)
            {
                return;
            }
            currentPart = _part;
        }

        public enum MotionPart { Start = 0, Loop = 1, End = 2 }
    }

    /// <summary>
    /// Counts only the rows that on_loading_callback kept.
    /// </summary>
    public int numberOfEmotions { get { return dic_data.Count; } }

    public bool IsLoadEndOnStartup { get { return true; } }
    public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

    public void RequestLoadOnStartup()
    {
    }

    public void RequestLoadOnGameStart()
    {
        // Clearing first makes a repeated request rebuild the table from empty rather than skip
        // ids as duplicates.
        dic_data.Clear();
        master_data_loader.Load(MASTER_DATA_PATH, IMPORT_TYPE, on_loading_callback);
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    private bool on_loading_callback(EmotionData[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null)
        {
            return false;
        }

        foreach (var data in _loaded_master_datas)
        {
            if (data == null)
            {
                continue;
            }

            // The first row for an emotion id wins; later duplicates are skipped instead of
            // throwing.
            if (dic_data.ContainsKey(data.EmotionId))
            {
                continue;
            }

            // Rows without a resource number are dropped, so they never get motion names or ids.
            if (string.IsNullOrEmpty(data.ResourceNumber))
            {
                continue;
            }

            dic_data.Add(data.EmotionId, new EmotionDataMaster(data));
        }

        var new_names = new List<string>();
        var new_names_f = new List<string>();
        var new_ids = new List<int>();

        // マスタデータの名前を全部取得する
        foreach (var value in dic_data)
        {
            // A looping emotion adds three ids and, for each sex it targets, three names in Start,
            // Loop, End order. The id list is shared by both sexes.
            new_names.AddRange(value.Value.GetMotionNames(LooksParameters.SexTypeCode.Male));
            new_names_f.AddRange(value.Value.GetMotionNames(LooksParameters.SexTypeCode.Female));
            new_ids.AddRange(value.Value.GetMotionIds());
        }

        name_pair_male = new AnimationIDandNamesPair(new_names, new_ids);
        name_pair_female = new AnimationIDandNamesPair(new_names_f, new_ids);

        return true;
    }

    public MotionData GetMotionData(int _emotion_id)
    {
        if(!dic_data.ContainsKey(_emotion_id))
        {
            return null;
        }
        EmotionDataMaster master = dic_data[_emotion_id];
        // Each call returns a new MotionData, so every caller gets its own currentPart state.
        return new MotionData(master.GetMotionIds(), master.isLoop);
    }

    public int[] GetAllEmotionIds()
    {
        var list_emotion_ids = new List<int>();
        foreach(var pair in dic_data)
        {
            list_emotion_ids.Add(pair.Key);
        }
        return list_emotion_ids.ToArray();
    }

    /// <summary>
    /// マスタに記載されているすべてのエモーションのアニメーションIDとアニメーション名のセットを返します。
    /// </summary>
    public AnimationIDandNamesPair GetAnimationIDsAndNames(LooksParameters.SexTypeCode _sex_type)
    {
        // Returns null for sex codes other than Male and Female, and for both sexes before loading
        // finishes.
        switch (_sex_type)
        {
            case LooksParameters.SexTypeCode.Male:
                return name_pair_male;

            case LooksParameters.SexTypeCode.Female:
                return name_pair_female;

            default:
                return null;
        }
    }

    public int GetNameTextId(int _emotion_id)
    {
        // 0 is returned for an unknown emotion id.
        int text_id = 0;
        if (dic_data.ContainsKey(_emotion_id))
        {
            text_id = dic_data[_emotion_id].nameTextId;
        }

        return text_id;
    }

    public string GetIconSpriteName(int _emotion_id)
    {
        string sprite_name = string.Empty;
        if (dic_data.ContainsKey(_emotion_id))
        {
            sprite_name = dic_data[_emotion_id].iconSpriteName;
        }

        return sprite_name;
    }
}
