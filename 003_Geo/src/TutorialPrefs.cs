/*
 * Stores the tutorial check point under one general key, so it exists before login, and writes a
 * zero check point the first time no data is found. Writing a check point reads it straight back
 * through load_function.
 */
using Geo.Common;
using JsonFx.Json;


//チュートリアルに依存するデータのセーブファイル
//セーブされているデータ一覧
//CheckPoint : チュートリアルのどの位置まで進んだか保存する（ファイルが無い場合はチュートリアル開始）
//SaveVersion: このデータに修正が入って旧バージョンのデータと互換性を取れなくなった時に上げるセーブバージョン
public class TutorialPrefs : PrefsBase
{
    private const string PREFS_KEY = "TutorialInfo";
    private const int SAVE_VERSION = 4; //セーブのバージョン番号

    public int SaveVersion; //セーブのバージョン番号
    public int CheckPoint;

    private bool enable_initialize_flg = true;

    //初期化(コンストラクタ)
    public TutorialPrefs() : base(PREFS_KEY, GENERAL_DATA)
    {
    }

    public override void ReadData()
    {
        read_data<TutorialPrefs>();
    }

    public void WriteData(GameParameter.TutorialCheckPoint _check_point)
    {
        CheckPoint = (int)_check_point;
        write_data(this);

        //書き込んだ直後は反映が遅いため

        read_data< TutorialPrefs >();
    }

    protected override void load_function<T>(T _data)
    {
        var _prefs = _data as TutorialPrefs;

        // Missing or unreadable data resets the check point to 0 and writes it, but only once per
        // instance.
        if (_prefs == null)
        {
            if (enable_initialize_flg)
            {
                enable_initialize_flg = false;
                reset_data();

                write_data(this);
            }
            return;
        }

        CheckPoint = _prefs.CheckPoint;

        // The stored SaveVersion is not compared; any readable data is accepted and stamped with
        // the current version.
        SaveVersion = SAVE_VERSION;
    }

    private void reset_data()
    {
        CheckPoint = 0;
        SaveVersion = SAVE_VERSION;
    }

    public GameParameter.TutorialCheckPoint GetTutorialCheckPoint()
    {
        // The int passes through short before the enum cast, so in an unchecked context 65537
        // becomes 1.
        return (GameParameter.TutorialCheckPoint)(short)CheckPoint;
    }
}
