/*
 * Keeps the game's option settings as a list of key/integer pairs, saved under the "Option" key
 * through PrefsBase. The constructor fills the list with defaults, and ReadData asks the base
 * class to load. When a saved copy has the same version, load_function lays it over fresh
 * defaults. When no copy exists or its version differs, it writes a new default copy and reads it
 * back instead. The getters return sound, camera and restriction data only after a merge has
 * succeeded, and Write copies changed values in, then saves and reads back.
 */
using System.Collections.Generic;

// @@ 設定オプション保存・取得クラス
public class OptionPrefs : PrefsBase{
    #region 定数

    private const string PREFS_KEY = "Option";
    /// <summary>
    /// Compared with the SaveVersion of the loaded copy; a copy with any other version is discarded
    /// and replaced by defaults.
    /// </summary>
    private const int    VERSION = 3;

    #endregion

    #region 変数

    /// <summary>
    /// Built from ListOptionData at the end of each successful merge and returned as is by
    /// GetOptionVisibleResrictionData, whereas sound and camera data are converted from the list on
    /// every call.
    /// </summary>
    private UiOptionVisibleResrictionData converted_restriction;
    public List<OptionData> ListOptionData = new List<OptionData>();                        //Saveデータ
    public int SaveVersion;

    private bool is_created_initial_data;
    /// <summary>
    /// Set only once a same-version saved copy has been merged; until then all three getters return
    /// null.
    /// </summary>
    private bool is_finished_load;

    #endregion


    #region 関数

    public OptionPrefs() : base(PREFS_KEY, -1){
        // バージョンを登録
        SaveVersion = VERSION;

        // 各データ基本値作成
        init_list_option_data();
    }

    /// <summary>
    /// ローカルに保存されているデータを取得する
    /// </summary>
    public override void ReadData(){
        base.read_data<OptionPrefs>();
    }

    /// <summary>
    /// 設定メニューデータをローカル保存用のデータに変換
    /// </summary>
    /// <param name="_a_option_menu_data"></param>
    /// <returns></returns>
    public static List<OptionData> ConvertOptionData(UiOptionMenuDataBase[] _a_option_menu_data){
        List<OptionData> list = new List<OptionData>();

        // Entries are appended menu by menu in array order, so the result keeps each menu's own
        // order; duplicate keys across menus are not combined here.
        for( int i = 0; i < _a_option_menu_data.Length; i++ ){
            UiOptionMenuDataBase data = _a_option_menu_data[i];

            list.AddRange(data.GetOptionDataList());
        }
        return list;
    }

    /// <summary>
    /// 音量設定データを返却
    /// </summary>
    /// <returns></returns>
    public UiOptionSoundData GetOptionSoundData(){
        if( !is_finished_load ){
            return null;
        }
        return UiOptionSoundData.ConvertOptionSoundData(ListOptionData);
    }

    /// <summary>
    /// カメラ設定データを返却
    /// </summary>
    /// <returns></returns>
    public UiOptionCameraData GetOptionCameraData(){
        if( !is_finished_load ){
            return null;
        }
        return UiOptionCameraData.ConvertOptionCameraData(ListOptionData);
    }

    /// <summary>
    /// 表示制限設定データを返却
    /// </summary>
    /// <returns></returns>
    public UiOptionVisibleResrictionData GetOptionVisibleResrictionData(){
        if( !is_finished_load ){
            return null;
        }
        return converted_restriction;
    }

    /// <summary>
    /// 各データのデフォルト値をそれぞれ作成
    /// </summary>
    private void init_list_option_data(){
        // Clearing first lets load_function call this to restore defaults before applying saved
        // values. Booleans become 1 or 0, so every value is an int; for example SE_POINT starts at
        // 5 and HORIZONTAL_NORMAL at 1.
        ListOptionData.Clear();

        ListOptionData.Add(new OptionData("BGM_POINT", 5));
        ListOptionData.Add(new OptionData("BGM_MUTE", false));
        ListOptionData.Add(new OptionData("SE_POINT", 5));
        ListOptionData.Add(new OptionData("SE_MUTE", false));
        ListOptionData.Add(new OptionData("VERTICAL_NORMAL", true));
        ListOptionData.Add(new OptionData("HORIZONTAL_NORMAL", true));
        ListOptionData.Add(new OptionData("AUTO_ON", false));
        ListOptionData.Add(new OptionData("TYPE", 0));
        ListOptionData.Add(new OptionData("SENSITIVE_V", 2));
        ListOptionData.Add(new OptionData("SENSITIVE_H", 2));
        ListOptionData.Add(new OptionData("VISIBLE_RESRICTION_LV", 0));
        ListOptionData.Add(new OptionData("VISIBLE_RESRICTION_AUTO", false));
        ListOptionData.Add(new OptionData("IS_ARMS_VISIBLE", true));
    }

    /// <summary>
    /// ローカルに保存されていたデータとバージョンを見て、存在していた場合はそれを適用する
    /// 存在していなかった場合は新規データを作成する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_data"></param>
    protected override void load_function<T>(T _data){
        OptionPrefs prefs = _data as OptionPrefs;

        // A null result is handled as no saved data. The flag lets this branch write defaults only
        // once per instance, so a read-back that again yields null does not start another write
        // and read.
        if( prefs == null ){
            if (!this.is_created_initial_data) {
                this.is_created_initial_data = true;
                this.create_initial_data();
            }
            return;
        }

        // バージョンが違う場合は新規作成する
        if( prefs.SaveVersion != VERSION ){
            create_initial_data();
            return;
        }

        // バージョンが同じ場合はデータを差し替えていく
        this.init_list_option_data();
        foreach( OptionData _save_data in prefs.ListOptionData ){
            OptionData original = this.ListOptionData.Find(_item => _item.Key == _save_data.Key);

            if (original == null){
                continue;
            }
            original.Value = _save_data.Value;
        }

        // Computed here from the merged list so the restriction getter can hand back the same
        // object without converting again.
        this.converted_restriction = UiOptionVisibleResrictionData.ConvertOptionVisibleResrictionData(this.ListOptionData);
        this.is_finished_load = true;
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    private void create_initial_data(){
        this.write_data<OptionPrefs>(new OptionPrefs());
        this.read_data<OptionPrefs>();
    }

    /// <summary>
    /// ローカル保存データを上書きする
    /// </summary>
    /// <param name="_list_option_data"></param>
    public void Write(List<OptionData> _list_option_data){
        // Turns true only when some incoming value differs from the stored one.
        bool is_same_value = false;

        foreach (OptionData _option_data in _list_option_data){
            var original = ListOptionData.Find(_item => _item.Key == _option_data.Key);

            if (original == null){
                continue;
            }

            // Equal values are skipped, so a list that changes nothing leads to no save. For
            // example, sending BGM_POINT 5 when it is already 5 writes nothing, while sending 7
            // writes and re-reads.
            if (original.Value == _option_data.Value){
                continue;
            }

            original.Value = _option_data.Value;
            is_same_value = true;
        }

        if (is_same_value){
            this.write_data<OptionPrefs>(this);
            this.read_data<OptionPrefs>();
        }
    }

    #endregion


    #region クラス

    public class OptionData{
        public string Key;
        public int Value;

        public OptionData(){}

        /// <summary>
        /// int用
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_value"></param>
        public OptionData(string _key, int _value){
            Key = _key;
            Value = _value;
        }
        
        /// <summary>
        /// bool用
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_value"></param>
        public OptionData(string _key, bool _value){
            Key = _key;
            // true is stored as 1 and false as 0, so booleans share the int Value field with
            // numeric settings.
            Value = _value ? 1 : 0;
        }
    }



    #endregion
}
