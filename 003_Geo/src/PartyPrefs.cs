/*
 * Keeps two party settings, whether invitations are answered and a fixed auto message, as
 * key/string pairs saved under the "Party" key. The constructor creates both entries with
 * defaults. When a saved copy has the same version, load_function copies its values into the
 * matching entries. When no copy exists or its version differs, it writes a default copy and reads
 * it back. ConvertPartyData builds the list that Write takes, and the two getters read values back
 * with defaults for missing data.
 */
using System.Collections.Generic;
using WordsAndText;

// @@ パーティーローカル保存オブジェクト
public class PartyPrefs : PrefsBase{
    public const string KEY_INVITATION_ANSWER = "INVITATION_ANSWER";
    public const bool INVITATION_ANSWER_DEFAULT = true;
    public const string KEY_AUTO_MESSAGE = "AUTO_MESSAGE";
    /// <summary>
    /// GetAutoMessage cuts any longer stored message to this many characters.
    /// </summary>
    public const int AUTO_MESSAGE_LENGTH = 32;

    private const string PREFS_KEY = "Party";
    private const int VERSION = 2;

    public int SaveVersion;
    private bool is_created_initial_data;
    public List<PartyData> PartyDataList = new List<PartyData>();

    public PartyPrefs() : base(PREFS_KEY, -1){
        // バージョンを登録
        SaveVersion = VERSION;

        // 初回ローカル保存データ作成
        init_party_data();
    }

    /// <summary>
    /// 内部に定義されているデータをDataクラスに変換する
    /// </summary>
    /// <returns></returns>
    public static List<PartyData> ConvertPartyData(bool _invitation_answer, string _auto_message){
        List<PartyData> list = new List<PartyData>();

        // Key order mirrors init_party_data, and the bool is stored as the text 1 or 0.
        list.Add(new PartyData(KEY_INVITATION_ANSWER, _invitation_answer));
        list.Add(new PartyData(KEY_AUTO_MESSAGE, _auto_message));

        return list;
    }

    /// <summary>
    /// パーティーデータを初期化
    /// </summary>
    private void init_party_data(){
        PartyDataList.Clear();
        PartyDataList.Add(new PartyData(KEY_INVITATION_ANSWER, INVITATION_ANSWER_DEFAULT));
        // A null message means none is set, so GetAutoMessage falls back to the text manager's
        // default comment.
        PartyDataList.Add(new PartyData(KEY_AUTO_MESSAGE, null));
    }

    /// <summary>
    /// 自分でローカル保存されたデータを取得
    /// </summary>
    public override void ReadData(){
        this.read_data<PartyPrefs>();
    }

    /// <summary>
    /// 読み込みが完了した際に呼ばれる
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_data"></param>
    protected override void load_function<T>(T _data){
        PartyPrefs prefs = _data as PartyPrefs;

        // Null is treated as no saved data. The flag keeps this branch from writing defaults more
        // than once per instance.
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

        // ローカル保存データ反映
        foreach( PartyData _party_data in prefs.PartyDataList ){
            PartyData original = this.PartyDataList.Find(_item => _item.Key == _party_data.Key);

            if( original == null ){
                continue;
            }

            original.SetValue(_party_data);
        }
    }

    /// <summary>
    /// データを新規作成する
    /// </summary>
    private void create_initial_data(){
        this.write_data<PartyPrefs>(new PartyPrefs());
        this.read_data<PartyPrefs>();
    }

    /// <summary>
    /// パーティーデータを上書きする
    /// </summary>
    /// <param name="_party_data_list"></param>
    public void Write(List<PartyData> _party_data_list){
        bool is_same_value = false;

        foreach( PartyData _party_data in _party_data_list ){
            PartyData original = this.PartyDataList.Find(_item => _item.Key == _party_data.Key);

            if( original == null ){
                continue;
            }

            original.SetValue(_party_data);
            // The flag is set for every matched key without comparing values. Any list containing
            // a known key therefore triggers a save and read-back, while an empty list, or one
            // with only unknown keys, saves nothing.
            is_same_value = true;
        }

        if( is_same_value ){
            this.write_data<PartyPrefs>(this);
            this.read_data<PartyPrefs>();
        }
    }

    /// <summary>
    /// 招待回答取得
    /// </summary>
    /// <returns></returns>
    public bool GetInvitationAnswer(){
        PartyData party_data = this.PartyDataList.Find(_item => KEY_INVITATION_ANSWER == _item.Key);

        if( party_data != null ){
            return party_data.GetValueBool();
        }

        // Reached only if the entry was removed from the list, since init_party_data always adds
        // it.
        return INVITATION_ANSWER_DEFAULT;
    }

    /// <summary>
    /// 定型文取得
    /// </summary>
    /// <returns></returns>
    public string GetAutoMessage(){
        var party_data = PartyDataList.Find(_item => KEY_AUTO_MESSAGE == _item.Key);

        if( party_data != null ){
            var value = party_data.GetValueString();
            if( value != null ){
                // For example, a 40-character message is cut to its first 32 characters, while an
                // empty string is returned as is.
                if( value.Length > AUTO_MESSAGE_LENGTH ){
                    value = value.Remove(AUTO_MESSAGE_LENGTH);
                }
                return value;
            }
        }

        return Singleton<TextDataManager>.Instance.GetPartyMenuTextData(PartyMenuID.CommonDefaultComment);
    }

    #region クラス

    /// <summary>
    /// パーティーデータクラス
    /// </summary>
    public class PartyData {
        public string Key;
        public string Value;

        public PartyData() { }

        public PartyData(string _key, string _value) {
            Key = _key;
            Value = _value;
        }

        public PartyData(string _key, bool _value) {
            Key = _key;
            // Stored as the text 1 or 0 so the bool fits the string Value that GetValueBool
            // parses.
            Value = (_value == true) ? 1.ToString() : 0.ToString();
        }

        public bool GetValueBool() {
            if (Value == null) {
                return false;
            }
            // Any nonzero number reads as true; text that is not an integer makes int.Parse throw.
            return int.Parse(Value) != 0 ? true : false;
        }

        public void SetValue(PartyData _data) {
            Value = _data.Value;
        }

        public string GetValueString() {
            return Value;
        }
    }

    #endregion
}
