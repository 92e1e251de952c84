/*
 * Persists a permanent-disable flag and a mission clear count under one general key, and hands
 * them out as a read-only ReviewInducingPrefsData snapshot. The setters change only memory, so
 * WriteData must be called to store their values.
 */
using JsonFx.Json;

//プレイ感想に誘導するボタンの表示判定に使うデータのセーブファイル
//セーブされるデータ
//isPermanentDisable : ユーザのフィードバックへの協力とは無関係にボタンを常に非表示にするか？
//clearCount : 通しでクリアしたミッションの回数。誘導ボタンを出すかの判定に使われる。
public class ReviewInducingPrefs : PrefsBase
{
    private const string PREFS_KEY = "ReviewInducingData";

    public ReviewInducingPrefs() : base(PREFS_KEY, GENERAL_DATA)
    {
        isPermanetDisable = false;
        missionClearCount = 0;
    }

    public bool isPermanetDisable;
    public int missionClearCount;

    public void WriteData()
    {
        write_data(this);
    }

    public override void ReadData()
    {
        read_data <ReviewInducingPrefs>();
    }

    protected override void load_function<T>(T _data)
    {
        // Missing or unreadable stored data leaves the constructor defaults of false and 0 in
        // place.
        if (_data == null) { return; }

        ReviewInducingPrefs _prefs = _data as ReviewInducingPrefs;
        if (_prefs == null) { return; }

        isPermanetDisable = _prefs.isPermanetDisable;
        missionClearCount = _prefs.missionClearCount;
    }

    public void SetDisableFlag(bool _state)
    {
        isPermanetDisable = _state;
    }

    public void SetMissionClearCount(int _clear_count)
    {
        missionClearCount = _clear_count;
    }

    public ReviewInducingPrefsData GetPrefsData()
    {
        // The snapshot's properties have private setters, so holders cannot change the values.
        return new ReviewInducingPrefsData(isPermanetDisable, missionClearCount);
    }
}

//外部から扱いやすくするためのデータ構造体
public class ReviewInducingPrefsData
{
    public ReviewInducingPrefsData(bool _is_permanent_diable, int _mission_clear_count)
    {
        isPermanetDisable = _is_permanent_diable;
        missionClearCount = _mission_clear_count;
    }

    public bool isPermanetDisable { get; private set; }
    public int missionClearCount { get; private set; }
}
