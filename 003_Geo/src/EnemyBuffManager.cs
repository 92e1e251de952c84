/*
 * Tracks which buffs are on an enemy and forwards each change to the controller as a visual effect
 * or an anger level. Affect takes a batch of changed buffs from a packet and sends each one
 * through exec_buff. exec_buff applies the effect and records the on/off state in a dictionary
 * keyed by buff ID. StopAllBuff switches the effects off but keeps the entries marked active, so a
 * later ReActiveBuff can apply the same set again.
 */
using System.Collections.Generic;

/**
 * 敵のバフ管理.
 */
public class EnemyBuffManager {
    private readonly EnemyController target;

    // 敵に与えられているバフと現在の状態を管理するDictionary
    private Dictionary<int, bool> dic_active_buff = new Dictionary<int, bool>();

    /**
     * con.
     */
    public EnemyBuffManager(EnemyController _target) {
        if( null == _target ) {
            return;
        }
        target = _target;
    }

    /**
     * バフのアクティブ状態を問い合わせ.
     * @param[in] int _buff_id バフのID
     */
    public bool CheckActiveBuff(int _buff_id) {
        // Returns false both for a buff that was never recorded and for one recorded as inactive.
        bool is_active = false;
        if( !dic_active_buff.TryGetValue(_buff_id, out is_active) ) {
            return false;
        }
        return is_active ;
    }

    /**
     * バフ適応処理.
     * @param[in] int _buff_id バフのID
     * @param[in] bool _is_active バフが有効か.
     */
    private void exec_buff(int _buff_id, bool _is_active ) {
        // The dispatch and the recording step go together: only IDs handled here are stored in the
        // dictionary, so CheckActiveBuff reports false for any other ID.
        switch (_buff_id) {
            case (int)Geo.Common.Buff.EBuffID.VENOM:
                update_buff_venom(_is_active);
                break;
            // HOLD changes nothing on the controller, but its state is still recorded below.
            case (int)Geo.Common.Buff.EBuffID.HOLD:
                update_buff_hold(_is_active);
                break;
            case (int)Geo.Common.Buff.EBuffID.SEALGOD:
                update_buff_sealgod(_is_active);
                break;
            case (int)Geo.Common.Buff.EBuffID.ANTIBODY:
                update_buff_antibody(_is_active);
                break;
            case (int)Geo.Common.Buff.EBuffID.ANGER_LOW:
                update_buff_anger( _is_active, EnemyAngerVoltage.Low);
                break;
            case (int)Geo.Common.Buff.EBuffID.ANGER_MIDDLE:
                update_buff_anger( _is_active, EnemyAngerVoltage.Middle);
                break;
            case (int)Geo.Common.Buff.EBuffID.ANGER_HIGH:
                update_buff_anger( _is_active, EnemyAngerVoltage.High);
                break;
            case (int)Geo.Common.Buff.EBuffID.ANGER_QUESTION:
                update_buff_anger( _is_active, EnemyAngerVoltage.High);
                break;
            default:
                // 未定義のBuffは無視する.
                return;
        }
        // Overwrites any earlier state for this ID, so the latest change wins.
        dic_active_buff[ _buff_id ] = _is_active;
    }

    /**
     * バフ反映.
     * @param[in] Geo.Common.Packet.ModifiedBuff[] _buff_list 更新されたバフの配列
     */
    public void Affect(Geo.Common.Packet.ModifiedBuff[] _buff_list ) {
        if( null == _buff_list ) {
            return;
        }
        for(int i=0 ; i<_buff_list.Length; i++ ) {
            Geo.Common.Packet.ModifiedBuff cur_buff = _buff_list[i];
            // A buff counts as active only while its LifeTime is above zero, so a LifeTime of 0 or
            // less switches it off.
            exec_buff(cur_buff.Id, 0.0f < cur_buff.LifeTime );
        }
    }

    /**
     * 毒.
     */
    private void update_buff_venom(bool _is_active) {
        target.SetSuperimposeBuffEffect( EnemyController.SuperimposeBuffType.Venom, _is_active);
    }

    /**
     * 麻痺.
     * アニメーションは特に何をせず、動作はシステムに委ねる.
     */
    private void update_buff_hold(bool _is_active) {
    }

    /**
     * 封神.
     */
    private void update_buff_sealgod(bool _is_active) {
        target.SetSuperimposeBuffEffect( EnemyController.SuperimposeBuffType.SealGod, _is_active);
    }

    /**
     * 抗体.
     */ 
    private void update_buff_antibody(bool _is_active) {
        target.SetSuperimposeBuffEffect( EnemyController.SuperimposeBuffType.DecreaseDefense, _is_active);
    }
    
    /**
     * 怒り
     */
    private void update_buff_anger( bool _is_active, EnemyAngerVoltage _voltage ) {
        // All anger buffs share a single anger level on the controller, so switching any anger
        // buff off resets that level to None.
        if( !_is_active ) {
            _voltage = EnemyAngerVoltage.None;
        }
        target.SetAngerState(_voltage);
    }

    /**
     * 全アクティブBuffを解除.
     */
    public void StopAllBuff() {
        // Keys are collected first and the dictionary is changed in a second loop, because writing
        // to a Dictionary while enumerating it throws.
        List<int> dic_key_buff_list = new List<int>();
        var enumerator = dic_active_buff.GetEnumerator();
        while( enumerator.MoveNext() ) {
            bool is_active = enumerator.Current.Value;
            if( !is_active ) {
                continue;
            }
            int cur_key = enumerator.Current.Key;
            dic_key_buff_list.Add( cur_key );
        }
        for(int i=0 ; i<dic_key_buff_list.Count ; i++ ) {
            // Entries are marked active again after being switched off, so a later ReActiveBuff
            // can restore them.
            exec_buff( dic_key_buff_list[i], false ) ;
            dic_active_buff[ dic_key_buff_list[i] ] = true;
        }
    }

    /**
     * 全アクティブBuffを再適用.
     */
    public void ReActiveBuff() {
        // Applies again every entry still marked active, including those kept marked by
        // StopAllBuff. Keys are copied first because exec_buff writes to the dictionary.
        List<int> dic_key_buff_list = new List<int>();
        var enumerator = dic_active_buff.GetEnumerator();
        while( enumerator.MoveNext() ) {
            bool is_active = enumerator.Current.Value;
            if( !is_active ) {
                continue;
            }
            int cur_key = enumerator.Current.Key;
            dic_key_buff_list.Add( cur_key );
        }
        for(int i=0 ; i<dic_key_buff_list.Count ; i++ ) {
            exec_buff( dic_key_buff_list[i], true ) ;
        }
    }
}
