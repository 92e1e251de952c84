/*
 * Requests the party recruitment list, carrying the display conditions: level range, intention,
 * password, server, leader skill, order difficulty and order type. GetPacket and SetValue convert
 * between these properties and a byte-keyed dictionary using the ParameterCode values, and every
 * entry is required in both directions.
 */
namespace Geo.Common.Packet {
  using System.Collections.Generic;
  using System.ComponentModel;
  using Garnorex.Photon.Packet;
  using Geo.Common.GameParameter;

  /// <summary>
  /// 募集一覧リクエストパケット
  /// </summary>
  [PacketAutoSerialize]
  public class PartyInfoListReq : PartyPacketBase {
    /// <summary>
    /// パラメータコード
    /// </summary>
    private enum ParameterCode : int {
      /// <summary>
      /// Keys 0 through 7 in this order, cast to byte at each use; LeaderSkill is code 7 even
      /// though its property is declared before OrderDifficulty and OrderType.
      /// </summary>
      MinLevel, MaxLevel, Intention, Password, ServerId, OrderDifficulty, OrderType, LeaderSkill
    }

    /// <summary>
    /// 表示対象の最小レベル
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.MinLevel, IsOptional = false)]
    public int MinLevel { get; set; }

    /// <summary>
    /// 表示対象の最大レベル
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.MaxLevel, IsOptional = false)]
    public int MaxLevel { get; set; }

    /// <summary>
    /// パーティーの目的
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.Intention, IsOptional = false)]
    public int Intention { get; set; }

    /// <summary>
    /// パーティーパスワード
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.Password, IsOptional = false)]
    public string Password { get; set; }

    /// <summary>
    /// サーバーID
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.ServerId, IsOptional = false)]
    public int ServerId { get; set; }

    /// <summary>
    /// リーダースキル
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.LeaderSkill, IsOptional = false)]
    public int LeaderSkill { get; set; }

    /// <summary>
    /// オーダーの難易度
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.OrderDifficulty, IsOptional = false)]
    public int OrderDifficulty { get; set; }

    /// <summary>
    /// オーダー一覧に表示するオーダーの種類
    /// </summary>
    [PacketParameter(Code = (byte)ParameterCode.OrderType, IsOptional = false)]
    public OrderType OrderType { get; set; }

    /// <summary>
    /// 操作コマンド
    /// </summary>
    public override PartyCommandType Command {
      get {
        // Names this packet as the InfoList command, the value this class supplies for
        // PartyPacketBase.
        return PartyCommandType.InfoList;
      }
    }

    /// <summary>
    /// ctor
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public PartyInfoListReq() {
    }

    /// <summary>
    /// ctor
    /// </summary>
    public PartyInfoListReq( Dictionary<byte, object> _parameters ) : base( _parameters ) {

    }

    /// <summary>
    /// 値をセットする
    /// </summary>
    public override bool SetValue( Dictionary<byte, object> parameters ) {
      // Every key is required: a missing one throws KeyNotFoundException, and each unboxing cast
      // throws InvalidCastException if the value was boxed as a different type.
      MinLevel = (int)parameters[(byte)ParameterCode.MinLevel];
      MaxLevel = (int)parameters[(byte)ParameterCode.MaxLevel];
      Intention = (int)parameters[(byte)ParameterCode.Intention];
      Password = (string)parameters[(byte)ParameterCode.Password];
      ServerId = (int)parameters[(byte)ParameterCode.ServerId];
      LeaderSkill = (int)parameters[(byte)ParameterCode.LeaderSkill];
      OrderDifficulty = (int)parameters[(byte)ParameterCode.OrderDifficulty];
      // Unboxing to OrderType accepts the boxed enum that GetPacket writes.
      OrderType = (OrderType)parameters[(byte)ParameterCode.OrderType];

      // Always returns true; failures appear only as exceptions.
      return true;
    }

    /// <summary>
    /// パケットを取得する
    /// </summary>
    public override Dictionary<byte, object> GetPacket() {
      // Writes all eight entries, Password included even when it is null, so SetValue on the
      // receiving side finds every key.
      var result = new Dictionary<byte, object>();
      result[(byte)ParameterCode.MinLevel] = MinLevel;
      result[(byte)ParameterCode.MaxLevel] = MaxLevel;
      result[(byte)ParameterCode.Intention] = Intention;
      result[(byte)ParameterCode.Password] = Password;
      result[(byte)ParameterCode.ServerId] = ServerId;
      result[(byte)ParameterCode.LeaderSkill] = LeaderSkill;
      result[(byte)ParameterCode.OrderDifficulty] = OrderDifficulty;
      result[(byte)ParameterCode.OrderType] = OrderType;

      return result;
    }
  }
}
