/*
 * Holds one row of the shared player list, built either from a FriendDetailData or from a
 * PlayedHistoryDetailData; currentType records which. Id, name and detail text are copied from the
 * source, while serverName, friendStatus and hasCommonFriend read through to the detail object
 * that is set and fall back to empty, Logout or false when it is absent. For friends, the
 * constructor also turns the login state into a localized status text or a time-since-last-login
 * text. isChecked is the only state that changes afterwards, through OnCheckToggle and
 * SetCheckState.
 */
using System;

/// <summary>
/// プレイヤーリストデータ
/// </summary>
public class PlayerListData {

    // ********************************************************************************
    // 列挙宣言
    // ********************************************************************************

    /// <summary>
    /// データタイプ
    /// </summary>
    public enum DataType {
        Friend, 
        PlayedHistory
    }

    // ********************************************************************************
    // コンストラクタ
    // ********************************************************************************

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_friend_data">フレンドの詳細データクラス</param>
    public PlayerListData(FriendDetailData _friend_data)
    {
        currentType = DataType.Friend;
        
        friendDetailData = _friend_data;
        playerId = _friend_data.playerId;
        playerName = _friend_data.playerName;
        detailText = _friend_data.detailText;

        switch ( _friend_data.friendStatus )
        {
        // ログインの場合
        case Geo.Common.GameParameter.LoginCondition.LoginIdle:
        // All three online states share one login text.
        case Geo.Common.GameParameter.LoginCondition.LoginAway:
        case Geo.Common.GameParameter.LoginCondition.LoginParty:
            loginStateText = Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.LoginStatus);
            break;

        case Geo.Common.GameParameter.LoginCondition.Logout:
            // lastLoginTicks is read as DateTime ticks and subtracted from the local current time.
            TimeSpan _ts = DateTime.Now - new DateTime ( _friend_data.lastLoginTicks );

            // Strictly more than a day shows days, e.g. 40 hours is 1.67 days and rounds to 2.
            // Exactly 24 hours falls to the hours branch and shows 24. Up to one hour shows
            // minutes, e.g. 45.
            if ( _ts > TimeSpan.FromDays (1) ) {
                int _days = UnityEngine.Mathf.RoundToInt ( (float)_ts.TotalDays );
                loginStateText = string.Format ( Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.DaysAgo), 
                                                    _days );
            } else if( _ts > TimeSpan.FromHours (1) ) {
                int _hours = UnityEngine.Mathf.RoundToInt ( (float)_ts.TotalHours );
                loginStateText = string.Format ( Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.HoursAgo), 
                                                    _hours );
            } else {
                int _mins = UnityEngine.Mathf.RoundToInt ( (float)_ts.TotalMinutes );
                loginStateText = string.Format ( Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.MinutesAgo), 
                                                    _mins );
            }

            break;

        default:
            // Any other state gets an empty text.
            loginStateText = string.Empty;
        break;
        }

        // The played-history constructor sets none of isChecked or loginStateText, so they keep
        // their defaults of false and null.
        isChecked = false;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_data">最近遊んだ人の詳細データクラス</param>
    public PlayerListData(PlayedHistoryDetailData _data)
    {
        currentType = DataType.PlayedHistory;
        
        playerId = _data.playerId;
        playerName = _data.Name;
        detailText = _data.detailText;
        // friendDetailData stays null here, so friendStatus reports Logout and serverName is empty
        // for these rows.
        playedHistoryDetailData = _data;
    }

    // ********************************************************************************
    // プロパティ宣言
    // ********************************************************************************

    /// <summary>
    /// 現在のデータのタイプ
    /// </summary>
    public DataType currentType { get; private set; }

    /// <summary>
    /// ログイン状態を取得する
    /// </summary>
    public Geo.Common.GameParameter.LoginCondition friendStatus{
        get
        {
            return this.friendDetailData == null ? 
                    Geo.Common.GameParameter.LoginCondition.Logout : 
                    this.friendDetailData.friendStatus;
        }
    }

    /// <summary>
    /// プレイヤーID
    /// </summary>
    public int playerId { get; private set; }

    /// <summary>
    /// プレイヤー名
    /// </summary>
    public string playerName { get; private set; }

    /// <summary>
    /// サーバー名
    /// </summary>
    public string serverName
    {
        get
        {
            return this.friendDetailData == null ? 
                    string.Empty : 
                    this.friendDetailData.serverName;
        }
    }

    /// <summary>
    /// ログイン状態テキスト
    /// </summary>
    public string loginStateText { get; private set; }

    /// <summary>
    /// 詳細テキスト
    /// </summary>
    public string detailText { get; private set; }

    /// <summary>
    /// チェックボタンが選択されているかどうか
    /// 
    /// true : 選択中
    /// false : 未選択
    /// </summary>
    public bool isChecked { get; private set; }

    /// <summary>
    /// 共通のフレンドがいるかどうか
    /// 
    /// true : いる
    /// false : いない
    /// </summary>
    public bool hasCommonFriend
    {
        get
        {
            return this.playedHistoryDetailData == null ?
                false : this.playedHistoryDetailData.hasCommonFriend;
        }
    }

    // ********************************************************************************
    // プロパティ宣言
    // ********************************************************************************

    /// <summary>
    /// フレンドの詳細を取得する
    /// </summary>
    public FriendDetailData friendDetailData { get; private set; }

    /// <summary>
    /// 最近遊んだ人の詳細を取得する
    /// </summary>
    public PlayedHistoryDetailData playedHistoryDetailData { get; private set; }

    // ********************************************************************************
    // プログラム
    // ********************************************************************************

    /// <summary>
    /// チェックボックスのトグル処理
    /// </summary>
    public void OnCheckToggle()
    {
        // Flips the current value, whereas SetCheckState sets it outright.
        isChecked = !isChecked;
    }

    /// <summary>
    /// チェック状態を設定する
    /// </summary>
    /// <param name="_is_check">チェックするかどうか</param>
    public void SetCheckState(bool _is_check)
    {
        isChecked = _is_check;
    }
}
