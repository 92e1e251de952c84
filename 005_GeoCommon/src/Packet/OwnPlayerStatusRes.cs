/*
 * Carries the player's own status as a byte-keyed dictionary: GetPacket writes each property under
 * its ParameterCode, and SetValue reads it back with the same codes and casts, so the two methods
 * must change together. Paired values such as HP, OP, experience, mission points and recovery
 * points travel as two-element int arrays built by the Set methods and read through
 * CurrentAndMaxValue wrappers. Resistances and base stats travel as int arrays indexed by enum
 * values. Optional entries are written only when non-null and read only when present, while
 * required entries are always written and always read.
 */
namespace Geo.Common.Packet {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using Garnorex.Photon.Packet;
  using Geo.Common.GameParameter;
  using Geo.Common.PacketCode;

  /// <summary>
  /// 自キャラ状態のレスポンスパケット
  /// </summary>
  [PacketAutoSerialize]
  public class OwnPlayerStatusRes : ResponsePacketBase {
    /// <summary>
    /// Length of the BaseBonus array made by the parameterless constructor: one slot per name in
    /// BaseParameterType, which the Power through Luck getters index by enum value.
    /// </summary>
    private static readonly int StatusCount = Enum.GetNames(typeof(BaseParameterType)).Length;
    /// <summary>
    /// Equals six, one per ResistanceType member; SetResistance uses it to size a new Resistance
    /// array.
    /// </summary>
    private static readonly int ResistanceCount = Enum.GetNames(typeof(ResistanceType)).Length;

    /// <summary>
    /// Byte keys of the packet dictionary, so renumbering changes what the other side reads. Name
    /// is 0 and the values run up to Resistance at 9, then BaseStatus restarts at 15, leaving 10 to
    /// 14 unassigned; the remaining codes run up to EquippedAbyssFactor at 25.
    /// </summary>
    private enum ParameterCode : byte {
      Name = 0,
      CurrentLv,
      MissionPoint,
      BladeAttackPower,
      GunAttackPower,
      Critical,
      Exp,
      HP,
      OP,
      Resistance,
      BaseStatus = 15,
      BaseBonus,
      PAP,
      MPRecoverSec,
      FactorPoint,
      OracleReserve,
      BuffList,
      RequestMask,
      RecoveryPoint,
      LeanedAbyssFactor,
      EquippedAbyssFactor,
    }

    /// <summary>
    /// Positions inside the Resistance array, with Venom at index 0 and Stun at index 5; the
    /// getters and SetResistance both depend on this order.
    /// </summary>
    private enum ResistanceType {
      Venom,
      DeadlyVenom,
      Leak,
      FatalLeak,
      Jamming,
      Stun,
    }

    /// <summary>     
    /// 自キャラ状態リクエスト参照マスク
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.RequestMask)]
    public OwnPlayerStatusReq.Mask RequestMask { get; set; }

    /// <summary>
    /// 名前
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.Name)]
    public string Name { get; set; }

    /// <summary>
    /// 現在のレベル
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.CurrentLv)]
    public short CurrentLv { get; set; }

    /// <summary>
    /// ミッションポイント
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.MissionPoint, IsOptional = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int[] MissionPointPacket { get; set; }


    /// <summary>
    /// 個人能力点
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.PAP)]
    public short PersonalAbilityPoint { get; set; }


    /// <summary>
    /// 次のミッションポイント回復時間[秒]
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.MPRecoverSec)]
    public int NextRecoverMissionPointTimeSec { get; set; }

    /// <summary>
    /// 刀剣攻撃力
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.BladeAttackPower)]
    public int BladeAttackPower { get; set; }

    /// <summary>
    /// 銃撃攻撃力
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.GunAttackPower)]
    public int GunAttackPower { get; set; }

    /// <summary>
    /// クリティカル率
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.Critical)]
    public float Critical { get; set; }

    /// <summary>
    /// 経験値と次のレベルに必要な経験値
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [PacketParameter(Code = (byte)ParameterCode.Exp, IsOptional = true)]
    public int[] ExpPacket { get; set; }

    /// <summary>
    /// 因子点
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.FactorPoint)]
    public int FactorPoint { get; set; }

    /// <summary>
    /// HPとHPの最大値
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [PacketParameter(Code = (byte)ParameterCode.HP, IsOptional = true)]
    public int[] HPPacket { get; set; }

    /// <summary>
    /// どのタイミングでも送信できるように、OPはオプショナル
    /// OPとその最大値
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.OP, IsOptional = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int[] OPPacket { get; set; }

    /// <summary>
    /// プライベートアビリティ用OP
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.OracleReserve, IsOptional = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int[] OPReservePacket { get; set; }

    /// <summary>
    /// 各種耐性状態
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [PacketParameter(Code = (byte)ParameterCode.Resistance)]
    public int[] Resistance { get; set; }

    /// <summary>
    /// ベースステータス（基本能力値）
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.BaseStatus, IsOptional = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int[] BaseStatus { get; set; }

    /// <summary>
    /// ベースボーナス
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [PacketParameter(Code = (byte)ParameterCode.BaseBonus, IsOptional = true)]
    public int[] BaseBonus { get; set; }

    /// <summary>
    /// BuffList
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.BuffList, IsOptional = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Dictionary<byte, object> BuffListPacket { get; set; }

    /// <summary>
    /// 休息時間
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [PacketParameter(Code = (byte)ParameterCode.RecoveryPoint, IsOptional = true)]
    public int[] RecoveryPointPacket { get; set; }

    /// <summary>
    /// 習得済みアビス因子一覧
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.LeanedAbyssFactor, IsOptional = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Utility.LearnAbyssFactorPacket LearndAbyssFactor { get; set; }

    /// <summary>
    /// 装備中のアビス因子一覧
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [PacketParameter(Code = (byte)ParameterCode.EquippedAbyssFactor, IsOptional = true)]
    public Utility.EquipAbyssFactorPacket EquippedAbyssFactor { get; set; }



    /// <summary>
    /// ミッションポイント
    /// </summary>
    public ICurrentAndMaxValue MissionPoint {
      // Wraps the raw array in a new CurrentAndMaxValue on every read; the array is null unless
      // SetMissionPoint ran or a received packet carried the entry.
      get {
        return new CurrentAndMaxValue( MissionPointPacket );
      }
    }

    /// <summary>
    /// 経験値
    /// </summary>
    public ICurrentAndMaxValue Exp {
      // Same wrapping over ExpPacket, which is filled by SetExp or SetValue.
      get {
        return new CurrentAndMaxValue( ExpPacket );
      }
    }

    /// <summary>
    /// HP
    /// </summary>
    public ICurrentAndMaxValue HP {
      // Same wrapping over HPPacket, which is filled by SetHP or SetValue.
      get {
        return new CurrentAndMaxValue( HPPacket );
      }
    }

    /// <summary>
    /// OP
    /// </summary>
    public ICurrentAndMaxValue OP {
      // Same wrapping over OPPacket, which is filled by SetOP or SetValue.
      get {
        return new CurrentAndMaxValue( OPPacket );
      }
    }

    /// <summary>
    /// OPリザーブ
    /// </summary>
    public ICurrentAndMaxValue OPReserve {
      // Same wrapping over OPReservePacket, which is carried under the OracleReserve code.
      get {
        return new CurrentAndMaxValue( OPReservePacket );
      }
    }

    /// <summary>
    /// 休息時間
    /// </summary>
    public ICurrentAndMaxValue RecoveryPoint {
      // Same wrapping over RecoveryPointPacket, which is filled by SetRecoveryPoint or SetValue.
      get {
        return new CurrentAndMaxValue( RecoveryPointPacket );
      }
    }

    /// <summary>
    /// 体力
    /// </summary>
    public IBaseAndBonusValue Power {
      get {
        // Reads the Power slot of both BaseStatus and BaseBonus; the other five stat getters
        // differ only in the enum value they pass.
        return create_base_parameter_accessor( BaseParameterType.Power );
      }
    }

    /// <summary>
    /// 生命
    /// </summary>
    public IBaseAndBonusValue Vitality {
      get {
        return create_base_parameter_accessor( BaseParameterType.Vitality );
      }
    }

    /// <summary>
    /// 知力
    /// </summary>
    public IBaseAndBonusValue Intelligence {
      get {
        return create_base_parameter_accessor( BaseParameterType.Intelligence );
      }
    }

    /// <summary>
    /// 精神
    /// </summary>
    public IBaseAndBonusValue Mind {
      get {
        return create_base_parameter_accessor( BaseParameterType.Mind );
      }
    }

    /// <summary>
    /// 技巧
    /// </summary>
    public IBaseAndBonusValue Technique {
      get {
        return create_base_parameter_accessor( BaseParameterType.Technique );
      }
    }

    /// <summary>
    /// 幸運
    /// </summary>
    public IBaseAndBonusValue Luck {
      get {
        return create_base_parameter_accessor( BaseParameterType.Luck );
      }
    }

    /// <summary>
    /// 毒耐性
    /// </summary>
    public int VenomResistance {
      get {
        // Indexes Resistance directly. It throws NullReferenceException if no resistance was set
        // or received, and IndexOutOfRangeException if a received array has fewer than six slots.
        return Resistance[(int)ResistanceType.Venom];
      }
    }

    /// <summary>
    /// 猛毒耐性
    /// </summary>
    public int DeadlyVenomResistance {
      get {
        return Resistance[(int)ResistanceType.DeadlyVenom];
      }
    }

    /// <summary>
    /// 漏耐性
    /// </summary>
    public int LeakResistance {
      get {
        return Resistance[(int)ResistanceType.Leak];
      }
    }

    /// <summary>
    /// 致命の漏耐性
    /// </summary>
    public int FatalLeakResistance {
      get {
        return Resistance[(int)ResistanceType.FatalLeak];
      }
    }

    /// <summary>
    /// 妨害耐性
    /// </summary>
    public int JammingResistance {
      get {
        return Resistance[(int)ResistanceType.Jamming];
      }
    }

    /// <summary>
    /// 気絶耐性
    /// </summary>
    public int StunResistance {
      get {
        return Resistance[(int)ResistanceType.Stun];
      }
    }

    /// <summary>
    /// バフリスト
    /// </summary>
    public BuffEvent BuffList {
      get {
        // Builds a new BuffEvent from the raw dictionary on each read; BuffListPacket stays null
        // until SetBuffEvent runs or a packet with a BuffList entry is read.
        return new BuffEvent( this.BuffListPacket );
      }
    }

    /// <summary>
    /// レスポンスコード
    /// </summary>
    public override ResponseCode PacketCode {
      // Fixed response code that this class supplies for ResponsePacketBase.
      get {
        return ResponseCode.OwnPlayerStatus;
      }
    }

    /// <summary>
    /// ctor
    /// </summary>
    public OwnPlayerStatusRes() {
      // Only BaseBonus is preallocated, as StatusCount zeros, so bonuses read as 0 unless set.
      // BaseStatus, Resistance and the pair arrays stay null until set or received.
      BaseBonus = new int[StatusCount];
    }

    /// <summary>
    /// ctor
    /// </summary>
    public OwnPlayerStatusRes( Dictionary<byte, object> _parameters ) : base( _parameters ) {
    }

    /// <summary>
    /// 値を設定する
    /// </summary>
    public override bool SetValue( Dictionary<byte, object> parameters ) {
      // Required entries are read with the Dictionary indexer and unboxing casts. A missing key
      // throws KeyNotFoundException, and a value boxed as another type throws
      // InvalidCastException; for example, CurrentLv and PAP must arrive boxed as short, which is
      // how GetPacket writes them.
      RequestMask = (OwnPlayerStatusReq.Mask)parameters[(byte)ParameterCode.RequestMask];
      Name = (string)parameters[(byte)ParameterCode.Name];
      CurrentLv = (Int16)parameters[(byte)ParameterCode.CurrentLv];
      PersonalAbilityPoint = (Int16)parameters[(byte)ParameterCode.PAP];
      // An optional entry is assigned only when its key is present; when it is absent, the
      // property keeps whatever it held before, which may be null.
      if( parameters.ContainsKey( (byte)ParameterCode.MissionPoint ) ) {
        MissionPointPacket = (int[])parameters[(byte)ParameterCode.MissionPoint];
      }
      NextRecoverMissionPointTimeSec = (int)parameters[(byte)ParameterCode.MPRecoverSec];
      BladeAttackPower = (int)parameters[(byte)ParameterCode.BladeAttackPower];
      GunAttackPower = (int)parameters[(byte)ParameterCode.GunAttackPower];
      Critical = (float)parameters[(byte)ParameterCode.Critical];
      if( parameters.ContainsKey( (byte)ParameterCode.Exp ) ) {
        ExpPacket = (int[])parameters[(byte)ParameterCode.Exp];
      }
      FactorPoint = (int)parameters[(byte)ParameterCode.FactorPoint];
      if( parameters.ContainsKey( (byte)ParameterCode.HP ) ) {
        HPPacket = (int[])parameters[(byte)ParameterCode.HP];
      }
      if( parameters.ContainsKey( (byte)ParameterCode.OP ) ) {
        OPPacket = (int[])parameters[(byte)ParameterCode.OP];
      }
      if( parameters.ContainsKey( (byte)ParameterCode.OracleReserve ) ) {
        OPReservePacket = (int[])parameters[(byte)ParameterCode.OracleReserve];
      }
      // Resistance is required, but its value may be null, because GetPacket writes this key even
      // when no resistance was set.
      Resistance = (int[])parameters[(byte)ParameterCode.Resistance];
      if( parameters.ContainsKey( (byte)ParameterCode.BaseStatus ) ) {
        BaseStatus = (int[])parameters[(byte)ParameterCode.BaseStatus];
      }
      if( parameters.ContainsKey( (byte)ParameterCode.BaseBonus ) ) {
        // When the key is absent, BaseBonus is the zeroed array only if the parameterless
        // constructor made this object; the dictionary constructor does not allocate it.
        BaseBonus = (int[])parameters[(byte)ParameterCode.BaseBonus];
      }
      if( parameters.ContainsKey( (byte)ParameterCode.BuffList ) ) {
        BuffListPacket = (Dictionary<byte, object>)parameters[(byte)ParameterCode.BuffList];
      }
      if( parameters.ContainsKey( (byte)ParameterCode.RecoveryPoint ) ) {
        RecoveryPointPacket = (int[])parameters[(byte)ParameterCode.RecoveryPoint];
      }
      if( parameters.ContainsKey( (byte)ParameterCode.LeanedAbyssFactor ) ) {
        // Abyss factor entries arrive as nested dictionaries and are wrapped in their packet
        // classes here; GetPacket turns them back into dictionaries through their own GetPacket.
        LearndAbyssFactor = new Geo.Common.Packet.Utility.LearnAbyssFactorPacket( (Dictionary<byte, object>)parameters[(byte)ParameterCode.LeanedAbyssFactor] );
      }
      if( parameters.ContainsKey( (byte)ParameterCode.EquippedAbyssFactor ) ) {
        EquippedAbyssFactor = new Geo.Common.Packet.Utility.EquipAbyssFactorPacket( (Dictionary<byte, object>)parameters[(byte)ParameterCode.EquippedAbyssFactor] );
      }
      // Always reports success; failures surface only as exceptions from the lookups and casts
      // above.
      return true;
    }

    /// <summary>
    /// パケットを取得する
    /// </summary>
    public override Dictionary<byte, object> GetPacket() {
      // Writes required fields unconditionally and optional ones only when non-null, matching the
      // ContainsKey checks in SetValue, so a round trip restores the same set of keys.
      var result = new Dictionary<byte, object>();
      result[(byte)ParameterCode.RequestMask] = RequestMask;
      result[(byte)ParameterCode.Name] = Name;
      result[(byte)ParameterCode.CurrentLv] = CurrentLv;
      result[(byte)ParameterCode.PAP] = PersonalAbilityPoint;
      if( MissionPointPacket != null ) {
        result[(byte)ParameterCode.MissionPoint] = MissionPointPacket;
      }
      result[(byte)ParameterCode.MPRecoverSec] = NextRecoverMissionPointTimeSec;
      result[(byte)ParameterCode.BladeAttackPower] = BladeAttackPower;
      result[(byte)ParameterCode.GunAttackPower] = GunAttackPower;
      result[(byte)ParameterCode.Critical] = Critical;
      if( ExpPacket != null ) {
        result[(byte)ParameterCode.Exp] = ExpPacket;
      }
      result[(byte)ParameterCode.FactorPoint] = FactorPoint;
      if( HPPacket != null ) {
        result[(byte)ParameterCode.HP] = HPPacket;
      }
      if( OPPacket != null ) {
        result[(byte)ParameterCode.OP] = OPPacket;
      }
      if( OPReservePacket != null ) {
        result[(byte)ParameterCode.OracleReserve] = OPReservePacket;
      }
      // Written even when null, so that the required lookup in SetValue still finds the key.
      result[(byte)ParameterCode.Resistance] = Resistance;
      if( BaseStatus != null ) {
        result[(byte)ParameterCode.BaseStatus] = BaseStatus;
      }
      if( BaseBonus != null ) {
        result[(byte)ParameterCode.BaseBonus] = BaseBonus;
      }
      if( BuffListPacket != null ) {
        result[(byte)ParameterCode.BuffList] = BuffListPacket;
      }
      if( RecoveryPointPacket != null ) {
        result[(byte)ParameterCode.RecoveryPoint] = RecoveryPointPacket;
      }
      if( LearndAbyssFactor != null ) {
        result[(byte)ParameterCode.LeanedAbyssFactor] = LearndAbyssFactor.GetPacket();
      }
      if( EquippedAbyssFactor != null ) {
        result[(byte)ParameterCode.EquippedAbyssFactor] = EquippedAbyssFactor.GetPacket();
      }
      return result;
    }

    /// <summary>
    /// ミッションポイントを設定する
    /// </summary>
    public void SetMissionPoint( int _current, int _max ) {
      // Replaces any earlier array with a fresh pair from CreatePairArray and fills its Current
      // and Max slots. For example, SetMissionPoint(3, 5) stores 3 at the Current index and 5 at
      // the Max index, and the MissionPoint getter reads them back.
      MissionPointPacket = CurrentAndMaxValue.CreatePairArray();
      MissionPointPacket[(int)CurrentAndMaxValue.Type.Current] = _current;
      MissionPointPacket[(int)CurrentAndMaxValue.Type.Max] = _max;
    }

    /// <summary>
    /// HPを設定する
    /// </summary>
    public void SetHP( int _current, int _max ) {
      // Same pattern as SetMissionPoint, applied to HPPacket.
      HPPacket = CurrentAndMaxValue.CreatePairArray();
      HPPacket[(int)CurrentAndMaxValue.Type.Current] = _current;
      HPPacket[(int)CurrentAndMaxValue.Type.Max] = _max;
    }

    /// <summary>
    /// OPを設定する
    /// </summary>
    public void SetOP( int _current, int _max ) {
      // Same pattern, applied to OPPacket.
      OPPacket = CurrentAndMaxValue.CreatePairArray();
      OPPacket[(int)CurrentAndMaxValue.Type.Current] = _current;
      OPPacket[(int)CurrentAndMaxValue.Type.Max] = _max;
    }

    /// <summary>
    /// OPリザーブを設定する
    /// </summary>
    public void SetOPReserve( int _current, int _max ) {
      // Same pattern, applied to OPReservePacket.
      OPReservePacket = CurrentAndMaxValue.CreatePairArray();
      OPReservePacket[(int)CurrentAndMaxValue.Type.Current] = _current;
      OPReservePacket[(int)CurrentAndMaxValue.Type.Max] = _max;
    }

    /// <summary>
    /// 経験値と次のレベルまで必要な経験値を設定する
    /// </summary>
    public void SetExp( int _current, int _max ) {
      // Same pattern: the Max slot holds the experience needed for the next level.
      ExpPacket = CurrentAndMaxValue.CreatePairArray();
      ExpPacket[(int)CurrentAndMaxValue.Type.Current] = _current;
      ExpPacket[(int)CurrentAndMaxValue.Type.Max] = _max;
    }

    /// <summary>
    /// 休息時間を設定する
    /// </summary>
    public void SetRecoveryPoint( int _current, int _max ) {
      // Same pattern, applied to RecoveryPointPacket.
      RecoveryPointPacket = CurrentAndMaxValue.CreatePairArray();
      RecoveryPointPacket[(int)CurrentAndMaxValue.Type.Current] = _current;
      RecoveryPointPacket[(int)CurrentAndMaxValue.Type.Max] = _max;
    }

    /// <summary>
    /// アビス因子の設定をする
    /// </summary>
    public void SetAbyssFactor( Geo.Common.Packet.Utility.LearnAbyssFactorPacket learnd, Geo.Common.Packet.Utility.EquipAbyssFactorPacket equipped ) {
      // Stores the caller's objects by reference; if either is null, GetPacket leaves that entry
      // out.
      LearndAbyssFactor = learnd;
      EquippedAbyssFactor = equipped;
    }

    /// <summary>
    /// バフリストを設定する
    /// </summary>
    public void SetBuffEvent( BuffEvent _buff_event ) {
      // Keeps only the dictionary form of the buff event, from which the BuffList getter rebuilds
      // a BuffEvent. A null argument throws NullReferenceException.
      BuffListPacket = _buff_event.GetPacket();
    }

    /// <summary>
    /// 毒耐性を設定する
    /// </summary>
    public void SetVenomResistance( int resistance ) {
      // Each per-type resistance setter passes its ResistanceType index to SetResistance.
      SetResistance( ResistanceType.Venom, resistance );
    }

    /// <summary>
    /// 猛毒耐性を設定する
    /// </summary>
    public void SetDeadlyVenomResistance( int resistance ) {
      SetResistance( ResistanceType.DeadlyVenom, resistance );
    }

    /// <summary>
    /// 漏耐性を設定する
    /// </summary>
    public void SetLeakResistance( int resistance ) {
      SetResistance( ResistanceType.Leak, resistance );
    }

    /// <summary>
    /// 致命の漏耐性を設定する
    /// </summary>
    public void SetFatalLeakResistance( int resistance ) {
      SetResistance( ResistanceType.FatalLeak, resistance );
    }

    /// <summary>
    /// 妨害耐性を設定する
    /// </summary>
    public void SetJammingResistance( int resistance ) {
      SetResistance( ResistanceType.Jamming, resistance );
    }

    /// <summary>
    /// 気絶耐性を設定する
    /// </summary>
    public void SetStunResistance( int resistance ) {
      SetResistance( ResistanceType.Stun, resistance );
    }

    /// <summary>
    /// 耐性を設定する
    /// </summary>
    private void SetResistance( ResistanceType type, int resistance ) {
      // Allocates the six-slot array on first use, so unset resistances read as 0; for example,
      // SetStunResistance(30) on a fresh object gives {0, 0, 0, 0, 0, 30}. An array received by
      // SetValue is written into in place.
      if( Resistance == null ) {
        Resistance = new int[ResistanceCount];
      }
      Resistance[(int)type] = resistance;
    }

    private IBaseAndBonusValue create_base_parameter_accessor( BaseParameterType _type ) {
      // Pairs the base and bonus values at index (byte)_type. BaseStatus must be non-null and both
      // arrays long enough for that index; otherwise this throws NullReferenceException or
      // IndexOutOfRangeException.
      return new BaseAndBonusValue( BaseStatus[(byte)_type], BaseBonus[(byte)_type] );
    }
  }
}
