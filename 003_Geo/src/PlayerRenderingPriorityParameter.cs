/*
 * Scores how another player should be drawn relative to the controlled player. CalculateValuation
 * takes the squared distance, sets visibility from two distance bands, then has
 * calc_relation_point add up bonus points. Read the properties only after CalculateValuation has
 * run; until then they hold their defaults.
 */
using UnityEngine;

public class PlayerRenderingPriorityParameter
{
  // ここにパラメータ
  const float DISTANCE_FIRST_AREA  = 3000.0f * 3000.0f; // 自分の周りとして認知される範囲
  const float DISTANCE_SECOND_AREA = 9000.0f * 9000.0f; // 紙切れ外しますよ範囲
  
  const int RELATION_GM       = 15;   // ゲームマスタープレイヤーの場合
  const int RELATION_PARTY    = 5;    // パーティーメンバーの場合
  const int RELATION_FRIEND   = 3;    // フレンドメンバーの場合
  const int RELATION_HAS_MODEL = 1;   // 既にモデルが生成されている場合
  const int RELATION_IN_FIRST_AREA  = 2; // 自身の周りにいる場合
  
  // パラメータ参照用定義
  private readonly PlayerController player_controlelr = null;
  
  public PlayerRenderingPriorityParameter(PlayerController _controller)
  {
    // With a null controller the field stays null, so CalculateValuation returns false and leaves
    // every property untouched.
    if( null == _controller ){ return; }
    player_controlelr = _controller;
  }

  // プレイヤーID
  public int playerId{ private set; get; }

  // 関係度ポイント
  public int relationPoint{ private set; get; }

  // 判定結果
  public bool isResultVisible{ private set; get; }
  
  // 自身との距離
  public float sqrLength { private set; get; }

  // 評価値の算出
  public bool CalculateValuation(Vector3 _controll_player_position, bool _is_visible_second_area)
  {
    if( null == player_controlelr ){ return false; }
    
    // 制御対象プレイヤー、評価中のプレイヤー間の距離を判定
    sqrLength = (_controll_player_position - player_controlelr.Position).sqrMagnitude;
    
    // ”範囲”の判定
    isResultVisible = false;
    bool is_fisrt_area = false; // 第一エリアかどうか
    if( sqrLength <= DISTANCE_FIRST_AREA )
    {
      isResultVisible = true;
      is_fisrt_area = true;
    }else if( _is_visible_second_area ){
      // Players between 3000 and 9000 units away are visible only when the caller passes true.
      if( sqrLength <= DISTANCE_SECOND_AREA )
      {
        isResultVisible = true;
      }
    }
    
    // 関係度算出
    calc_relation_point(is_fisrt_area);
    
    return isResultVisible;
  }
  
  // 関係度算出
  private void calc_relation_point(bool _is_in_first_area)
  {
    // The bonuses add up; for example, a party member inside the first area whose model already
    // exists scores 5 + 2 + 1 = 8, and 26 is the highest possible score.
    int point = 0;
    if( null == player_controlelr )
    {
      relationPoint = point;
      return;
    }
    
    if( player_controlelr.isGameMaster )
    {
      point += RELATION_GM;
    }
    
    if( SingletonMonoBehaviour<PartyManager>.Instance.IsPartyMember(player_controlelr.PlayerId) )
    {
      point += RELATION_PARTY;
    }

    // フレンドチェック
    if (SingletonDeletable<FriendCommManager>.Instance.IsCheckFriend(player_controlelr.PlayerId))
    {
      point += RELATION_FRIEND;
    }
    
    // 一度でも描画したモデルは特別扱い
    if (player_controlelr.hasModelData)
    {
      point += RELATION_HAS_MODEL;
    }
    
    if( _is_in_first_area )
    {
      point += RELATION_IN_FIRST_AREA;
    }
    
    relationPoint = point;
  }
}
