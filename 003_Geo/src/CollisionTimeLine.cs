/*
 * Plays the collision events of one animation against its animation time. The constructor wraps
 * each CollisionTimeLineMaster with the bone it names, records which collision groups keep their
 * hit history across a loop, and sorts the events by time. On each call, UpdateTimeline fires, in
 * time order, every event whose time has been reached since the last call. Collision-origin events
 * go to the start or end callback, and all other kinds go to the event callback. When the given
 * time is lower than the previous one, playback counts as looped: the index returns to the start
 * and the loop callback receives the kept group IDs.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

//================================================================================
//	各アニメーションに対して再生される当たり判定のタイムライン
//================================================================================
public class CollisionTimeLine
{
    public delegate void OnStartCollision( CollisionTimeLineMaster _master, Transform _target_bone );
    public delegate void OnEndCollision( int _collision_id );
    public delegate void OnLoopTimeline( int[] _a_keep_id );
    public delegate void OnCollisionEvent( int _event_id, CollisionTimelineEventAttribute _attribute, CollisionTimelineEnable _enable );

    //================================================================================
    //	イベントの生成用データ
    //================================================================================
    private class EventKickData
    {
        /// <summary>
        /// The bone is looked up by name once here; if the name is missing, targetBone stays null
        /// and the start handler skips the event.
        /// </summary>
        public EventKickData( CollisionTimeLineMaster _master, ref Dictionary<string, Transform> _dic_bone )
        {
            if ( null == _master || null == _dic_bone )
            {
                return;
            }

            Transform _target;
            if ( _dic_bone.TryGetValue( _master.targetBoneName, out _target ) )
            {
                this.targetBone = _target;
            }
            this.timelineMaster = _master;
        }

        /// <summary>
        /// 判定を発生させるボーン
        /// </summary>
        public Transform targetBone { get; private set; }
        /// <summary>
        /// キックするタイムラインデータ
        /// </summary>
        public CollisionTimeLineMaster timelineMaster { get; private set; }
        /// <summary>
        /// アニメーションタイム
        /// </summary>
        public float eventTime
        {
            get
            {
                if ( null == this.timelineMaster )
                {
                    // A wrapper without a master sorts first, with time -1.
                    return -1;
                }
                return this.timelineMaster.eventTime;
            }
        }
    }

    //================================================================================
    //	メンバ変数
    //================================================================================
    //***** コールバック *****
    private OnStartCollision start_callback = null;
    private OnEndCollision end_callback = null;
    private OnLoopTimeline loop_callback = null;
    private OnCollisionEvent on_collision_event;

    //***** データ *****
    List<EventKickData> list_event_data = new List<EventKickData>();

    //***** 状態 *****
    private int current_index = 0;
    /// <summary>
    /// Last animation time received; a smaller new time marks a loop.
    /// </summary>
    private float prev_time = 0.0f;

    /// <summary>
    /// Group IDs whose hit history survives a loop. It stays null if the constructor received null
    /// data, which the history reset treats as keep nothing.
    /// </summary>
    private int[] array_keep_at_loop_group_id = null;

    //================================================================================
    //	メンバ公開関数
    //================================================================================
	public CollisionTimeLine(	CollisionTimeLineMaster[] _a_collision_data,
                                Dictionary<string, Transform> _dict_bones,
                                OnStartCollision _on_start_callback,
                                OnEndCollision _on_end_callback,
                                OnLoopTimeline _on_loop_callback,
                                OnCollisionEvent _on_collision_event )
    {
        // 設定
        this.start_callback = _on_start_callback;
        this.end_callback = _on_end_callback;
        this.loop_callback = _on_loop_callback;
        this.on_collision_event = _on_collision_event;

        // NULLチェック
        if ( null == _a_collision_data || null == _dict_bones )
        {
            // Without data or bones the timeline stays empty, so updates fire nothing.
            return;
        }

        List<int> _list_keep_at_loop_group_id = new List<int>();

        // データを生成するために渡す
        for ( int i = 0; i < _a_collision_data.Length; i++ )
        {
            CollisionTimeLineMaster _data = _a_collision_data[i];

            this.list_event_data.Add( new EventKickData( _data, ref _dict_bones ) );

            //イベントまたは判定原点を取得する
            CollisionTimelineEventAttribute _attribute = _data.eventAttribute;
            // Only collision-origin entries marked isKeepAtTheLoop add their group, each group
            // once. For example, two entries with group 4, one keeping and one not, still list 4.
            if ( _attribute == CollisionTimelineEventAttribute.CollisionOrigin )
            {
                if ( false == _list_keep_at_loop_group_id.Contains( _data.attackCollisionInfo.groupId ) )
                {
                    if ( _data.isKeepAtTheLoop )
                    {
                        // グループIDを追加で保存
                        _list_keep_at_loop_group_id.Add( _data.attackCollisionInfo.groupId );
                    }
                }
            }
        }

        this.array_keep_at_loop_group_id = _list_keep_at_loop_group_id.ToArray();

		// 発動 (表示) が早い順にソートしておく
		this.list_event_data.Sort( ( EventKickData a, EventKickData b ) =>
		{
			// List.Sort is not stable, so entries sharing the same eventTime have no guaranteed
			// firing order.
			return a.eventTime.CompareTo( b.eventTime );
		} );
	}

    /// <summary>
    /// アニメーションタイムを渡してタイムラインを更新
    /// </summary>
    /// <remarks>
    /// 経過時間渡しじゃなくて、アニメーションタイムにした理由は、
    /// アニメーションキャンセル等で最初から再生しなおしたくなった時に、
    /// シュッと最初から再生できるようにするため(処理が複雑になるだけかもしれない)
    /// </remarks>
    /// <param name="_animation_time">アニメーションタイム</param>
    public void UpdateTimeline( float _animation_time )
    {
        // ループしていたら、最初からチェックし直し
        if ( this.prev_time > _animation_time )
        {
            // The index is reset before the scan, so events from the start of the animation fire
            // again in this same call.
            this.current_index = 0;
            if ( null != this.loop_callback )
            {
                this.loop_callback( this.array_keep_at_loop_group_id );
            }
        }

        // 前のデータにする
        this.prev_time = _animation_time;

        // 現在表示時刻を迎えていなければループを抜ける
        for ( int i = this.current_index; i < this.list_event_data.Count; i++ )
        {
            EventKickData _data = this.list_event_data[i];
            // Example with events at 0.1, 0.3 and 0.5: a call with 0.2 fires the first and leaves
            // the index at 1, and a call with 0.6 fires the other two. A later call with 0.05
            // counts as a loop and fires nothing until 0.1 is reached.
            if ( _data.eventTime <= _animation_time )
            {
                CollisionTimelineEventAttribute eventAttribute = _data.timelineMaster.eventAttribute;

                switch ( eventAttribute )
                {
                    case CollisionTimelineEventAttribute.CollisionOrigin:
                        //コールバックは1度だけ呼ぶ。
                        {
                            //アクティブになる。
                            if ( _data.timelineMaster.eventEnable == CollisionTimelineEnable.Active )
                            {
                                // Active spawns a hit volume on the event's bone; Deactive ends
                                // the volume carrying this collision ID.
                                this.start_callback( _data.timelineMaster, _data.targetBone );
                            }
                            //ノンアクティブになる。
                            else
                            {
                                this.end_callback( _data.timelineMaster.attackCollisionInfo.collisionId );
                            }
                        }

                        break;
                    //その他は抜刀だとか突きだけれど、それはキャラクター側で取得させたい。
                    default:
                        if ( this.on_collision_event != null )
                        {
                            this.on_collision_event( _data.timelineMaster.attackCollisionInfo.collisionId, eventAttribute, _data.timelineMaster.eventEnable );
                        }

                        break;
                }

                // The index advances per fired event, so each event fires at most once until the
                // next loop.
                this.current_index = i + 1;
            }
            else
            {
                // The list is sorted, so the first event still in the future ends the scan.
                break;
            }
        }
    }
}
