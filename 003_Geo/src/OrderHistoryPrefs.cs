/*
 * Keeps a list of recent order IDs with time strings, saved under the "OrderHistory" key as flat
 * key/string pairs. Each history entry i is stored as two Data entries, ORDER_ID followed by i and
 * TIME_SPAN_STRING followed by i. load_function merges a same-version saved copy into DataList and
 * rebuilds order_history_item_list from index 0 upward. A missing or other-version copy is
 * replaced by an empty one that is written and read back. AddOrderHistory changes only the
 * in-memory list; ConvertOrderHistoryData turns that list back into Data entries for Write to
 * save.
 */
using System;
using System.Collections.Generic;

// @@ オーダー履歴ローカル保存オブジェクト
public class OrderHistoryPrefs : PrefsBase{
    public const string KEY_ORDER_ID = "ORDER_ID";
    public const string KEY_TIME_SPAN_STRING = "TIME_SPAN_STRING";
    /// <summary>
    /// Caps both the number of entries kept by AddOrderHistory and the indexes that load_function
    /// looks up.
    /// </summary>
    public const int MAX_LENGTH = 30;

    private const string PREFS_KEY = "OrderHistory";
    private const int VERSION = 2;

    public int SaveVersion;
    public List<Data> DataList = new List<Data>();

    private bool is_created_initial_data;
    /// <summary>
    /// Rebuilt from DataList on each load. The property returns this same list object, so callers
    /// see later changes to it.
    /// </summary>
    private List<OrderHistoryItem> order_history_item_list = new List<OrderHistoryItem>();

    public OrderHistoryPrefs() : base(PREFS_KEY, -1){
        // バージョンを登録
        SaveVersion = VERSION;
        
        // 初回ローカル保存データ作成
        init_history_data();
    }

    /// <summary>
    /// オーダー履歴リスト取得
    /// </summary>
    public List<OrderHistoryItem> orderHistoryItemList{
        get{
            return this.order_history_item_list;
        }
    }

    /// <summary>
    /// 自分のデータクラスをDataクラスに変換する
    /// </summary>
    /// <returns></returns>
    public List<Data> ConvertOrderHistoryData(){
        List<Data> list = new List<Data>();

        // Indexes follow list position, so after AddOrderHistory inserts at the front, every older
        // entry is written under its old index plus one. For example, two items give ORDER_ID0,
        // TIME_SPAN_STRING0, ORDER_ID1 and TIME_SPAN_STRING1.
        for( int i = 0; i < order_history_item_list.Count; i++ ){
            list.Add(new Data(i, KEY_ORDER_ID, order_history_item_list[i].OrderId.ToString()));
            list.Add(new Data(i, KEY_TIME_SPAN_STRING, order_history_item_list[i].TimeSpanString));
        }

        return list;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void init_history_data(){
        DataList.Clear();
        order_history_item_list.Clear();
    }

    /// <summary>
    /// 自分でローカル保存されたデータを取得
    /// </summary>
    public override void ReadData(){
        this.read_data<OrderHistoryPrefs>();
    }

    /// <summary>
    /// 読み込みが完了した際に呼ばれる
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_data"></param>
    protected override void load_function<T>(T _data){
        OrderHistoryPrefs prefs = _data as OrderHistoryPrefs;

        // Null is handled as no saved data. The flag limits the write of an empty default copy to
        // once per instance, so a null read-back does not repeat it.
        if (prefs == null) {
            if (!this.is_created_initial_data) {
                this.is_created_initial_data = true;
                this.create_initial_data();
            }
            return;
        }

        // バージョンが違う場合は新規作成する
        if( prefs.SaveVersion != VERSION ){
            this.create_initial_data();
            return;
        }


        // ローカル保存データ反映
        foreach( Data _order_history_data in prefs.DataList ){
            Data original = DataList.Find(_item => _item.Key == _order_history_data.Key);

            if( original == null ){
                DataList.Add(_order_history_data);
                continue;
            }

            original.SetValue(_order_history_data);
        }

        // 履歴リストを生成
        this.order_history_item_list.Clear();
        // Stops at the first index whose order ID or time entry is missing, so a gap hides all
        // later entries; at most MAX_LENGTH items are built.
        for( int i = 0; i < MAX_LENGTH; i++ ){
            OrderHistoryItem item = this.get_order_history_item(i);

            if( item == null ){
                break;
            }
            this.order_history_item_list.Add(item);
        }
    }

    /// <summary>
    /// データを新規作成する
    /// </summary>
    private void create_initial_data(){
        this.write_data<OrderHistoryPrefs>(new OrderHistoryPrefs());
        this.read_data<OrderHistoryPrefs>();
    }

    /// <summary>
    /// オーダー履歴データを上書きする
    /// </summary>
    /// <param name="_order_history_data_list"></param>
    public void Write(List<Data> _order_history_data_list){
        // Same merge as in load_function. The save and read-back then happen unconditionally, even
        // for an empty list.
        foreach( Data _order_history_data in _order_history_data_list ){
            Data original = DataList.Find(_item => _item.Key == _order_history_data.Key);

            if( original == null ){
                DataList.Add(_order_history_data);
                continue;
            }

            original.SetValue(_order_history_data);
        }

        this.write_data<OrderHistoryPrefs>(this);
        this.read_data<OrderHistoryPrefs>();
    }

    /// <summary>
    /// 該当するインデックスにあるオーダー履歴情報を作成
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    private OrderHistoryItem get_order_history_item(int _index){
        string _key_order_id = KEY_ORDER_ID + _index.ToString();
        string _key_time_span_string = KEY_TIME_SPAN_STRING + _index.ToString();
        
        Data _data_order_id = DataList.Find(_item => _item.Key == _key_order_id);
        if( _data_order_id == null ){
            return null;
        }

        Data _data_time_span_string = DataList.Find(_item => _item.Key == _key_time_span_string);
        if( _data_time_span_string == null ){
            return null;
        }

        // GetValueInt returns 0 for a null value and lets int.Parse throw for text that is not an
        // integer.
        var item = new OrderHistoryItem(_data_order_id.GetValueInt(), _data_time_span_string.GetValueString());

        return item;
    }

    /// <summary>
    /// オーダー履歴の追加
    /// </summary>
    /// <param name="_order_id"></param>
    public void AddOrderHistory(int _order_id) {
        // Ticks of the local current time are wrapped in a TimeSpan, so the stored string has
        // TimeSpan's day-count and clock format rather than a calendar date.
        TimeSpan span = new TimeSpan(DateTime.Now.Ticks);

        OrderHistoryItem data = new OrderHistoryItem(_order_id, span.ToString());

        // The newest entry goes first. When this makes 31 entries, RemoveAt(MAX_LENGTH) drops the
        // 31st, which is the oldest.
        order_history_item_list.Insert(0, data);

        if (order_history_item_list.Count > MAX_LENGTH) {
            order_history_item_list.RemoveAt(MAX_LENGTH);
        }
    }

    #region クラス

    /// <summary>
    /// パーティーデータクラス
    /// </summary>
    public class Data {
        public string Key;
        public string Value;

        public Data() { }

        public Data(int _index, string _key, string _value){
            // The index is appended to the key, so index 3 with ORDER_ID gives ORDER_ID3;
            // get_order_history_item builds the same string to find it.
            Key = _key + _index.ToString();
            Value = _value;
        }

        public void SetValue(Data _data){
            Value = _data.Value;
        }

        public string GetValueString(){
            return Value;
        }

        public int GetValueInt(){
            if( Value == null ){
                return 0;
            }
            return int.Parse(Value);
        }
    }

    /// <summary>
    /// オーダー履歴クラス
    /// </summary>
    public class OrderHistoryItem {
        public int OrderId;
        public String TimeSpanString;

        public OrderHistoryItem(int _order_id, string _time_span_string) {
            this.OrderId = _order_id;
            this.TimeSpanString = _time_span_string;
        }
    }

    #endregion
}
