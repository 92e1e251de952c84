/*
 * Drives the attack collisions of one character. It keeps a CollisionTimeLine per animation ID and
 * advances the selected one from the animation time. Its callbacks become pooled AttackCollision
 * objects, filtered hit reports and deduplicated event notices. Timelines are registered with
 * SetCollisionTimeline, chosen with SelectTimeLine and advanced with Update. Selecting or
 * deselecting clears all hit history, deactivates every collision and ends any active events. A
 * hit passes only if the field recognises the collider, a non-player target can currently be hit,
 * and the same group has not hit that target since the last reset. An animation loop clears
 * history except for groups marked to keep it.
 */
using System.Collections.Generic;
using UnityEngine;


// 再生制御する役目
public class CollisionTimeLineController
{
    /// <summary>
    /// Hit report: the contact point, the attack's info and the field's info about the struck
    /// volume.
    /// </summary>
    public delegate void OnCallbackMeleeHit( Vector3 _hit_pos, AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info );

    //================================================================================
    //	当たり判定履歴クラス
    //================================================================================
    private class HitHistory
    {
        // 既に当たり判定に当たったグループID
        private List<int> list_already_hit_group = new List<int>();

        // リスト削除用の一時使用変数
        private List<int> temp_remove_id_list = new List<int>();
        // リスト残留用の一時使用変数
        private List<int> temp_keep_id_list = new List<int>();

        /// <summary>
        /// 当たり判定確認
        /// </summary>
        /// <param name="_group_id">グループID</param>
        /// <returns>ヒットできるかどうか</returns>
        public bool CheckEnableHit( int _group_id )
        {
            // A group may hit this target once, until its ID is removed by a loop or a reset.
            if ( true == this.list_already_hit_group.Contains( _group_id ) )
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// グループ追加
        /// </summary>
        /// <param name="_group_id">グループID</param>
        public void AddGroup( int _group_id )
        {
            // Callers check CheckEnableHit first, so each group ID appears at most once.
            this.list_already_hit_group.Add( _group_id );
        }
        /// <summary>
        /// グループリセット
        /// </summary>
        public void RemoveGroupId( int[] _a_keep_group_id )
        {
            // A null or empty keep list clears the whole history.
            if ( null == _a_keep_group_id || 0 == _a_keep_group_id.Length )
            {
                this.list_already_hit_group.Clear();
                return;
            }

            // Example: hit groups [1, 2, 3] with keep [2] collects 1 and 3 for removal, leaving
            // [2].
            this.temp_keep_id_list.Clear();
            this.temp_keep_id_list.AddRange( _a_keep_group_id );

            // リストに登録されているグループIDから、保持するIDに合致しないものを番号を出す
            this.temp_remove_id_list.Clear();
            for ( int i = 0; i < this.list_already_hit_group.Count; i++ )
            {
                int _group_id = this.list_already_hit_group[i];

                if ( false == this.temp_keep_id_list.Contains( _group_id ) )
                {
                    this.temp_remove_id_list.Add( _group_id );
                }
            }

            // 列挙した破棄対象を削除
            for ( int i = 0; i < this.temp_remove_id_list.Count; i++ )
            {
                // Removal runs in a second pass because deleting inside the first loop would shift
                // later entries past the index.
                this.list_already_hit_group.Remove( this.temp_remove_id_list[i] );
            }
        }
    }

    //================================================================================
    //	メンバ変数
    //================================================================================
    //***** データ *****
    private Dictionary<int, CollisionTimeLine> dict_timeline = new Dictionary<int, CollisionTimeLine>();
    /// <summary>
    /// Timeline advanced by Update; null means no collisions run.
    /// </summary>
    private CollisionTimeLine selected_timeline = null;

    /// <summary>
    /// Pool of collision objects; inactive entries are reused before new ones are created.
    /// </summary>
    private List<AttackCollision> list_attack_collision = new List<AttackCollision>();
    /// <summary>
    /// Hit history per target, keyed by the HitVolumeInfo ID.
    /// </summary>
    private Dictionary<int, HitHistory> list_already_hit_info = new Dictionary<int, HitHistory>();
    
    //***** コールバック *****
    private OnCallbackMeleeHit callback_hit = null;
    private System.Action<CollisionTimelineEventAttribute, bool> registerd_collision_event;
    /// <summary>
    /// Active non-origin events by event ID. It is used to send one notice per attribute, however
    /// many events share that attribute.
    /// </summary>
    Dictionary<int, CollisionTimelineEventAttribute> dic_collision_event = new Dictionary<int, CollisionTimelineEventAttribute>();

    //================================================================================
    //	メンバ公開関数
    //================================================================================
    // コールバックを設定
    public void SetHitCallback( OnCallbackMeleeHit _callback )
    {
        this.callback_hit = _callback;
    }

    public void SetCollisionEventCallback(System.Action<CollisionTimelineEventAttribute, bool> _callback)
    {
        registerd_collision_event = _callback;
    }

    // AttackCollisionを生成する
    private AttackCollision create_one_collision_object()
    {
        GameObject _new_object = new GameObject();
        // The name is only a label taken from the frame count and need not be unique.
        _new_object.name = Time.renderedFrameCount.ToString();

        AttackCollision _new_collision = _new_object.AddComponent<AttackCollision>();
        // Every pooled collision reports into on_trigger_enter, where history filtering happens.
        _new_collision.SetCallback( this.on_trigger_enter );

        return _new_collision;
    }

    /// <summary>
    /// アニメーションタイムを渡して、タイムラインを動かす
    /// </summary>
    /// <param name="_passed_time">アニメーションタイム</param>
    public void Update( float _passed_time )
    {
        // NULLチェック
        if ( null == this.selected_timeline )
        {
            return;
        }

        // The value is an animation time, not a delta; a value smaller than the last one replays
        // the timeline from the start.
        this.selected_timeline.UpdateTimeline( _passed_time );
    }
    
    //----------------
    //	メンバ非公開関数
    //----------------

    // 開始位置に再設定する
    private void on_start_collision( CollisionTimeLineMaster _master, Transform _target_bone )
    {
        // NULLチェック
        if ( null == _master || null == _target_bone )
        {
            return;
        }

        // The first inactive pooled object is reused. The pool grows only when all objects are
        // active, so its size reaches the most collisions active at once.
        for ( int i = 0; i < this.list_attack_collision.Count; i++ )
        {
            AttackCollision _attack_collision = this.list_attack_collision[i];
            if ( _attack_collision.isActive )
            {
                continue;
            }

            // この当たり判定は使えるのでパラメータ設定して発動
            _attack_collision.SetActive( _master, _target_bone );
            return;
        }

        // 新しく当たり判定を生成する必要がある
        AttackCollision _new_attack = this.create_one_collision_object();
        // リストに登録
        this.list_attack_collision.Add( _new_attack );

        _new_attack.SetActive( _master, _target_bone );
    }
    // 使用終了する
    private void on_end_collision( int _collision_id )
    {
        for ( int i = 0; i < this.list_attack_collision.Count; i++ )
        {
            AttackCollision _attack_collision = this.list_attack_collision[i];
            // Only the first object carrying this ID is handled, then the search stops.
            if ( _collision_id != _attack_collision.collisionId )
            {
                continue;
            }
            _attack_collision.SetDeactive();
            break;
        }
    }

    // OnTriggerEnter で渡ってきた値から、絶対当たり判定に当たったかどうか確認して、当たったらコールバック有効
    private void on_trigger_enter( Collider _hit_collision, Vector3 _neer_point, AttackCollisionInfo _attack_info )
    {
        // NULLチェック
        if ( false == FieldManager.IsEntityInstance )
        {
            return;
        }

        // INSTANCE参照して当たってたら
        HitVolumeInfo _hit_info = FieldManager.Instance.CheckHitVolume( _hit_collision.gameObject.transform );
        // A collider that CheckHitVolume does not map to a hit volume produces no hit.
        if ( null == _hit_info )
        {
            return;
        }

        //プレイヤーではなく無敵中だったら判定は無い。
        if ( false == _hit_info.isPlayer )
        {
            // Without an EnemyManager instance the can-hit check is skipped and the hit proceeds.
            if ( true == EnemyManager.IsEntityInstance )
            {
                if ( false == EnemyManager.Instance.IsCanHit( _hit_info.Id ) )
                {
                    return;
                }
            }
        }


        // 再ヒット防止
        HitHistory _history;
        // Example: group 5 touching target 10 twice reports only the first contact, until a loop
        // or reset removes 5 from that target's history.
        if ( this.list_already_hit_info.TryGetValue( _hit_info.Id, out _history ) )
        {
			// このHitHistoryに登録されている攻撃を再ヒットするかの確認
            if ( false == _history.CheckEnableHit( _attack_info.groupId ) )
            {
                return;
            }
        }
        else
        {
            // 現在のアタックコリジョンで、ヒットしたターゲットの
            // HIitHistoryがなかったから登録

            _history = new HitHistory();
            this.list_already_hit_info[_hit_info.Id] = _history;
        }

        // 行ってなかったからヒットしたことにしてコールバックにわたす
        _history.AddGroup( _attack_info.groupId );

        if ( null != this.callback_hit )
        {
            this.callback_hit( _neer_point, _attack_info, _hit_info );
        }
    }

    private void on_collision_event_callback( int _event_id, CollisionTimelineEventAttribute _attribute, CollisionTimelineEnable _enable )
    {
        bool _is_call = true;
        // Example with two SuperArmor events, 1 and 2: 1 Active sends true, 2 Active is silent, 1
        // Deactive is silent, and 2 Deactive sends false.
        if(_enable == CollisionTimelineEnable.Active)
        {
            //2重登録があるかな。
            if(dic_collision_event.ContainsValue( _attribute ))
            {
                _is_call = false;
            }
            // Recorded even when silent, so a later Deactive can find it.
            dic_collision_event[_event_id] = _attribute ;
        }
        else
        {
            //処理しているかを判定する。
            if ( false == dic_collision_event.ContainsKey( _event_id ) )
            {
                // Deactive for an event never recorded, or already cleared by a reset, is ignored.
                return;
            }

            dic_collision_event.Remove( _event_id );

            //終わった影響で、二重起動が解消されたかを判定する。
            if ( dic_collision_event.ContainsValue( _attribute ) )
            {
                _is_call = false;
            }
        }

        if(!_is_call)
        {
            return;
        }

        if ( null != registerd_collision_event )
        {
            registerd_collision_event( _attribute, _enable == CollisionTimelineEnable.Active );
        }
    }

    // 上書きしても大丈夫
    public void SetCollisionTimeline( int _animation_id, CollisionTimeLineMaster[] _a_collision_data, Dictionary<string, Transform> _dict_bones )
    {
        // The controller's own handlers are bound as callbacks, so every timeline feeds the same
        // collision pool and histories.
        CollisionTimeLine _new_timeline
            = new CollisionTimeLine(_a_collision_data, _dict_bones,
                                    new CollisionTimeLine.OnStartCollision( this.on_start_collision ),
                                    new CollisionTimeLine.OnEndCollision( this.on_end_collision ),
                                    new CollisionTimeLine.OnLoopTimeline( this.reset_by_animation_loop ),
                                    new CollisionTimeLine.OnCollisionEvent( this.on_collision_event_callback ));

        // 辞書登録
        if ( this.dict_timeline.ContainsKey( _animation_id ) )
        {
            // If this ID is currently selected, selected_timeline keeps pointing to the old
            // timeline until SelectTimeLine is called again.
            this.dict_timeline[_animation_id] = _new_timeline;
        }
        else
        {
            this.dict_timeline.Add( _animation_id, _new_timeline );
        }
    }
    // 選択、インデックス = 0000xx1 の形式
    public void SelectTimeLine( int _animation_id )
    {
        // ターゲット切り替え
        this.reset_already_hit_info();

        // 辞書チェック
        if ( false == this.dict_timeline.ContainsKey( _animation_id ) )
        {
            // An unregistered ID leaves nothing selected, so Update does nothing.
            this.selected_timeline = null;
        }
        else
        {
            this.selected_timeline = this.dict_timeline[_animation_id];
        }
    }
    // 選択解除
    public void DeselectTimeLine()
    {
        // 使えるようになってはいけない判定はリセット
        this.reset_already_hit_info();

        this.selected_timeline = null;
    }
    // 履歴消去
    private void reset_by_animation_loop( int[] _array_keep_at_loop_group_id )
    {
        // グループを指定して履歴リセット
        Dictionary<int, HitHistory>.Enumerator _enume = this.list_already_hit_info.GetEnumerator();
        while ( _enume.MoveNext() )
        {
            HitHistory _history = _enume.Current.Value;
            // Each target keeps only the group IDs in the keep list.
            _history.RemoveGroupId( _array_keep_at_loop_group_id );
        }

        // ループ時には有効だったものがあったら解除しておく
        for ( int i = 0; i < this.list_attack_collision.Count; i++ )
        {
            AttackCollision _attack_collision = this.list_attack_collision[i];
            // Unity's == reports destroyed objects as null, so destroyed collisions are pruned
            // here. The i-- keeps the next entry from being skipped.
            if ( null == _attack_collision )
            {
                this.list_attack_collision.RemoveAt( i );
                i--;
                continue;
            }

            // Every remaining collision is switched off at the loop; the timeline's events start
            // them again.
            _attack_collision.SetDeactive();
        }
    }
    // 全部消す
    private void reset_already_hit_info()
    {
        // もう使われない判定はリセット
        this.list_already_hit_info.Clear();
        for ( int i = 0; i < this.list_attack_collision.Count; i++ )
        {
            AttackCollision _attack_collision = this.list_attack_collision[i];
            if ( null == _attack_collision )
            {
                this.list_attack_collision.RemoveAt( i );
                i--;
                continue;
            }

            _attack_collision.SetDeactive();
        }

        // 全滅したから全部消す
        if ( null != registerd_collision_event )
        {
            // A set sends one false notice per distinct attribute, matching the single true notice
            // sent when it became active.
            HashSet<CollisionTimelineEventAttribute> attributes = new HashSet<CollisionTimelineEventAttribute>();
            foreach(var key in dic_collision_event.Keys)
            {
                attributes.Add( dic_collision_event[key] );
            }

            foreach(var attr in attributes)
            {
                registerd_collision_event( attr, false );
            }

            attributes.Clear();
        }
        // Cleared even without a callback, so stale entries cannot suppress later notices.
        dic_collision_event.Clear();
    }

    // 全クリア
    public void ClearAllTimeLineData()
    {
        // もう使われない判定はリセット
        this.DeselectTimeLine();

        // 登録削除も行う
        this.dict_timeline.Clear();
    }
}
