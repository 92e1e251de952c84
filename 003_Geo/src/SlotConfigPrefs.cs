/*
 * Stores a player's blade, gun and emotion button bindings as lists of integer key/value pairs
 * under "SlotConfig" plus the player id. Reading restores the lists, and when no data exists or
 * its version differs from SAVE_VERSION, it replaces them with built-in defaults and writes those
 * back. The Write*Slot methods change only keys already present in a list and write only when a
 * value actually changed, while the WriteReset* methods restore one list's defaults and always
 * write.
 */
using JsonFx.Json;
using System.Collections.Generic;

public class SlotConfigPrefs : PrefsBase
{
    private const string prefs_key = "SlotConfig";

    /// <summary>
    /// Stored data whose saveVersionNumber differs from this value is discarded on read and
    /// replaced with the defaults.
    /// </summary>
    private const int SAVE_VERSION = 3; //セーブのバージョン番号

    public int saveVersionNumber = 0;
    public List<SlotBindData> listBladeBindData = new List<SlotBindData>();
    public List<SlotBindData> listGunBindData = new List<SlotBindData>();
    public List<SlotBindData> listEmotionBindData = new List<SlotBindData>();

    /// <summary>
    /// Limits the step that writes defaults on missing data to the first time this instance finds
    /// no data.
    /// </summary>
    private bool enable_initialize_flg = true;

    public class SlotBindData
    {
        public int Key = 0;
        public int Value = 0;

        public SlotBindData() { }

        public SlotBindData(int _key, int _value)
        {
            Key = _key;
            Value = _value;
        }
    }

    /// <summary>
    /// Player id 0 is not GENERAL_DATA, so this constructor yields the key "SlotConfig0".
    /// </summary>
    public SlotConfigPrefs() : base(prefs_key, 0) { }
    public SlotConfigPrefs(int _player_id) : base(prefs_key, _player_id) { }

    public override void ReadData()
    {
        read_data<SlotConfigPrefs>();
    }

    protected override void load_function<T>(T _data)
    {
        var _config = _data as SlotConfigPrefs;

        // Once the flag is cleared, a later read of a missing key keeps the current in-memory
        // lists and writes nothing. An instance that wrote its defaults at construction therefore
        // leaves the key absent after the ForEachPlayer delete and re-read, whereas an instance
        // that loaded stored data writes fresh defaults.
        if (_config == null)
        {
            if (enable_initialize_flg)
            {
                enable_initialize_flg = false;

                reset_slot_info();
                write_data(this);
            }
            return;
        }

        //読み取ったデータがセーブバージョンのデータと違っている場合初期化する
        if (_config.saveVersionNumber != SAVE_VERSION)
        {
            reset_slot_info();
            write_data(this);
            return;
        }

        // The deserialized object's lists are taken over as they are, not copied entry by entry.
        listBladeBindData = _config.listBladeBindData;
        listGunBindData = _config.listGunBindData;
        listEmotionBindData = _config.listEmotionBindData;

        saveVersionNumber = SAVE_VERSION;
    }

    private void reset_slot_info()
    {
        // Resets all three lists and stamps the current version, which the following write_data
        // stores.
        reset_blades_list();
        reset_guns_list();
        reset_emotion_list();

        saveVersionNumber = SAVE_VERSION;
    }

    private void reset_blades_list()
    {
        // Keys here are Skill values and values are ACTION_BUTTONS values, as InitArmsSlot casts
        // them; the defaults are kept as plain ints.
        listBladeBindData.Clear();
        listBladeBindData.Add(new SlotBindData(0, 3));
        listBladeBindData.Add(new SlotBindData(1, 2));
        listBladeBindData.Add(new SlotBindData(2, 0));
        listBladeBindData.Add(new SlotBindData(3, 22));
        listBladeBindData.Add(new SlotBindData(4, 21));
        listBladeBindData.Add(new SlotBindData(5, 1));
        listBladeBindData.Add(new SlotBindData(6, 23));
        listBladeBindData.Add(new SlotBindData(7, 24));
    }

    private void reset_guns_list()
    {
        listGunBindData.Clear();
        // The gun defaults share keys 3, 4, 6 and 7 and their values with the blade list, while
        // keys 0, 1, 2 and 5 get different values.
        listGunBindData.Add(new SlotBindData(0, 8));
        listGunBindData.Add(new SlotBindData(1, 7));
        listGunBindData.Add(new SlotBindData(2, 5));
        listGunBindData.Add(new SlotBindData(3, 22));
        listGunBindData.Add(new SlotBindData(4, 21));
        listGunBindData.Add(new SlotBindData(5, 4));
        listGunBindData.Add(new SlotBindData(6, 23));
        listGunBindData.Add(new SlotBindData(7, 24));
    }

    private void reset_emotion_list()
    {
        // Emotion keys are ACTION_BUTTONS values and the values stay ints, as InitEmotionSlot
        // reads them.
        listEmotionBindData.Clear();
        listEmotionBindData.Add(new SlotBindData(15, 1));
        listEmotionBindData.Add(new SlotBindData(16, 2));
        listEmotionBindData.Add(new SlotBindData(17, 3));
        listEmotionBindData.Add(new SlotBindData(18, 4));
    }

    public void WriteBladesSlot(Dictionary<UIBtlSpritesManager.Skill, ActionButtons.ACTION_BUTTONS> _dic_change_data)
    {
        var _write_flag = false;
        //スロットの登録情報を書き換える
        foreach (var _pair in _dic_change_data)
        {
            // Find returns null when no entry has the key, so unknown skills are skipped and the
            // list never grows; with the defaults, for example, Skill 9 is ignored.
            var _find_bindingdata = listBladeBindData.Find(_item => (_item.Key == (int)_pair.Key));

            if (_find_bindingdata == default(SlotBindData))
            {
                // 保存対象のアクションは存在しない
                continue;
            }

            //書き換える必要が無いならば書き換えない
            if (_find_bindingdata.Value != (int)_pair.Value)
            {
                // With the default blade list, a pair of Skill 3 to button 21 finds (3, 22), sets
                // it to 21 and marks a write, while a pair of Skill 3 to button 22 changes
                // nothing.
                _find_bindingdata.Value = (int)_pair.Value;
                _write_flag = true;
            }
        }

        //スロットの登録情報に変更が入った場合のみ書き込む
        if( _write_flag == true)
        {
            write_data(this);
        }
    }

    public void WriteResetBladesSlot()
    {
        reset_blades_list();

        write_data(this);
    }

    public void WriteGunsSlot(Dictionary<UIBtlSpritesManager.Skill, ActionButtons.ACTION_BUTTONS> _dic_change_data)
    {
        var _write_flag = false;
        //スロットの登録情報を書き換える
        foreach (var _pair in _dic_change_data)
        {
            // Uses the same matching and change tracking as WriteBladesSlot, against the gun list.
            var _find_bindingdata = listGunBindData.Find(_item => (_item.Key == (int)_pair.Key));

            if(_find_bindingdata == default(SlotBindData))
            {
                // 保存対象のアクションは存在しない
                continue;
            }

            //書き換える必要が無いならば書き換えない
            if (_find_bindingdata.Value != (int)_pair.Value)
            {
                _find_bindingdata.Value = (int)_pair.Value;
                _write_flag = true;
            }
        }

        //スロットの登録情報に変更が入った場合のみ書き込む
        if (_write_flag == true)
        {
            write_data(this);
        }
    }

    public void WriteResetGunsSlot()
    {
        reset_guns_list();
        write_data(this);
    }

    public void WriteEmotionSlot(Dictionary<ActionButtons.ACTION_BUTTONS, int> _dic_emotion)
    {
        // A null dictionary leaves both the emotion list and the stored data untouched.
        if (_dic_emotion == null) return;

        bool _is_write_flag = false;

        foreach (var _pair in _dic_emotion)
        {
            var _action_button = _pair.Key;
            var _action_change = _pair.Value;

            var _find_bindingdata = listEmotionBindData.Find(_item => (_item.Key == (int)_action_button));

            if (_find_bindingdata == default(SlotBindData))
            {
                continue;
            }

            if (_find_bindingdata.Value != _action_change)
            {
                _find_bindingdata.Value = _action_change;

                _is_write_flag = true;
            }
        }

        // Writes only when at least one existing binding changed.
        if (_is_write_flag)
        {
            write_data(this);
        }
    }

    public void WriteResetEmotionSlot()
    {
        reset_emotion_list();
        write_data(this);
    }
}
