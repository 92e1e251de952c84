/*
 * Converts one map row into lighting and fog settings plus asset names derived from the field id.
 * The field id holds two parts: the quotient by ten thousand selects the field kind, and the
 * remainder is a number padded to four digits for use in names. The constructor copies the
 * lighting and fog values first, then builds the prefab, radar map and mission map names. Those
 * names read fieldID through fieldState and field_state_belongs_id, so fieldID has to be assigned
 * before the name builders run.
 */
using Geo.MasterData;
using UnityEngine;

public class MapMasterData
{
	/// <summary>
	/// Divisor that splits fieldID into kind and number: 30042 gives kind 3 and number 42.
	/// </summary>
	private const int FIELD_STATE_NUMBER = 10000;	// フィールドの状態1ケタ分の数値.

    private const string CITY_FIELD_FIRST_NAME = "Cty_";    // cityのネーム.
    private const string BATTLE_FIELD_FIRST_NAME = "Fld_";  // battleのネーム.
    private const string BOSS_FIELD_FIRST_NAME = "Bos_";    // bossのネーム.

    private const string CITY_FIELD_MAP_NAME = "cty_";      // city用.
    private const string BATTLE_FIELD_MAP_NAME = "fld_";    // battle用.
    private const string BOSS_FIELD_MAP_NAME = "bos_";      // boss用.

    private const string RADERMAP_FIRST_NAME = "radermap_"; // レーダーマップ用ネーム.

    private const string MISSION_MAP_FIRST_NAME = "mappic_";    // ミッションマップ用先頭.

    // コンストラクタ.
    public MapMasterData( Geo.MasterData.MapData _map_data )
    {
        this.fieldID = _map_data.FieldID;
        this.farClip = _map_data.FarClip;
        // Each channel is cast to byte, so the data is expected to hold values from 0 to 255. The
        // Color32 is converted to a float Color when it is stored.
        this.ambientColor = new Color32( ( byte )_map_data.AmbientRed, ( byte )_map_data.AmbientGreen, ( byte )_map_data.AmbientBlue, ( byte )_map_data.AmbientAlpha );
        this.fogMode = _map_data.FogMode;
        this.fogDensity = _map_data.FogDensity;
        this.fogStart = _map_data.FogStart;
        this.fogEnd = _map_data.FogEnd;
        this.fogColor = new Color32( ( byte )_map_data.FogRed, ( byte )_map_data.FogGreen, ( byte )_map_data.FogBlue, ( byte )_map_data.FogAlpha );

        // A scale of 4 stores 0.25. A scale of 0 would store infinity under float division.
        this.radermapPixelReducedScaleRate = 1.0f / _map_data.RadermapPixelReducedScale;   // 逆数を格納(かけ算できるようにするため).

        this.create_prefab_name();
        this.create_radermap_name();
        this.create_mission_map_name();
    }

    /////////////////////////////////////////////////////////////////////
    // SETとGET.

    // プレハブネーム.
    public string prefabNeme { get; private set; }

    // レーダーマップネーム.
    public string radermapName { get; private set; }

    // ミッションマップネーム.
    public string missionMapName { get; private set; }

    // フィールドID.
	public int fieldID
	{
		get;
		private set;
	}
	
	// ファークリップの距離.
	public float farClip
	{
		get;
		private set;
	}

	// エリア環境光の色.
	public Color ambientColor
	{
		get;
		private set;
	}
	
	// フォグの種類.
	public int fogMode
	{
		get;
		private set;
	}
	
	// フォグの密度.
	public int fogDensity
	{
		get;
		private set;
	}
	
	// フォグのスタート位置.
	public int fogStart
	{
		get;
		private set;
	}
	
	// フォグの終了位置.
	public int fogEnd
	{
		get;
		private set;
	}
	
	// フォグの色.
	public Color fogColor
	{
		get;
		private set;
	}

	// レーダーマップの縮小率の逆数.
	public float radermapPixelReducedScaleRate
	{
		get;
		private set;
	}

    // フィールドの状態.
    public FieldModelAttribute fieldState
    {
        // Quotients of 5 and above map to Invalid. Smaller quotients are cast directly, so the
        // enum's numeric values decide which kind each quotient means.
        get
        {
            // 万単位で区別する.
            int state = this.fieldID / MapMasterData.FIELD_STATE_NUMBER;

            if (state >= 5)
            {
                // 不正な数.
                return FieldModelAttribute.Invalid;
            }

            // 1万未満の種類に属しているか.
            return ( FieldModelAttribute )state;
        }
    }

    // 未満の数.
    private int field_state_belongs_id
    {
        // A remainder of 0 only logs a message; the value 0 is still returned and appears in names
        // as 0000.
        get
        {
            // 万未満の数値.
            int state_belongs_id = fieldID % FIELD_STATE_NUMBER;
            if ( state_belongs_id == 0 )
            {
                DebugUtil.Log("@マップ情報テーブルの設定が未完了です.設定するまで動きません.");
            }
            // 1万未満の種類に属しているか.
            return state_belongs_id;
        }
    }

    // プレハブネームにセットする.
    private void create_prefab_name()
    {
        // 初期化.
        this.prefabNeme = string.Empty;

        // 種類ごとで先頭のネームを変更.
        switch ( this.fieldState )
        {
            // Only CityField, BattleField and BossField get a prefix. For example, a battle field
            // numbered 42 becomes Fld_0042/Fld_0042. The default case returns with the name still
            // empty, so no number is appended.
            case FieldModelAttribute.CityField:
                {
                    this.prefabNeme = MapMasterData.CITY_FIELD_FIRST_NAME;
                    break;
                }
            case FieldModelAttribute.BattleField:
                {
                    this.prefabNeme = MapMasterData.BATTLE_FIELD_FIRST_NAME;
                    break;
                }
            case FieldModelAttribute.BossField:
                {
                    this.prefabNeme = MapMasterData.BOSS_FIELD_FIRST_NAME;
                    break;
                }
            default:
                {
                    // 該当しない種類.
                    return;
                }
        }
    
        // 未満の数値を足す.
        this.prefabNeme += this.field_state_belongs_id.ToString().PadLeft( 4 ,'0' );

        // プレハブ名を生成.
        this.prefabNeme = this.prefabNeme + "/" + this.prefabNeme;
    }

    // マップネームの上半分に書き込む.
    private string field_state_map_name
    {
        // Supplies the lowercase prefixes for the radar and mission names. An unrecognised kind
        // gives an empty string here instead of stopping name creation.
        get
        {
            // 種類ごとで上半分のネームを変更.
            switch ( this.fieldState )
            {
                case FieldModelAttribute.CityField:
                    {
                        return MapMasterData.CITY_FIELD_MAP_NAME;
                    }
                case FieldModelAttribute.BattleField:
                    {
                        return MapMasterData.BATTLE_FIELD_MAP_NAME;
                    }
                case FieldModelAttribute.BossField:
                    {
                        return MapMasterData.BOSS_FIELD_MAP_NAME;
                    }
                default:
                    {
                        // 該当しない種類.
                        return string.Empty;
                    }
            }
        }
    }

    // マップネームの下半分に書き込む.
    private string field_id_map_name
    {
        get
        {
            return this.field_state_belongs_id.ToString().PadLeft( 4 , '0' );
        }
    }

    // レーダーマップNAMEにセットする.
    void create_radermap_name()
    {
        // Built for every kind: a battle field numbered 42 gives radermap_fld_0042, and an
        // unrecognised kind numbered 42 gives radermap_0042.
        this.radermapName = MapMasterData.RADERMAP_FIRST_NAME + this.field_state_map_name + this.field_id_map_name;
    }

    // ミッションマップNAMEにセットする.
    void create_mission_map_name()
    {
        this.missionMapName = MapMasterData.MISSION_MAP_FIRST_NAME + this.field_state_map_name + this.field_id_map_name;
    }
}
