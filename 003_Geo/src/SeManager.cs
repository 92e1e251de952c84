using System.Collections.Generic;

/// <summary>
/// SE管理.
/// </summary>
public class SeManager
{
    /// <summary>
    /// 環境音系のSEを再生できるチャンネルの数.
    /// </summary>
    private const int NUMBER_OF_CHANNEL_ENVIRONMENT = 32;

    /// <summary>
    /// システムボイス系のSEを再生できるチャンネルの数.
    /// </summary>
    private const int NUMBER_OF_CHANNEL_SYSTEM = 32;

    /// <summary>
    /// ボイス系のSEを再生できるチャンネルの数.
    /// </summary>
    private const int NUMBER_OF_CHANNEL_VOICE = 2;

    /// <summary>
    /// デフォルトのSEを再生できるチャンネルの数.
    /// </summary>
    private const int NUMBER_OF_CHANNEL_DEFAULT = 8;

    /// <summary>
    /// 2Dサウンドのパス.
    /// </summary>
    public const string PATH_2D_SE = "Sound/SE/2D/";

    /// <summary>
    /// 3Dサウンドのパス.
    /// </summary>
    public const string PATH_3D_SE = "Sound/SE/3D/";

    /// <summary>
    /// SE格納時属性桁数 (1234567 : 123が属性,4567がSE固有の値).
    /// </summary>
    private const int SE_ATTRIBUTE_DIGIT = 10000;

    /// <summary>
    /// SeManeger保持用.
    /// </summary>
    private SeAudioSourceManager[] audio_source_managers;

    /// <summary>
    /// 音声クリップの設定が終了したか.
    /// </summary>
    private bool is_set_audio_clip = false;

    /// <summary>
    /// 再生する3d座標.
    /// </summary>
    private readonly UnityEngine.Vector3 se_position_default = UnityEngine.Vector3.zero;

    /// <summary>
    ///現在使われているクリップをリソースマネージャから取得している参照を格納.
    /// </summary>
    private AudioResourceManager audio_resource_manager = new AudioResourceManager();

    /// <summary>
    /// リクエスト済みのList.
    /// </summary>
    private List<int> list_stack_se_id = new List<int>();

	/// <summary>
	/// コンストラクタ.
	/// </summary>
    public SeManager()
    {
        // One source manager is created per TYPE_SE value below Max, indexed by the enum's integer
        // value.
        var enum_length = (int)TYPE_SE.Max;
        audio_source_managers = new SeAudioSourceManager[enum_length];

        for (int i = 0; i < audio_source_managers.Length; i++)
        {
            audio_source_managers[i] = new SeAudioSourceManager(
                (TYPE_SE)i, get_number_of_channel((TYPE_SE)i));
        }
    }

    /// <summary>
    /// SE属性の設定一覧.
    /// SE_ID桁数上位3の3桁値 / 属性.
    /// 001 : 環境音
    /// 002 : 環境音
    /// 003 : システムボイス
    /// 004 : ゲームSE
    /// 009 : デバッグ属性
    /// 010 : デバッグ属性
    /// {3dサウンド設定 / パス }.
    /// 定義順番はSeAttributeに依存する.
    /// </summary>
    private static readonly SeAttributeSetting[] SE_ATTRIBUTE_SETTINGS =
        new SeAttributeSetting[]{
            new SeAttributeSetting(false, string.Empty),    //!< 無効.
            new SeAttributeSetting(true, PATH_3D_SE),       //!< 環境音.
            new SeAttributeSetting(true, PATH_3D_SE),       //!< 環境音.
            new SeAttributeSetting(false, PATH_2D_SE),      //!< システムボイス.
            new SeAttributeSetting(true, PATH_3D_SE),       //!< ゲームSE.
            new SeAttributeSetting(false, string.Empty),    //!< 予約属性.
            new SeAttributeSetting(false, string.Empty),    //!< 予約属性.
            new SeAttributeSetting(false, string.Empty),    //!< 予約属性.
            new SeAttributeSetting(false, string.Empty),    //!< 予約属性.
            new SeAttributeSetting(false, PATH_2D_SE),      //!< デバッグ属性.
            new SeAttributeSetting(false, PATH_2D_SE),      //!< デバッグ属性.
        };

    /// <summary>
    /// SEタイプから再生できるチャンネルの数を算出する.
    /// </summary>
    /// <param name="_type_se">スロットのタイプ.</param>
    /// <returns>チャンネルの数.</returns>
    private int get_number_of_channel(TYPE_SE _type_se)
    {
        switch (_type_se)
        {
            case TYPE_SE.Environment:
                return NUMBER_OF_CHANNEL_ENVIRONMENT;
            case TYPE_SE.System:
                return NUMBER_OF_CHANNEL_SYSTEM;
            case TYPE_SE.Voice:
                return NUMBER_OF_CHANNEL_VOICE;
            default:
                return NUMBER_OF_CHANNEL_DEFAULT;
        }
    }

    /// <summary>
    /// SE読込完了を判定する.
    /// </summary>
    /// <value>判定.</value>
    public bool IsLoadEnd
    {
        get
        {
            return (0 == list_stack_se_id.Count);
        }
    }

    /// <summary>
    /// システムSEをロードする.
    /// </summary>
    /// <returns>コルーチン</returns>
    public System.Collections.IEnumerator LoadSystemSeCoroutine()
    {
        // システムSE用意.
        foreach (int _id in MasterDataManager.seData.GetMasterSeSystem().Keys)
        {
            LoadSE(_id);
        }

        // システムSEがロード完了するまでループ.
        while (!IsLoadEnd) {
            yield return null;
        }
    }

    /// <summary>
    /// SEをロードする.
    /// </summary>
    /// <returns>コルーチン</returns>
    public System.Collections.IEnumerator LoadSeCoroutine()
    {
        // SE用意.
        foreach (int _id in MasterDataManager.seData.GetMasterSe().Keys)
        {
            LoadSE(_id);
        }

        // SEがロード完了するまでループ.
        while (!IsLoadEnd) {
            yield return null;
        }
    }

    /// <summary>
    /// SEリソースのロード.
    /// </summary>
    /// <param name="_se_id">ロードするSE.</param>
    public void LoadSE(int _se_id)
    {
        if (audio_resource_manager.Contains(_se_id))
        {
			audio_resource_manager.GetCache(_se_id);
            return;
        }

        bool is_system_se = false;
        string path = string.Empty;
        if (MasterDataManager.seData.GetMasterSeSystem().TryGetValue(_se_id, out path))
        {
            is_system_se = true;
        }
        else if (!MasterDataManager.seData.GetMasterSe().TryGetValue(_se_id, out path))
        {
            return;
        }

        // SE属性取得.
        SeAttribute temp_attribute = calc_se_attribute(_se_id);
        if (SeAttribute.Invalid == temp_attribute) {
            return;
        }
        SeAttributeSetting attribute = get_se_attribute_setting(_se_id);

        if (!list_stack_se_id.Contains(_se_id))
        {
            list_stack_se_id.Add(_se_id);

            if (is_system_se)
            {
				// The folder comes from the id's attribute, so the same file name resolves under
				// 2D or 3D depending on the id's upper digits.
				Singleton<ResourceManager>.Instance.LoadResourceFromResourcesAsync<UnityEngine.AudioClip>(attribute.Path + path, _se_id, callback_load_end);
            }
            else
            {
				Singleton<ResourceManager>.Instance.LoadResourceAsync<UnityEngine.AudioClip>(attribute.Path + path, _se_id, callback_load_end, ResourceManager.ResourceLocation.Auto);
            }
        }
        else
        {
            // ロード中に同じSE来た際はロード数を加算.
            audio_resource_manager.AddLoading(_se_id);
        }
    }

    /// <summary>
    /// SE読込処理の終了をリクエスト元に通知する.
    /// </summary>
    /// <param name="_load_object">リソースオブジェクト.</param>
    /// <param name="_kickback_id">SE ID.</param>
    private void callback_load_end(ResourceHolder _load_object, int _kickback_id)
    {
        if (null == _load_object)
        {
            list_stack_se_id.Remove(_kickback_id);
			return;
        }

        var audio = _load_object.GetResource<UnityEngine.AudioClip>();
        if (null == audio)
        {
            list_stack_se_id.Remove(_kickback_id);
            return;
        }

        // The Contains guard keeps a late duplicate callback from registering a second cache entry
        // for the same id.
        if (!audio_resource_manager.Contains(_kickback_id))
        {
			audio_resource_manager.Add(_kickback_id, _load_object);
        }

        list_stack_se_id.Remove(_kickback_id);
    }
        
    /// <summary>
    /// SE属性に応じて、SE属性設定を返す.
    /// </summary>
    /// <param name="_se_id">SE固有の値.</param>
    /// <returns>SE属性設定.</returns>
    private static SeAttributeSetting get_se_attribute_setting(int _se_id)
    {
        SeAttribute se_attribute = calc_se_attribute(_se_id);
        // The index comes from calc_se_attribute, which always returns a value within the table,
        // and Invalid maps to row 0.
        return SE_ATTRIBUTE_SETTINGS[(int)se_attribute];
    }

    /// <summary>
    /// SE固有の値から算出した、SE属性を取得.
    /// </summary>
    /// <returns>SE属性.</returns>
    /// <param name="_se_id">設定するSE固有の値.</param>
    public static SeAttribute calc_se_attribute(int _se_id)
    {
        // SE固有の値を、SE属性と、SE属性内での通し番号に分解する.
        int temp_se_attribute = _se_id / SE_ATTRIBUTE_DIGIT;

        //! SE_IDから属性を返す.
        if (0 >= temp_se_attribute
            || SE_ATTRIBUTE_SETTINGS.Length <= temp_se_attribute)
        {
            return SeAttribute.Invalid;
        }


        //! 予約.
        if ((int)SeAttribute.Blank_05 == temp_se_attribute)
        {
            return SeAttribute.Invalid;
        }

        //! 予約.
        if ((int)SeAttribute.Blank_06 == temp_se_attribute)
        {
            return SeAttribute.Invalid;
        }

        //! 予約.
        if ((int)SeAttribute.Blank_07 == temp_se_attribute)
        {
            return SeAttribute.Invalid;
        }

        //! 予約.
        if ((int)SeAttribute.Blank_08 == temp_se_attribute)
        {
            return SeAttribute.Invalid;
        }

        return (SeAttribute)temp_se_attribute;
    }

    /// <summary>
    /// SEリソースの開放.
    /// </summary>
    /// <param name="_se_id">開放するSE.</param>
    public void ReleaseSE(int _se_id)
    {
		if (!audio_resource_manager.Release (_se_id)) {
		}
    }

    /// <summary>
    /// 対象のSEのロードが終了したかどうか.
    /// </summary>
    /// <param name="_se_id">SE ID.</param>
    /// <returns><c>true</c> if is load end se the specified _se_id; otherwise, <c>false</c>.</returns>
    public bool IsLoadEndSe(int _se_id)
    {
        return audio_resource_manager.Contains(_se_id);
    }

    /// <summary>
    /// 特定のSEは3Dか.
    /// </summary>
    /// <param name="_se_id">SE固有の値.</param>
    public static bool Is3DSE(int _se_id)
    {
        return (get_se_attribute_setting(_se_id)).Is3dSound;
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    public void Update()
    {
        // Clips are handed to the source managers only once, after the first moment no load is
        // pending; SEs that finish loading later are not handed over again here.
        if (IsLoadEnd && !is_set_audio_clip) {

			for (int i = 0; i < audio_source_managers.Length; i++) {
				audio_source_managers[i].SetAudioResourceManager (audio_resource_manager);
			}

            is_set_audio_clip = true;
        }

        for (int i = 0; i < audio_source_managers.Length; i++)
        {
            audio_source_managers[i].Update();
        }
    }

    /// <summary>
    /// マスターボリュームを設定する.
    /// </summary>
    /// <param name="_volume">マスターボリューム.</param>
    public void SetMasterVolume(float _volume)
    {
        if (null == this.audio_source_managers) {
            return;
        }

        for (int i = 0; i < audio_source_managers.Length; i++)
        {
            audio_source_managers[i].SetMasterVolume(_volume);
        }
    }

    /// <summary>
    /// SEのボリュームを設定する.
    /// </summary>
    /// <param name="_volume">SEのボリューム.</param>
    public void SetSeVolume(float _volume)
    {
        if (null == this.audio_source_managers) {
            return;
        }

        for (int i = 0; i < audio_source_managers.Length; i++)
        {
            audio_source_managers[i].SetSeVolume(_volume);
        }
    }

    /// <summary>
    /// SEが再生中か判定する.
    /// </summary>
    /// <returns><c>true</c>, if se was played, <c>false</c> otherwise.</returns>
    /// <param name="_se_play_operation">SE操作用ハンドル.</param>
    public bool IsPlaySe(SePlayOperation _se_play_operation)
    {
        TYPE_SE type_se = get_type_se(_se_play_operation.SeId);

        return audio_source_managers[(int)type_se].IsPlaySe(_se_play_operation.ManagementId);
    }

    /// <summary>
    /// SE再生処理.
    /// また、管理IDを元にSEの情報にアクセス可能なハンドルオブジェクトを作成して返す.
    /// プールが空っぽの場合は失敗してnullが返る.
    /// </summary>
    /// <returns>ハンドルオブジェクト / 失敗.</returns>
    /// <param name="_se_id">SE固有の値.</param>
    public SePlayOperation PlaySe(int _se_id)
    {
        return PlaySe(_se_id, false, se_position_default);
    }

    /// <summary>
    /// SE再生処理.
    /// 3D音の場合は、放射角度360度で減衰距離500～5000.
    /// </summary>
    /// <returns>ハンドルオブジェクト / 失敗.</returns>
    /// <param name="_se_id">The SE_id.</param>
    /// <param name="_is_loop">ループ設定.</param>
    public SePlayOperation PlaySe(int _se_id, bool _is_loop)
    {
        return PlaySe(_se_id, _is_loop, se_position_default);
    }

    /// <summary>
    /// SE再生処理.
    /// 3D音の場合は、放射角度360度で減衰距離500～5000.
    /// </summary>
    /// <returns>ハンドルオブジェクト / 失敗.</returns>
    /// <param name="_se_id">SE ID.</param>
    /// <param name="_position">3D座標.</param>
    public SePlayOperation PlaySe(int _se_id, UnityEngine.Vector3 _position)
    {
        return PlaySe(_se_id, false, _position);
    }

    /// <summary>
    /// SE再生処理 (3D音の場合は _position を反映する).
    /// また、管理IDを元にSEの情報にアクセス可能なハンドルオブジェクトを作成して返す.
    /// プールが空っぽの場合は失敗してnullが返る.
    /// 3D音の場合は、放射角度360度で減衰距離500～5000.
    /// </summary>
    /// <returns>ハンドルオブジェクト / 失敗.</returns>
    /// <param name="_se_id">The SE_id.</param>
    /// <param name="_is_loop">ループ設定.</param>
    /// <param name="_position">3D座標.</param>
    public SePlayOperation PlaySe(int _se_id, bool _is_loop, UnityEngine.Vector3 _position)
    {
        TYPE_SE type_se = get_type_se(_se_id);

        // Every play call without explicit settings uses linear rolloff from 500 to 5000.
        return audio_source_managers[(int)type_se].PlaySe(_se_id, _is_loop, _position,
            UnityEngine.AudioRolloffMode.Linear, 500.0f, 5000.0f);
    }

    /// <summary>
    /// SE再生制御.
    /// </summary>
    /// <returns>The _se_id.</returns>
    /// <param name="_se_id">SE識別値.</param>
    /// <param name="_is_loop">ループするか.</param>
    /// <param name="_position">再生する3d座標.</param>
    /// <param name="_audio_rolloff_mode">減衰方式.</param>
    /// <param name="_min_distance">最小の影響距離.</param>
    /// <param name="_max_distance">最大の影響距離.</param>
    public SePlayOperation PlaySe(int _se_id, bool _is_loop, UnityEngine.Vector3 _position, 
        UnityEngine.AudioRolloffMode _audio_rolloff_mode, float _min_distance, float _max_distance)
    {
        TYPE_SE type_se = get_type_se(_se_id);

        return audio_source_managers[(int)type_se].PlaySe(_se_id, _is_loop, _position, _audio_rolloff_mode, _min_distance, _max_distance);
    }

    /// <summary>
    /// SE再生処理.
    /// </summary>
    /// <returns><c>true</c>, if se was played, <c>false</c> otherwise.</returns>
    /// <param name="_voice_id">ボイスに紐づけられたDB SE ID.</param>
    public SePlayOperation PlayVoice(int _voice_id)
    {
        return PlaySe(_voice_id, false, se_position_default);
    }

    /// <summary>
    /// 位置を指定したSE再生処理.
    /// </summary>
    /// <returns><c>true</c>, if se was played, <c>false</c> otherwise.</returns>
    /// <param name="_voice_id">ボイスに紐づけられたDB SE ID.</param>
    /// <param name="_position">3D座標.</param>
    public SePlayOperation PlayVoice(int _voice_id, UnityEngine.Vector3 _position)
    {
        return PlaySe(_voice_id, false, _position);
    }

    /// <summary>
    /// SEタイプを取得する.
    /// </summary>
    /// <returns>SEタイプ.</returns>
    /// <param name="_se_id">SE ID</param>
    private TYPE_SE get_type_se(int _se_id)
    {
        SeAttribute attribute = calc_se_attribute(_se_id);
        switch (attribute)
        {
            case SeAttribute.Environment:
                return TYPE_SE.Environment;
            default:
                // Only Environment ids get their own channel pool; every other attribute,
                // including voice ids passed to PlayVoice, uses the System channels.
                return TYPE_SE.System;
        }
    }

    /// <summary>
    /// SE停止処理.
    /// </summary>
    /// <param name="_se_play_operation">SE操作用ハンドル.</param>
    public void StopSe(SePlayOperation _se_play_operation)
    {
        TYPE_SE type_se = get_type_se(_se_play_operation.SeId);
        audio_source_managers[(int)type_se].StopSe(_se_play_operation.ManagementId);
    }

    /// <summary>
    /// SEポーズ処理.
    /// </summary>
    /// <param name="_se_play_operation">SE操作用ハンドル.</param>
    public void PauseSe(SePlayOperation _se_play_operation)
    {
        TYPE_SE type_se = get_type_se(_se_play_operation.SeId);
        audio_source_managers[(int)type_se].PauseSe(_se_play_operation.ManagementId);
    }

    /// <summary>
    /// SE再開処理.
    /// </summary>
    /// <param name="_se_play_operation">SE操作用ハンドル.</param>
    public void ReplaySe(SePlayOperation _se_play_operation)
    {
        TYPE_SE type_se = get_type_se(_se_play_operation.SeId);
        audio_source_managers[(int)type_se].ReplaySe(_se_play_operation.ManagementId);
    }

    /// <summary>
    /// ボイス停止処理.
    /// </summary>
    public void StopVoice()
    {
        // PlayVoice plays through PlaySe, which puts voice ids on the System channels, so those
        // are stopped, together with the other SEs playing on them.
        audio_source_managers[(int)TYPE_SE.System].StopSe();
    }

    /// <summary>
    /// 全シーンのSEを取得.
    /// </summary>
    /// <returns>SEのIDリスト.</returns>
    public int[] GetAllSeId()
    {
        var se_count = MasterDataManager.seData.GetMasterSeSystem().Count
            + MasterDataManager.seData.GetMasterSe().Count;
        var se_list = new int[se_count];

        MasterDataManager.seData.GetMasterSeSystem().Keys.CopyTo(se_list, 0);
        // System keys come first and normal keys follow at an offset, so an id in both tables
        // appears twice in the result.
        MasterDataManager.seData.GetMasterSe().Keys.CopyTo(se_list, MasterDataManager.seData.GetMasterSeSystem().Count);

        return se_list;
    }
}
