/*
 * Keeps the local player's status and pushes it to the status menu, the battle status bar and the
 * skill menu. The values cover name, level, current/max pairs such as HP, OP, EXP and mission
 * points, base stats with bonuses, resistances and active buffs. A Request* call sends an
 * OwnPlayerStatusReq through ReqResTimeoutTask, and the reply reaches on_receive_param and then
 * change_all_param. That method always overwrites name, level, attack values, critical and factor
 * points, applies each other group only when its bit is set in the response mask, then redraws
 * every value through RefleshUI. Other systems push single values directly through the public
 * Change/Use/Reseive methods. Update ticks buff timers and counts down mission point auto-recovery
 * using master settings.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Packet;
using Garnorex.Photon.Packet;
using SkillManagerParam;
using ParkManagerParam;
using SkillStatus;
using Geo.Common.GameParameter;


// ステータス管理マネージャ
public class PlayerStatusManager : SingletonMonoBehaviour<PlayerStatusManager>
{
    /// <summary>
    /// Buff Ids in the order they were first gained. affect_buff appends an Id only when it is not
    /// already present, Update drops Ids whose timer reached zero, and the index-based getters and
    /// currentActiveBuffCount read through this list, so an Id missing here is not returned by
    /// index.
    /// </summary>
    List<int> list_buff_earn_sort = new List<int>();

    // ステータス変更箇所
    private enum StatusType
    {
        /// <summary>
        /// Each member selects one branch of update_ui; RefleshUI walks every member to redraw the
        /// whole status.
        /// </summary>
        CharaName,
        Level,              // レベル
        Exp,                // EXP
        Hp,                 // HP
        Op,                 // OP
        OPReserve,          // OP予備
        Mp,                 // MP
        MpRecoveryTime,     // MP回復時間
        MeleeAttack,        // 剣攻撃力
        GunsAttack,         // 銃攻撃力
        Critical,           // クリティカル成功率
        PAP,                // 個人攻撃力
        Power,              // 腕力
        Tecnique,           // 技量
        Mind,               // 精神力
        Vitality,           // 生命力
        Intelligence,       // 知力
        Luck,               // 運
        Venom,              // 毒耐性
        DeadlyVenom,        // 猛毒耐性
        Leak,               // 漏液耐性
        FatalLeak,          // 致命傷耐性
        Jamming,            // 妨害耐性
        Stun,               // 麻痺耐性

        FactorPoint,        // 因子ポイント

        RecoveryPoint,      // 回復フィールドポイント
    }

    // 分子分母データ格納クラス
    private class FractionStatusData
    {
        public FractionStatusData()
        {
            Current = 0;
            Max     = 0;
        }
        public int Current
        {
            get;
            set;
        }
        public int Max
        {
            get;
            set;
        }
        /// <summary>
        /// Returns Current/Max as a float, or 0 when Max is zero or negative so no division by zero
        /// happens. For example, Current 30 and Max 120 give 0.25. The result is not clamped, so
        /// Current above Max gives a rate above 1.
        /// </summary>
        public float GetRate()
        {
            if (Max <= 0)
            {
                return 0f;
            }

            return (float)Current / (float)Max;
        }
    }
    
    // 基礎ステータスデータ格納クラス
    private class BaseStatusData
    {
        public BaseStatusData()
        {
            Base  = 0;
            Bonus = 0;
        }
        public int Base
        {
            get;
            set;
        }
        public int Bonus
        {
            get;
            set;
        }
        /// <summary>
        /// Base plus Bonus, for example Base 10 and Bonus 3 give 13; totalVitality and the stamina
        /// recovery bonus in change_status read this sum.
        /// </summary>
        public int Total
        {
            get { return Base + Bonus; }
        }
    }


    /// <summary>
    /// Shown only through the CharaName branch of update_ui; set from the response Name in
    /// change_all_param.
    /// </summary>
    string          character_name = string.Empty;  // キャラ名

    /// <summary>
    /// These current/max pairs are filled by the change_* methods from a server response or by
    /// ChangeMainParam from local events; each write is followed by the matching update_ui call or
    /// by RefleshUI.
    /// </summary>
    FractionStatusData exp          = new FractionStatusData();     // 経験値
    FractionStatusData hp           = new FractionStatusData();     // HP
    FractionStatusData op           = new FractionStatusData();     // OP
    FractionStatusData op_reserve   = new FractionStatusData();     // OP予備
    FractionStatusData mission_point= new FractionStatusData();     // MP

    /// <summary>
    /// Base and Bonus are both taken from the response in change_status; the menu receives them
    /// separately, while the base* properties expose only Base.
    /// </summary>
    BaseStatusData power            = new BaseStatusData();         // 腕力
    BaseStatusData technic          = new BaseStatusData();         // 技量
    BaseStatusData mind             = new BaseStatusData();         // 精神
    BaseStatusData vitality         = new BaseStatusData();         // 生命
    BaseStatusData intelligence     = new BaseStatusData();         // 知力
    BaseStatusData luck             = new BaseStatusData();         // 運

    /// <summary>
    /// Active buffs keyed by the ModifiedBuff Id, the same key stored in list_buff_earn_sort.
    /// Update ticks every value here each frame, and renew_buff clears it before rebuilding.
    /// </summary>
    Dictionary<int, BuffParameter> dic_buff_param = new Dictionary<int, BuffParameter>();
    
    int level                       = 0;            // レベル
    /// <summary>
    /// Whole seconds shown in the menu; Update derives it from calc_recovery_time by rounding up
    /// and only pushes it to the UI when the rounded value changes.
    /// </summary>
    int recover_mission_time_sec    = 0;            // MP回復時間
    /// <summary>
    /// Float countdown in seconds until the next automatic mission point gain; 0 means recovery is
    /// idle because points are at maximum.
    /// </summary>
    float calc_recovery_time        = 0f;           // MP計算用

    int melee_attack                = 0;            // 剣攻撃力
    int gun_attack                  = 0;            // 銃攻撃力
    /// <summary>
    /// Stored as a fraction; update_ui multiplies by 100 and truncates, so 0.155 is shown as 15.
    /// </summary>
    float critical                  = 0f;           // クリティカル成功率
    int pap                         = 0;            // 個人攻撃力

    int factor_point                = 0;            // 因子ポイント

    FractionStatusData recovery_point   = new FractionStatusData();     // 回復フィールドポイント

    int venom           = 0;         // 毒抵抗
    int deadly_venom    = 0;         // 猛毒抵抗
    int leak            = 0;         // 漏液抵抗
    int fatal_leak      = 0;         // 致命傷抵抗
    int jamming         = 0;         // 妨害抵抗
    int stun            = 0;         // 麻痺抵抗
    /// <summary> 通信リクエストを受付可能か </summary>
    bool is_request_receive = true;



#region プロパティ
    /// <summary> 現在付与されているバフの数 </summary>
    public int currentActiveBuffCount { get { return list_buff_earn_sort.Count; } }

    /// <summary> 現在の経験値 </summary>
    public int currentExp{ get { return exp.Current; } }
    /// <summary> 最大経験値 </summary>
    public int maxExp{ get { return exp.Max; } }

    /// <summary> 現在のHP </summary>
    public int currentHP{ get { return hp.Current; } }
    /// <summary> 最大HP </summary>
    public int maxHP   { get { return hp.Max;  } }
    /// <summary> 現在のHP割合 </summary>
    public float rateHP{ get { return hp.GetRate(); } }

    /// <summary> 現在のMP </summary>
    public int currentMissionPoint{ get { return mission_point.Current; } }
    /// <summary> 最大MP </summary>
    public int maxMissionPoint{ get { return mission_point.Max; } }
    /// <summary> MP回復までの時間 </summary>
    public int recoverMissionTimeSec{ get { return recover_mission_time_sec; } }

    /// <summary> 個人攻撃力 </summary>
    public int personalAbilityPoint{ get { return pap; } }

    /// <summary> 基礎ステータス 腕力 </summary>
    public int basePower{ get { return power.Base; } }
    /// <summary> 基礎ステータス 技量 </summary>
    public int baseTechnic{ get { return technic.Base; } }
    /// <summary> 基礎ステータス 精神 </summary>
    public int baseMind{ get { return mind.Base; } }
    /// <summary> 基礎ステータス 生命 </summary>
    public int baseVitality{ get { return vitality.Base; } }
    /// <summary> 基礎ステータス 知力 </summary>
    public int baseIntelligence{ get { return intelligence.Base; } }
    /// <summary> 基礎ステータス 運 </summary>
    public int baseLuck{ get { return luck.Base; } }

    /// <summary> 現在のレベル </summary>
    public int currentLevel{ get { return level; } }
    /// <summary> 現在の因子ポイント </summary>
    public int currentFactorPoint{ get { return factor_point; } }

    /// <summary> 現在の回復したHP量 </summary>
    public int currentRecoveryPoint{ get { return recovery_point.Current; } }

    /// <summary> 剣攻撃力 </summary>
    public int MeleeAttack{ get { return melee_attack; } }
    /// <summary> 銃攻撃力 </summary>
    public int GunAttack { get { return gun_attack; } }

    /// <summary> 基礎生命 パッシブ分込み </summary>
    public int totalVitality { get { return vitality.Total; } }
    /// <summary> 基礎知力 パッシブ分込み </summary>
    public int totalIntelligence { get { return intelligence.Total; } }

    // リクエストを受け取っているか
    public bool isRequestReceive
    {
        // Becomes false as soon as any Request* method sends a request and true again when
        // on_receive_param runs, whatever the result.
        get { return is_request_receive; }
    }

    // ステータスが現在有効なものかどうか
    public bool isDirty { get; private set; }

#endregion


	/// <summary>
	/// Calls SetParent with "GameManager" first, then resets the displayed scalar values and clears
	/// isDirty, so the status counts as current until SetDirty is called.
	/// </summary>
	void Awake()
    {
        // 親つけ
        SetParent("GameManager");

        level                       = 0;    // レベル
        recover_mission_time_sec    = 0;    // MP回復時間

        melee_attack                = 0;    // 剣攻撃力
        gun_attack                  = 0;    // 銃攻撃力
        critical                    = 0.0f; // クリティカル
        pap                         = 0;    // 個人攻撃力

        isDirty = false;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Advances every buff timer by the frame time. Removing from the list while iterating the
        // dictionary is allowed because the dictionary itself is not modified. An expired buff
        // leaves the ordering list but its dictionary entry stays until renew_buff or affect_buff
        // removes it.
        foreach (KeyValuePair<int, BuffParameter> kvp in dic_buff_param)
        {
            BuffParameter param = kvp.Value;

            // バフ残り時間消費
            param.UpdateTime();

            // バフ終了の処理が入っていない？
            if (param.remainTime <= 0f)
            {
                list_buff_earn_sort.Remove(param.buffType);
            }
        }

        // MP最大なら回復計算しない
        if (mission_point.Current >= mission_point.Max)
        {
            return;
        }

        // 残り時間計算
        calc_recovery_time -= Time.deltaTime;
        
        // 計算時間満了
        if (calc_recovery_time <= 0f)
        {
            // Runs once the countdown expires. For example, with Current 8, Max 10 and
            // MPAutoGainPoint 3, Current becomes 11 with no clamp here; because 11 >= 10 the
            // countdown is set to 0 and recovery pauses. Below maximum the countdown restarts at
            // MPAutoGainIntervalSecond. Without master data nothing changes and the check repeats
            // each frame.
            CommonSettingMaster setting_master = MasterDataManager.commonSettingMasterManager.masterData;
            if (setting_master != null)
            {
                mission_point.Current = mission_point.Current + setting_master.MPAutoGainPoint;

                // 再度時間セット、MP上限なら休止
                calc_recovery_time = (mission_point.Current >= mission_point.Max) ? 0f : setting_master.MPAutoGainIntervalSecond;

                // 数値Update
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetFractionValue(
                    StatusMenuParams.ValueTypeFraction.MissionPoint, mission_point.Current, mission_point.Max
                    );
            }
        }

        // 整数値が変更されていたらそれを反映
        int int_recovery_time = Mathf.CeilToInt(calc_recovery_time);
        // Rounding up keeps the display from reaching 0 before the gain happens; for example, 4.2
        // seconds left shows as 5, and the menu is updated only when that whole number changes,
        // about once a second.
        if (recover_mission_time_sec != int_recovery_time)
        {
            recover_mission_time_sec = int_recovery_time;

            SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                StatusMenuParams.ValueTypeSingle.MissionPointRecoverTimeSec, recover_mission_time_sec
                );
        }

    }

    /// <summary> ステータスTop/ForceTopに歯抜けで映った時にDirtyフラグが立っていたら更新をかける </summary>
    public void SetDirty()
    {
        // Only marks the data as outdated; the next TryRequestAtDirty call turns the flag into a
        // full status request.
        isDirty = true;
    }
    /// <summary> ステータス情報のリクエスト </summary>
    public void RequestRefleshStatus()
    {
        // Blocks further requests via isRequestReceive until the reply or failure arrives. The
        // request's RequestMask is left as constructed, and on_receive_param is the callback that
        // applies the reply.
        is_request_receive = false;

        OwnPlayerStatusReq req = new OwnPlayerStatusReq();
        ReqResTimeoutTask.Create(req, 23, on_receive_param);
    }
    /// <summary> バフ情報のリフレッシュリクエスト </summary>
    public void RequestRefleshBuff()
    {
        // Asks only for the buff list; change_all_param still overwrites name, level, attack,
        // critical and factor point from whatever that reply carries.
        is_request_receive = false;

        OwnPlayerStatusReq req = new OwnPlayerStatusReq();
        req.RequestMask = OwnPlayerStatusReq.Mask.BUFF_LIST;

        ReqResTimeoutTask.Create(req, 23, on_receive_param);
    }
    /// <summary> 因子情報のリフレッシュリクエスト </summary>
    public void RequestRefleshAbyssFactor()
    {
        // Same flow as the other requests, with the mask limited to ABYSS_FACTOR; change_all_param
        // checks no branch for that bit, so the reply affects only the always-overwritten fields
        // and the UI redraw.
        is_request_receive = false;

        OwnPlayerStatusReq req = new OwnPlayerStatusReq();
        req.RequestMask = OwnPlayerStatusReq.Mask.ABYSS_FACTOR;

        ReqResTimeoutTask.Create(req, 23, on_receive_param);
    }
    /// <summary> ミッションポイント情報のリフレッシュリクエスト </summary>
    public void RequestRefreshMissionPoint()
    {
        // Mask limited to MISSION_POINT, so the reply goes through change_mission and resets the
        // local recovery countdown from the server's value.
        is_request_receive = false;

        OwnPlayerStatusReq req = new OwnPlayerStatusReq();
        req.RequestMask = OwnPlayerStatusReq.Mask.MISSION_POINT;

        ReqResTimeoutTask.Create(req, 23, on_receive_param);
    }

    /// <summary> UI再セット </summary>
    public void RefleshUI()
    {
        // Pushes every stored value to the UI with no network access; called after each applied
        // response and by TryRequestAtDirty when nothing is dirty.
        update_ui(StatusType.CharaName);        // キャラ名
        update_ui(StatusType.Level);            // レベル
        update_ui(StatusType.Exp);              // EXP
        update_ui(StatusType.Hp);               // Hp
        update_ui(StatusType.Op);               // Op
        update_ui(StatusType.Mp);               // Mp
        update_ui(StatusType.OPReserve);        // OP予備
        update_ui(StatusType.MpRecoveryTime);   // Mp回復時間
        update_ui(StatusType.MeleeAttack);      // 剣攻撃力
        update_ui(StatusType.GunsAttack);       // 銃攻撃力
        update_ui(StatusType.Critical);         // クリティカル
        update_ui(StatusType.PAP);              // 個人攻撃力
        update_ui(StatusType.Power);            // 腕力
        update_ui(StatusType.Tecnique);         // 技
        update_ui(StatusType.Mind);             // 精神力
        update_ui(StatusType.Vitality);         // 生命力
        update_ui(StatusType.Intelligence);     // 知力
        update_ui(StatusType.Luck);             // 運
        update_ui(StatusType.FactorPoint);      // 因子ポイント
        update_ui(StatusType.Venom);            // 毒耐性
        update_ui(StatusType.DeadlyVenom);      // 猛毒耐性
        update_ui(StatusType.Leak);             // 漏液耐性
        update_ui(StatusType.FatalLeak);        // 致命傷耐性
        update_ui(StatusType.Jamming);          // 妨害耐性
        update_ui(StatusType.Stun);             // 麻痺耐性
        update_ui(StatusType.RecoveryPoint);    // 回復フィールドポイント
    }
    /// <summary> UI更新 </summary>
    void update_ui(StatusType _type)
    {
        // Each branch copies one stored value into the menus; the branches do not change any state
        // of this class.
        switch (_type)
        {
            case StatusType.CharaName:         // キャラ名
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetCharacterName(
                    character_name
                    );
                break;
            }

            case StatusType.Level:            // レベル
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.Level,
                    level
                    );
                // Level also goes to the battle status bar, not only the status menu.
                SingletonMonoBehaviour<UIBtlStatusBar>.Instance.dispPlayerLevel = level;
                break;
            }

            case StatusType.Exp:              // EXP
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetFractionValue(
                    StatusMenuParams.ValueTypeFraction.Exp,
                    exp.Current,
                    exp.Max
                    );
                SingletonMonoBehaviour<UIBtlStatusBar>.Instance.SetExpCurrentMax(exp.Current,exp.Max);
                break;
            }

            case StatusType.Hp:               // Hp
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetFractionValue(
                    StatusMenuParams.ValueTypeFraction.Hp,
                    hp.Current,
                    hp.Max
                    );
                // The battle bar gauge takes a whole-number percentage from calc_gauge_value,
                // while the menu gets the raw current and max.
                SingletonMonoBehaviour<UIBtlStatusBar>.Instance.SetGaugeVal(
                    UIBtlStatusBar.GaugeType.hp,
                    calc_gauge_value(hp.Current, hp.Max));
                break;
            }

            case StatusType.Op:               // Op
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetFractionValue(
                    StatusMenuParams.ValueTypeFraction.Op,
                    op.Current,
                    op.Max
                    );
                SingletonMonoBehaviour<UIBtlStatusBar>.Instance.SetGaugeVal(
                    UIBtlStatusBar.GaugeType.op,
                    calc_gauge_value(op.Current, op.Max));
                break;
            }
            
            case StatusType.OPReserve:        // OP予備
            {
                // The reserve OP is shown only on the battle bar gauge; the status menu has no
                // reserve value.
                SingletonMonoBehaviour<UIBtlStatusBar>.Instance.SetGaugeVal(
                    UIBtlStatusBar.GaugeType.reserve,
                    calc_gauge_value(op_reserve.Current, op_reserve.Max));

                break;
            }

            // Update and UseMissionPoint send the same menu value on their own, so this branch
            // matters mainly for a full redraw.
            case StatusType.Mp:               // Mp
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetFractionValue(
                    StatusMenuParams.ValueTypeFraction.MissionPoint,
                    mission_point.Current,
                    mission_point.Max
                    );
                break;
            }
            
            case StatusType.MpRecoveryTime:   // Mp回復時間
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.MissionPointRecoverTimeSec,
                    recover_mission_time_sec
                    );
                break;
            }

            case StatusType.MeleeAttack:      // 剣攻撃力
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.MeleeAttack, melee_attack
                    );

                break;
            }

            case StatusType.GunsAttack:       // 銃攻撃力
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.GunsAttack, gun_attack
                    );

                break;
            }

            case StatusType.Critical:         // クリティカル
            {
                // Converts the stored fraction to a truncated percentage, for example 0.999
                // becomes 99.
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.Critical, (int)(critical * 100)
                    );
                break;
            }

            case StatusType.PAP:              // 個人攻撃力
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.PAP, pap
                    );

                break;
            }

            case StatusType.Power:            // 腕力
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetBaseParameter(
                    StatusMenuParams.BaseParamType.Power, power.Base, power.Bonus
                    );

                break;
            }

            case StatusType.Tecnique:         // 技
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetBaseParameter(
                    StatusMenuParams.BaseParamType.Technic, technic.Base, technic.Bonus
                    );

                break;
            }

            case StatusType.Mind:             // 精神力
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetBaseParameter(
                    StatusMenuParams.BaseParamType.Mind, mind.Base, mind.Bonus
                    );

                break;
            }

            case StatusType.Vitality:         // 生命力
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetBaseParameter(
                    StatusMenuParams.BaseParamType.Vitality, vitality.Base, vitality.Bonus
                    );

                break;
            }

            case StatusType.Intelligence:     // 知力
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetBaseParameter(
                    StatusMenuParams.BaseParamType.Intelligence, intelligence.Base, intelligence.Bonus
                    );

                break;
            }

            case StatusType.Luck:             // 運
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetBaseParameter(
                    StatusMenuParams.BaseParamType.Luck, luck.Base, luck.Bonus
                    );

                break;
            }

            case StatusType.Venom:            // 毒耐性
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.Venom, venom
                    );
                break;
            }
            
            case StatusType.DeadlyVenom:      // 猛毒耐性
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.DeadlyVenom, deadly_venom
                    );

                break;
            }

            case StatusType.Leak:             // 漏液耐性
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.Leak, leak
                    );

                break;
            }

            case StatusType.FatalLeak:        // 致命傷耐性
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.FatalLeak, fatal_leak
                    );

                break;
            }

            case StatusType.Jamming:          // 妨害耐性
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.Jamming, jamming
                    );

                break;
            }

            case StatusType.Stun:             // 麻痺耐性
            {
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.Stun, stun
                    );

                break;
            }

            case StatusType.FactorPoint:      // 因子ポイント
            {
                // Factor points go to the skill menu instead of the status menu.
                SingletonMonoBehaviour<SkillMenuManager>.Instance.SetFactorPoint(factor_point);
                break;
            }

            case StatusType.RecoveryPoint:
            {
                // Only the current recovery point is displayed; the stored Max is not sent
                // anywhere here.
                SingletonMonoBehaviour<StatusMenuManager>.Instance.SetSingleValue(
                    StatusMenuParams.ValueTypeSingle.RecoveryPoint, currentRecoveryPoint
                    );
                break;
            }
        }
    }

    /// <summary>　ゲージに適用する残りHP割合値を計算 </summary>
    int calc_gauge_value(int _current,int _max)
    {
        // Returns current/max as a percentage rounded up. For example, 33 of 120 is 27.5 and
        // becomes 28, and 1 of 300 becomes 1, so any positive remainder keeps the gauge from
        // showing empty.
        float current = _current;
        float max     = _max;

        float gauge_val = (current / max) * 100;
        return Mathf.CeilToInt(gauge_val);
    }

    /// <summary> パラメータ受信イベント </summary>
    void on_receive_param(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        // Cleared before the result check so requests are accepted again even after an error or
        // timeout.
        is_request_receive = true;

        switch (_result)
        {
            // 成功
            case ReqResTimeoutResult.Success:
                break;

            // 失敗はスルー
            case ReqResTimeoutResult.InvalidPacketCode:
            case ReqResTimeoutResult.Error:
            case ReqResTimeoutResult.Timeout:
            // Any non-success result returns without touching stored values, so isDirty and the
            // previous status stay as they were.
            default:
                return;
        }

        // The direct cast gives null only for a null packet; a packet of another type would throw
        // here instead of reaching the null check.
        OwnPlayerStatusRes player_res = (OwnPlayerStatusRes)_packet_base;
        if (player_res == null)
        {
            return;
        }

        change_all_param(player_res);        
    }

    /// <summary> ステータスを受信して書き換える </summary>
    void change_all_param(OwnPlayerStatusRes _own_res)
    {
        // Also reached through ReseiveUpgradePatam with a response that did not come from a
        // request made here.
        if (_own_res == null)
        {
            return;
        }

        // キャラ名
        character_name          = _own_res.Name;
        // レベル
        level                   = _own_res.CurrentLv;
        // 個人攻撃力
        pap                     = _own_res.PersonalAbilityPoint;
        melee_attack            = _own_res.BladeAttackPower;        // 剣攻撃力
        gun_attack              = _own_res.GunAttackPower;          // 銃攻撃力
        critical                = _own_res.Critical;                // クリティカル成功率

        factor_point            = _own_res.FactorPoint;             // 因子ポイント

        // The response carries a mask, and each bit below gates one group of fields; groups whose
        // bit is clear keep their previous values even though the whole UI is redrawn afterwards.
        OwnPlayerStatusReq.Mask mask = _own_res.RequestMask;

        // 基礎ステータスの更新
        if ((mask & OwnPlayerStatusReq.Mask.BASE_STATUS) != 0)
        {
            // Runs before the other groups; it also updates stamina recovery and the item belt as
            // side effects.
            change_status(_own_res);
        }
        // 経験値の更新
        if ((mask & OwnPlayerStatusReq.Mask.EXPERIENCE) != 0)
        {
            change_exp(_own_res);
        }
        // HP＆OPの更新
        if ((mask & OwnPlayerStatusReq.Mask.HUNTER) != 0)
        {
            change_hpop(_own_res);
        }
        // ミッションポイント
        if ((mask & OwnPlayerStatusReq.Mask.MISSION_POINT) != 0)
        {
            change_mission(_own_res);
        }
        // 発動中のバフ一覧情報
        if ((mask & OwnPlayerStatusReq.Mask.BUFF_LIST) != 0)
        {
            // Replaces the whole buff set instead of merging, unlike ChangeBuffEventField3D.
            renew_buff(_own_res);
        }
        // 耐性
        if ((mask & OwnPlayerStatusReq.Mask.RESISTANCE) != 0)
        {
            change_resistance(_own_res);
        }
        // 回復フィールドポイント
        if ((mask & OwnPlayerStatusReq.Mask.RECOVERY_POINT) != 0)
        {
            change_recovery(_own_res);
        }

        // UI更新
        RefleshUI();

        // 更新したので被ってない
        isDirty = false;
    }
    /// <summary> 基礎ステータスを変更 </summary>
    void change_status(OwnPlayerStatusRes _own_res)
    {
        // Base and Bonus of all six stats are copied together, so a partial update cannot leave a
        // stat with a stale bonus.
        power.Base                  = _own_res.Power.Base;
        power.Bonus                 = _own_res.Power.Bonus;
        technic.Base                = _own_res.Technique.Base;
        technic.Bonus               = _own_res.Technique.Bonus;
        mind.Base                   = _own_res.Mind.Base;
        mind.Bonus                  = _own_res.Mind.Bonus;
        vitality.Base               = _own_res.Vitality.Base;
        vitality.Bonus              = _own_res.Vitality.Bonus;
        intelligence.Base           = _own_res.Intelligence.Base;
        intelligence.Bonus          = _own_res.Intelligence.Bonus;
        luck.Base                   = _own_res.Luck.Base;
        luck.Bonus                  = _own_res.Luck.Bonus;

        // The stamina unit receives vitality including bonus; with no player controller the stat
        // is still stored and only this push is skipped.
        if (null != GameManager.Instance.playerController)
        {
            IPlayerStamina playerStamina = GameManager.Instance.playerController.GetOperationUnit<IPlayerStamina>(OperationUnitType.PlayerStamina);
            playerStamina.SetRecoveryBonus(vitality.Total);
        }

        // ステータスが変わったら、ゲージも更新必要。コストだけ優先で更新
        Singleton<ItemBeltManager>.Instance.UpdateItem();

    }
    /// <summary> HP＆OPを変更 </summary>
    void change_hpop(OwnPlayerStatusRes _own_res)
    {
        // Current and max of HP, OP and reserve OP are always replaced as a set.
        hp.Current                  = _own_res.HP.Current;
        hp.Max                      = _own_res.HP.Max;
        op.Current                  = _own_res.OP.Current;
        op.Max                      = _own_res.OP.Max;
        op_reserve.Current          = _own_res.OPReserve.Current;
        op_reserve.Max              = _own_res.OPReserve.Max;
    }

    /// <summary> 経験値を変更 </summary>
    void change_exp(OwnPlayerStatusRes _own_res)
    {
        // Only stores the values; the UI refresh comes from RefleshUI in change_all_param.
        exp.Current                 = _own_res.Exp.Current;
        exp.Max                     = _own_res.Exp.Max;
    }

    /// <summary> ミッションポイントを変更 </summary>
    void change_mission(OwnPlayerStatusRes _own_res)
    {
        mission_point.Current       = _own_res.MissionPoint.Current;        // 現在のミッションポイント
        mission_point.Max           = _own_res.MissionPoint.Max;            // 最大のミッションポイント

        // 回復時間
        recover_mission_time_sec    = _own_res.NextRecoverMissionPointTimeSec;
        // The local countdown restarts at the server's remaining time so Update continues from the
        // same point; for example, 42 from the server means the next automatic gain happens about
        // 42 seconds later.
        calc_recovery_time          = recover_mission_time_sec;
    }

    /// <summary> 発動中のバフ一覧を再取得 </summary>
    void renew_buff(OwnPlayerStatusRes _own_res)
    {
        // Both collections are cleared first so the order list is rebuilt in response order and
        // any buff missing from the response disappears.
        dic_buff_param.Clear();
        list_buff_earn_sort.Clear();
        ModifiedBuff[] buff_data = _own_res.BuffList.ToArray();

        affect_buff(buff_data);

        if (null != GameManager.Instance.playerController)
        {
            IPlayerBuffController buffCon = GameManager.Instance.playerController.GetOperationUnit<IPlayerBuffController>(OperationUnitType.BuffController);
            // The controller gets the full array, including entries whose LifeTime is not
            // positive, which affect_buff treats as removals.
            buffCon.RefleshBuff(buff_data);
        }
    }

    /// <summary> 耐性を変更 </summary>
    void change_resistance(OwnPlayerStatusRes _own_res)
    {
        // Only stored here; the six values reach the menu through RefleshUI.
        venom           = _own_res.VenomResistance;
        deadly_venom    = _own_res.DeadlyVenomResistance;
        leak            = _own_res.LeakResistance;
        fatal_leak      = _own_res.FatalLeakResistance;
        jamming         = _own_res.JammingResistance;
        stun            = _own_res.StunResistance;
    }
    
    /// <summary> 回復フィールドポイント </summary>
    void change_recovery(OwnPlayerStatusRes _own_res)
    {
        recovery_point.Current = _own_res.RecoveryPoint.Current;
        recovery_point.Max     = _own_res.RecoveryPoint.Max;
    }

    /// <summary>
    /// Applies a locally known current/max pair and refreshes only that value's UI; types without a
    /// case, such as mission points, fall to default and change nothing.
    /// </summary>
    public void ChangeMainParam(MainParameterType _type, int _current, int _max)
    {
        switch (_type)
        {
            // 経験値
            case MainParameterType.EXP:
            {
                exp.Current = _current;
                exp.Max     = _max;

                update_ui(StatusType.Exp);
                break;
            }
            // 体力
            case MainParameterType.HP:
            {
                hp.Current  = _current;
                hp.Max      = _max;
        
                update_ui(StatusType.Hp);
                break;
            }
            
            // OP
            case MainParameterType.OP:
            {
                op.Current  = _current;
                op.Max      = _max;
        
                update_ui(StatusType.Op);
                break;
            }
            // 予備OP
            case MainParameterType.OP_RESERVE:
            {
                op_reserve.Current  = _current;
                op_reserve.Max      = _max;
        
                update_ui(StatusType.OPReserve);
                break;
            }

            // 回復フィールドポイント
            case MainParameterType.RECOVERY_POINT:
            {
                recovery_point.Current  = _current;
                recovery_point.Max      = _max;
                
                update_ui(StatusType.RecoveryPoint);
                break;
            }

            default:
            break;
        }
    }

    /// <summary>
    /// フィールドバフイベントを受け取る
    /// </summary>
    public void ChangeBuffEventField3D(ModifiedBuff[] _a_buff)
    {
        // Merges the given buff changes into the existing set without clearing it; the controller
        // then receives the same array through DivideBuffEvent.
        affect_buff(_a_buff);

        if (null != GameManager.Instance.playerController)
        {
            IPlayerBuffController buffCon = GameManager.Instance.playerController.GetOperationUnit<IPlayerBuffController>(OperationUnitType.BuffController);
            buffCon.DivideBuffEvent(_a_buff);
        }


    }

    /// <summary>
    /// バフを反映
    /// </summary>
    void affect_buff(ModifiedBuff[] _a_buff)
    {
        // A null or empty array changes nothing, so callers may pass either.
        if (_a_buff == null
        ||  _a_buff.Length == 0)
        {
            return;
        }

        for (int ii = 0; ii < _a_buff.Length; ++ii)
        {
            ModifiedBuff mod_buff = _a_buff[ii];

            int btl_id = mod_buff.Id;
            float remain_time = mod_buff.LifeTime;

            // A positive LifeTime adds or refreshes the buff; zero or a negative value means the
            // buff has ended and is removed.
            bool is_active = (remain_time > 0f);

            // 始動中バフに追加、更新
            if (is_active)
            {
                ActiveBuffMaster master = MasterDataManager.activeBuffData.Find(btl_id);
                if (master == null)
                {
                    return;
                }

                BuffParameter param;
                if(dic_buff_param.TryGetValue(btl_id, out param))
                {
                    param.SetRemainTime(remain_time);
                    // Refreshing a buff that is already held moves on to the next entry. Its
                    // position in list_buff_earn_sort stays
                    // where it was.
                    continue;
                }
                else
                {
                    // The icon is resized only when isVaild is true; an invalid icon is still
                    // stored with the new BuffParameter.
                    ItemIconParam icon_param = Singleton<ItemIconMasterDataManager>.Instance.CreateFromIconId(master.IconId);
                    if(icon_param.isVaild)
                    {
                       icon_param.SetCustomSize(72, 56, 56);
                    }

                    dic_buff_param[btl_id] = new BuffParameter(btl_id, master, icon_param, remain_time);

                    // Guards against a second copy of the Id so each buff has one position in the
                    // gained order.
                    if (!list_buff_earn_sort.Contains(btl_id))
                    {
                        list_buff_earn_sort.Add(btl_id);
                    }
                }
            }
            // 始動中バフから除外
            else
            {
                // Removing an Id that is absent does nothing in either collection, so an end
                // notice for an unknown buff is harmless.
                dic_buff_param.Remove(btl_id);
                list_buff_earn_sort.Remove(btl_id);
            }
        }
    }

    /// <summary> HP回復の通知をもらう </summary>
    public void ReseiveRecovery(int _hp)
    {
        // Only the current HP changes; the stored maximum is kept, so the gauge uses the old max.
        hp.Current = _hp;
        update_ui(StatusType.Hp);
    }

    /// <summary> アップグレード時のリフレッシュ </summary>
    public void ReseiveUpgradePatam(OwnPlayerStatusRes _res)
    {
        // Goes through the same path as a network reply, so the response mask controls which
        // groups change and the UI is fully redrawn.
        change_all_param(_res);
    }

    /// <summary> フィールドでの消費MP計算 </summary>
    public void UseMissionPoint(int _result_mp)
    {
        // フル回復状態から減らされたか？
        if (mission_point.Current >= mission_point.Max)
        {
            // When points were full the countdown sat at 0, so a spend restarts it at the full
            // interval; if points were already below maximum, the running countdown keeps its
            // remaining time. For example, spending from 10/10 starts a fresh interval, while
            // spending from 7/10 with 12 seconds left keeps 12.
            CommonSettingMaster setting_master = MasterDataManager.commonSettingMasterManager.masterData;
            if (setting_master != null)
            {
                calc_recovery_time = setting_master.MPAutoGainIntervalSecond;
            }
        }

        // 減算を反映、回復カウント再開へ
        mission_point.Current = _result_mp;

        // Only the menu value is sent here; the countdown display follows on the next Update once
        // points are below maximum.
        update_ui(StatusType.Mp);
    }

    /// <summary> ステータスが変更されていたら、通信を行う </summary>
    public void TryRequestAtDirty()
    {
        // A dirty status costs a network round trip; otherwise stored values are redrawn at once.
        if (isDirty)
        {
            RequestRefleshStatus();
        }
        else
        {
            RefleshUI();
        }
    }

    /// <summary> レベルアップ時に更新 </summary>
    public void LevelUp(int _next_level)
    {
        // Sets the level locally without a request; other values that depend on level keep their
        // old numbers until a later response.
        level = _next_level;
        this.update_ui(StatusType.Level);
    }

    /// <summary> 因子ポイント使用 </summary>
    public void UseFactorPoint(int _num_of_fp)
    {
        // Subtracts locally with no lower bound; for example, 3 points minus 5 gives -2 until a
        // response overwrites it.
        factor_point -= _num_of_fp;
        this.update_ui(StatusType.FactorPoint);
    }

    /// <summary>
    /// 現在のOP + 予備OP で必要OPを払えるかどうか
    /// </summary>
    public bool IsEnoughOP(int _need_op)
    {
        // Reserve OP counts toward the cost. For example, OP 20 and reserve 15 against a need of
        // 30 gives true, because 35 >= 30.
        bool ret = ((op.Current + op_reserve.Current) >= _need_op);

        return ret;
    }

    public bool IsFullOP()
    {
        // Exact equality, so a current value above max counts as not full.
        bool ret = (op.Current == op.Max);

        return ret;
    }

    /// <summary>
    /// インデックス範囲でBuffParameterの配列を取得する
    /// </summary>
    public BuffParameter[] GetBuffParamRange(int _start_index, int _end_index)
    {
        // Reads the half-open range from start up to but not including end, in gained order. It
        // stops early at the end of the list and skips Ids with no dictionary entry. For example,
        // with 5 buffs, range 3 to 8 yields the buffs at positions 3 and 4. A negative start index
        // throws from the list indexer.
        List< BuffParameter > list = new List<BuffParameter>();

        for (int ii = _start_index; ii < _end_index; ++ii)
        {
            if(list_buff_earn_sort.Count <= ii)
            {
                return list.ToArray();
            }

            int buffID = list_buff_earn_sort[ii];

            BuffParameter param;
            if (!dic_buff_param.TryGetValue(buffID, out param))
            {
                continue;
            }

            list.Add(param);
        }

        return list.ToArray();
    }

    public BuffParameter GetBuffParamWithStartTimeNum(int _number_index)
    {
        // Looks up one buff by its position in gained order; it returns null both when the index
        // is past the end and when the Id has no dictionary entry.
        if(list_buff_earn_sort.Count <= _number_index)
            {
                return null;
            }

            int buffID = list_buff_earn_sort[_number_index];

            BuffParameter param;
            if (!dic_buff_param.TryGetValue(buffID, out param))
            {
                return null;
            }

            return param;
        

    }

    /// <summary>
    /// 基礎ステータスが全て初期値であるか.
    /// </summary>
    public bool IsDefaultStatus()
    {
        // True only when all six Base values equal 1; bonuses are ignored. Before any base status
        // reply all Base values are 0, so the result is false.
        bool ret = (power.Base == 1 
                &&  technic.Base == 1 
                &&  mind.Base == 1 
                &&  vitality.Base == 1 
                &&  intelligence.Base == 1 
                &&  luck.Base == 1);
            
        return ret;
    }

}

/// <summary>
/// バフパラメータ
/// </summary>
public class BuffParameter
{
    /// <summary>
    /// Built in affect_buff from the ModifiedBuff Id, its ActiveBuffMaster, an icon and the
    /// remaining lifetime; buffType is the key used in both collections of PlayerStatusManager.
    /// </summary>
    public BuffParameter(int _buff_type, ActiveBuffMaster _master, ItemIconParam _icon_param, float _remain_time)
    {
        this.buffType = _buff_type;
        this.buffMaster = _master;
        this.iconParam = _icon_param;
        this.remainTime = _remain_time;

    }


    public int buffType
    {
        get;
        private set;
    }

    public ActiveBuffMaster buffMaster
    {
        get;
        private set;
    }

    public ItemIconParam iconParam
    {
        get;
        private set;
    }

    public float remainTime
    {
        get;
        private set;
    }

    public float remainTimeRate
    {
        // Remaining time as a share of the master duration, clamped to 0..1. For example, 15 of 60
        // seconds gives 0.25, and 90 of 60 clamps to 1.
        get { return Mathf.Clamp(remainTime / buffMaster.RemainTimeSec, 0f, 1f); }
    }
        
    
    public void SetRemainTime(float _remain_time_sec)
    {
        // Used when a buff already held is refreshed, so the existing entry and its icon are kept
        // and only the time changes.
        remainTime = _remain_time_sec;
    }

    public void UpdateTime()
    {
        // Subtracts the frame time once per call and holds at 0, so remainTimeRate and the expiry
        // check in PlayerStatusManager.Update see exactly 0 after expiry.
        remainTime -= Time.deltaTime;

        if (remainTime < 0f)
        {
            remainTime = 0f;
        }
    }

}
