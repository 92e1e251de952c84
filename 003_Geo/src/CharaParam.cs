/*
 * Holds one player's character data: appearance, player ID, a small set of numeric statuses and
 * one equipped item per equipment part. An instance starts either from fixed defaults or from a
 * RetainPlayerRes packet. The packet's looks, level, mission points, money and equipment are
 * copied in through the same setters used at run time. Appearance IDs are read and written through
 * a LooksParameterType switch, and colours are resolved by passing those IDs to
 * PlayerColorDataManager. Status and equipment lookups are indexed by enum value and
 * range-checked; out-of-range reads return -1 and out-of-range writes are ignored.
 */
using UnityEngine;
using WordsAndText;

using LooksParameters = Geo.Common.Player.LooksParameters;
using PacketUtility = Geo.Common.Packet.Utility;
using RetainPlayerRes = Geo.Common.Packet.RetainPlayerRes;

public class CharaParam
{
    /// <summary>
    /// Master ID stored in every equipment slot that holds no item.
    /// </summary>
    public const int INVALID_ITEM_ID = 0;

    private LooksParameters looks_parameters;
    /// <summary>
    /// One value per Status member, sized by Status.MAX, so a status added before MAX grows the
    /// array.
    /// </summary>
    private int[] a_status = new int[(int)Status.MAX];
    /// <summary>
    /// One ItemID per equipment part. Both constructors fill every slot, and the equipment methods
    /// treat a null slot as absent.
    /// </summary>
    private ItemID[] array_equip_item_id = new ItemID[(int)GameParameter.EquipPartsType.MAX];

    public CharaParam()
    {
        looks_parameters = new LooksParameters();
        looks_parameters.Name = string.Empty;
        // 0 is the value GetCharaElemText maps to the male text.
        looks_parameters.SexType = 0;
        looks_parameters.Height = 1;
        looks_parameters.Body = 1;
        looks_parameters.SkinColor = 1;
        looks_parameters.HairStyle = 1;
        looks_parameters.HairColor = 1;
        looks_parameters.HairMesh = 1;
        looks_parameters.FaceOutline = 1;
        looks_parameters.EyeType = 1;
        looks_parameters.EyeColor = 1;
        looks_parameters.VoiceType = GameParameter.PersonalityType.Male_Righteous;

        playerId = 0;
        for ( int i = 0; i < (int)Status.MAX; ++i )
        {
            // Every status starts at 1, including money and mission points.
            a_status[i] = 1;
        }
        for ( int i = 0; i < array_equip_item_id.Length; ++i )
        {
            array_equip_item_id[i] = new ItemID( 0, INVALID_ITEM_ID );
        }
    }

    public CharaParam( RetainPlayerRes _retain_res )
    {
        // Slots are filled before the packet is read because SetEquipID ignores null slots;
        // without this loop no packet equipment would be stored.
        for ( int i = 0; i < array_equip_item_id.Length; ++i )
        {
            array_equip_item_id[i] = new ItemID( 0, INVALID_ITEM_ID );
        }

        PacketUtility.PlayerLooksPacketParameter _playerLooksPKT = _retain_res.Looks;

        looks_parameters = new LooksParameters( _playerLooksPKT );

        // Statuses not set here, such as VIRTUAL_MONEY, keep the array default of 0, unlike the
        // default constructor's 1.
        SetName( _playerLooksPKT.Name ); 
        SetPlayerID( _retain_res.PlayerId );
        SetStatus( Status.LV, _retain_res.PlayerLevel );
        SetStatus( Status.CURRENT_MISSION_POINT, _retain_res.MissionPoint.Current );
        SetStatus( Status.MAX_MISSION_POINT, _retain_res.MissionPoint.Max );
        SetStatus( Status.FC, _retain_res.Money );

        // Each part listed in the packet overwrites its slot in place. Parts not listed keep
        // master ID INVALID_ITEM_ID.
        _retain_res.Equip.ForEachEquipPacketDictionary( ( GameParameter.EquipPartsType _type, long _uid, int _mid ) =>
        {
            SetEquipID( _type, _uid, _mid );
        });
    }


    /// <summary>
    /// プレイヤーの名前
    /// </summary>
    public string Name
    {
        get { return looks_parameters.Name; }
    }

    /// <summary>
    /// 性別
    /// </summary>
    public LooksParameters.SexTypeCode sexType
    {
        get { return looks_parameters.SexType; }
    }

    /// <summary>
    /// ボイスタイプ
    /// </summary>
    public GameParameter.PersonalityType persoalityType
    {
        get { return looks_parameters.VoiceType; }
    }

    /// <summary>
    /// プレイヤーの固有ID
    /// </summary>
    public int playerId { get; private set; }

	/// <summary>
	/// プレイヤーの見た目パラメーターのクローンを取得
	/// </summary>
	public LooksParameters looksParametersClone
    {
        get
        {
            // Builds a new LooksParameters field by field from the stored one, so editing the
            // result leaves this instance's looks unchanged.
            return new LooksParameters()
            {
                SexType = this.looks_parameters.SexType,
                Body = this.looks_parameters.Body,
                EyeColor = this.looks_parameters.EyeColor,
                EyeType = this.looks_parameters.EyeType,
                FaceOutline = this.looks_parameters.FaceOutline,
                HairColor = this.looks_parameters.HairColor,
                HairMesh = this.looks_parameters.HairMesh,
                HairStyle = this.looks_parameters.HairStyle,
                Height = this.looks_parameters.Height,
                Name = this.looks_parameters.Name,
                SkinColor = this.looks_parameters.SkinColor,
                VoiceType = this.looks_parameters.VoiceType
            };
        }
    }
    //------------------
    //--ここからメソッド
    //------------------

    /// <summary>
    /// 見た目IDの取得
    /// </summary>
    public byte GetAvatarLooksId( LooksParameterType _type )
    {
        return get_avatar_looks_id( _type );
    }

    /// <summary>
    /// 見た目IDの設定
    /// </summary>
    public void SetAvatarLooksId( LooksParameterType _type, int _value )
    {
        // The int is narrowed to a byte without a range check; in an unchecked context 300 becomes
        // 44 (300 - 256).
        set_avatar_looks_id( _type, (byte)_value );
    }

    //色IDの取得。
    private byte get_avatar_looks_id( LooksParameterType _parts )
    {
        // Stays 0 for any looks type not listed below.
        byte result = 0;

        switch ( _parts )
        {
            case LooksParameterType.SkinColor:
                result = this.looks_parameters.SkinColor;
                break;
            case LooksParameterType.HairStyle:
                result = this.looks_parameters.HairStyle;
                break;
            case LooksParameterType.HairColor:
                result = this.looks_parameters.HairColor;
                break;
            case LooksParameterType.Face:
                result = this.looks_parameters.FaceOutline;
                break;
            case LooksParameterType.EyeColor:
                result = this.looks_parameters.EyeColor;
                break;
        };

        return result;
    }

    /// <summary>
    /// 見た目ID設定
    /// </summary>
    private void set_avatar_looks_id( LooksParameterType _parts, byte _value )
    {
        // Types other than these five are ignored.
        switch ( _parts )
        {
            case LooksParameterType.SkinColor:
                this.looks_parameters.SkinColor = _value;
                break;
            case LooksParameterType.HairStyle:
                this.looks_parameters.HairStyle = _value;
                break;
            case LooksParameterType.HairColor:
                this.looks_parameters.HairColor = _value;
                break;
            case LooksParameterType.Face:
                this.looks_parameters.FaceOutline = _value;
                break;
            case LooksParameterType.EyeColor:
                this.looks_parameters.EyeColor = _value;
                break;
        };
    }

    /// <summary>
    /// キャラ性別に応じたテキストを取得する
    /// </summary>
    public string GetCharaElemText()
    {
        // SexType 0 selects the male text, 1 the female text, and any other value gives an empty
        // string.
        switch ( looks_parameters.SexType )
        {
            case 0:
                return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_Man );
            case (LooksParameters.SexTypeCode)1:
                return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_Woman );
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// キャラクターの色指定情報を渡す
    /// </summary>
    public Color GetColor( PlayerColorCategory _elem )
    {
        // Only skin, hair and eye colours map to a looks part. Every other category returns opaque
        // white without asking the colour table.
        LooksParameterType parts;
        switch ( _elem )
        {
            case PlayerColorCategory.SKIN_COLOR:
                parts = LooksParameterType.SkinColor; 
                break;
            case PlayerColorCategory.HAIR_COLOR:
                parts = LooksParameterType.HairColor;
                break;
            case PlayerColorCategory.EYE_COLOR:
                parts = LooksParameterType.EyeColor;
                break;
            default:
                return new Color(1.0f, 1.0f, 1.0f);
        }

        byte colortype = get_avatar_looks_id( parts );

        PlayerColorDataManager instance = Singleton<PlayerColorDataManager>.Instance;
        // The stored looks ID for the part, for example hair colour 3, is looked up in the colour
        // table for that category.
        return instance.GetColor( _elem, colortype );
    }

    /// <summary>
    /// Gathers the three colours resolved by GetColor into one settings value, in eye, skin, hair
    /// order.
    /// </summary>
    public AvatarColorSettings GetAllColorSettings()
    {
        Color _eye   = GetColor( PlayerColorCategory.EYE_COLOR );
        Color _skin  = GetColor( PlayerColorCategory.SKIN_COLOR );
        Color _hair  = GetColor( PlayerColorCategory.HAIR_COLOR );

        return new AvatarColorSettings( _eye, _skin, _hair );
    }

    /// <summary>
    /// ステータスの取得
    /// </summary>
    public int GetStatus( Status _status )
    {
        int index = (int)_status;
        // Out-of-range values, including MAX itself, return -1 without touching the array.
        if ( index < 0 || index >= (int)Status.MAX )
        {
            return -1;
        }

        return a_status[index];
    }
    /// <summary>
    /// ステータスの設定
    /// </summary>
    public void SetStatus( Status _status, int _value )
    {
        int index = (int)_status;
        // Out-of-range writes are dropped silently.
        if ( index < 0 || index >= (int)Status.MAX )
        {
            return;
        }

        a_status[index] = _value;
    }
    /// <summary>
    /// 装備のユニークID
    /// </summary>
    public long GetEquipUniqueID( GameParameter.EquipPartsType _type )
    {
        int index = (int)_type;
        if ( index < 0 || index >= (int)GameParameter.EquipPartsType.MAX )
        {
            return -1L;
        }
        // A null slot reads as -1, the same as an out-of-range part.
        if ( array_equip_item_id[index] == null )
        {
            return -1L;
        }
        return array_equip_item_id[index].uniqueID;
    }

    /// <summary>
    /// 装備のマスターID
    /// </summary>
    public int GetEquipMasterID( GameParameter.EquipPartsType _type )
    {
        int index = (int)_type;
        if ( index < 0 || index >= (int)GameParameter.EquipPartsType.MAX )
        {
            return -1;
        }
        if ( array_equip_item_id[index] == null )
        {
            return -1;
        }
        return array_equip_item_id[index].masterID;
    }

    /// <summary>
    /// 装備のマスターIDをすべて取得
    /// </summary>
    public int[] GetAllEquipMasterID()
    {
        // One entry per part in enum order; empty parts give INVALID_ITEM_ID.
        int[] idList = new int[ array_equip_item_id.Length ];

        for ( int i = 0; i < idList.Length; i++ )
        {
            idList[i] = this.array_equip_item_id[i].masterID;
        }

        return idList;
    }

    /// <summary>
    /// 装備ID
    /// </summary>
    public void SetEquipID( GameParameter.EquipPartsType _type, long _unique_id, int _master_id )
    {
        int index = (int)_type;
        if ( index < 0 || index >= (int)GameParameter.EquipPartsType.MAX)
        {
            return;
        }
        if ( array_equip_item_id[index] == null )
        {
            return;
        }

        // The existing ItemID is updated in place rather than replaced, which is why a null slot
        // cannot be written.
        array_equip_item_id[index].SetItemID( _unique_id, _master_id );
    }

    /// <summary>
    /// 装備しているアイテムのアイテムユニークIDからパラメータタイプを取得
    /// </summary>
    public GameParameter.EquipPartsType GetEquipPartsType( long _unique_id )
    {
        // Counts the non-null slots examined so far. With every slot filled, as both constructors
        // leave them, it equals the slot index, so a match in slot 2 returns part 2.
        int result_type = 0;
        foreach(var equip_id_inner in this.array_equip_item_id )
        {
            if( equip_id_inner == null )
            {
                continue;
            }
            if( _unique_id == equip_id_inner.uniqueID )
            {
                return ( GameParameter.EquipPartsType )( byte )( result_type );
            }
            result_type++;
        }
        // No slot holds the unique ID; MAX signals not found.
        return GameParameter.EquipPartsType.MAX;
    }

    /// <summary>
    /// プレイヤー名設定
    /// </summary>
    public void SetName( string _name )
    {
        this.looks_parameters.Name = _name;
    }

    /// <summary>
    /// プレイヤーの性別設定
    /// </summary>
    public void SetSexType( LooksParameters.SexTypeCode _sex_type )
    {
        this.looks_parameters.SexType = _sex_type;
    }

    /// <summary>
    /// プレイヤー固有IDの設定
    /// </summary>
    public void SetPlayerID( int _id )
    {
        playerId = _id;
    }
    //パーソナリティ
    public void SetPersonality( GameParameter.PersonalityType _personality )
    {
        // Personality is stored as the voice type, which persoalityType reads back.
        this.looks_parameters.VoiceType = _personality;
    }

    /// <summary>
    /// Indexes a_status. MAX is only the count (5) and is not a real status.
    /// </summary>
    public enum Status
    {
        LV = 0,
        FC,
        CURRENT_MISSION_POINT,
        MAX_MISSION_POINT,
        VIRTUAL_MONEY,

        MAX,
    };
}
