using UnityEngine;
using Geo.Common;
using System.Collections.Generic;


/** @file   GatherPointManager.cs
 *  @brief  採取地点を制御する物
 */

/// <summary> 採取地点を制御する物 </summary>
public class GatherPointManager
{
    /// <summary>
    /// 0 is the "no hit" result of HitCheck, so no real point should use id 0.
    /// </summary>
    public const int INVALID_GATHER_POINT_ID = 0;
	/// <summary> 採取地点の管理情報をもつディクショナリ </summary>
	/// 採取地点のidがキー、採取地点オブジェクトクラスをバリューにもつ
	private Dictionary<int, GatherPointObject> gather_point_dictionary = new Dictionary<int, GatherPointObject>();

	/// 全活動地点の破棄を行う
	public void RemoveAll()
	{
		foreach(var vl in gather_point_dictionary)
		{
			vl.Value.RemoveEffect();
		}
		gather_point_dictionary.Clear();
	}

    /// 採取ポイントを削除する
    /// 
    /// @param int _gather_point_id
    /// 採取ポイントのid
    public void Remove(int _gather_point_id)
    {
        GatherPointObject gpo = null;

        // ディクショナリに該当する採取ポイントがあるかどうか調べる
        if(!gather_point_dictionary.TryGetValue(_gather_point_id, out gpo))
        {
            return;
        }

        // 採取地点のエフェクト削除
        gpo.RemoveEffect();

        // ディクショナリからも削除
        gather_point_dictionary.Remove(_gather_point_id);
    }
    
    /// 採取地点を作成する
    /// 
    /// @param int _gather_point_id
    /// 作成したい採取ポイントのid
    /// @param Vector3 _position
    /// 作成したい採取ポイントのワールド座標での位置
    public void CreateGatherPoint(int _gather_point_id, Vector3 _position)
	{
		// A duplicate id keeps the existing point and creates no second effect.
		if(gather_point_dictionary.ContainsKey(_gather_point_id))
		{
			return;
		}

		// 採取地点オブジェクト作成
		GatherPointObject go = new GatherPointObject(_gather_point_id, _position);

		// ディクショナリに登録
		gather_point_dictionary.Add(_gather_point_id, go);
	}

	/// 全採取地点との当たり判定を行い当たった採取地点idを返す
	/// 
	/// @return int 当たっている採取地点のid、当たっていない場合は0を返す
	/// @param Vector3 _position 判定を行うプレイヤーのワールド座標
	public int HitCheck(Vector3 _position)
	{
		// ディクショナリから地点情報を引っ張って判定
		foreach(var vl in gather_point_dictionary)
		{
			if(vl.Value.IsHit(_position))
			{
				return vl.Value.gatherPointId;
			}
		}

		// 当たっていない
		return 0;
	}
}
