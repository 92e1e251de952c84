/*
 * Types shared between the collision editor data and the runtime timeline. They cover whether an
 * event starts or ends, what kind of event it is, and the serializable record from which
 * CollisionTimeLineMaster is built.
 */
using UnityEngine;
using System;

//処理タイプを列挙する。
public enum CollisionTimelineEnable
{
    //処理が有効になる
    Active,
    //処理が取れ消えた。
    Deactive
}

/// <summary>
/// CollisionOrigin events spawn or end hit volumes; every other attribute is only forwarded as an
/// event notice.
/// </summary>
public enum CollisionTimelineEventAttribute
{
    //当たり判定の原点
    CollisionOrigin,
    //武器を抜刀するメッセージを送る
    DrawWeapon,
    //刺突を行うメッセージを送る
    Stick,
    Parry,
    SuperArmor,

    /// <summary>
    /// Count of attributes, not a real event kind.
    /// </summary>
    Length
}

//<summary>
//外部出力されるデータ。
//よく使いそうなのでファイルを分けておく。
//</summary>
[Serializable]
public class CollisionTimeLineExportData
{
    /// <summary>
    /// -1 until set, so an unset entry sorts before real times.
    /// </summary>
    public float eventTime              = -1.0f             ;
	public string        targetBoneName         = string.Empty      ;
    /// <summary>
    /// Default to Active and CollisionOrigin, the first members of their enums.
    /// </summary>
    public CollisionTimelineEnable eventEnable             ;
    public CollisionTimelineEventAttribute eventAttribute        ;

    public int		collisionId         ;
    public int		groupId             ;
    public int		attackParamId       ;

    public float	offsetX             ;
    public float	offsetY             ;
    public float	offsetZ             ;

    public float	rotateDegreeX       ;
    public float	rotateDegreeY       ;
    public float	rotateDegreeZ       ;

    public float	colliderRadius      ;
    public float	colliderHeight      ;

    public bool     isKeepAtTheLoop     ;

    public CollisionTimeLineExportData() { }
    public CollisionTimeLineExportData( float _time, CollisionTimelineEnable _enable_type, CollisionTimelineEventAttribute _attribute, string _target_bone,
                                        int _collision_id, int _group_id, int _attack_param_id,
                                        float[] _offset_pos, float[] _euler_rotate, float _radius, float _height, bool _is_keep_at_loop )
    {
        this.eventTime = _time;
        this.eventEnable = _enable_type;
        this.eventAttribute = _attribute;

        this.targetBoneName = _target_bone;

        this.collisionId = _collision_id;
        this.groupId = _group_id;
        this.attackParamId = _attack_param_id;

        // Offsets and angles are copied only when the array has at least three values. Shorter or
        // null arrays leave zeros, and extra values are ignored.
        if ( null != _offset_pos && 3 <= _offset_pos.Length )
        {
            this.offsetX = _offset_pos[0];
            this.offsetY = _offset_pos[1];
            this.offsetZ = _offset_pos[2];
        }

        if ( null != _euler_rotate && 3 <= _euler_rotate.Length )
        {
            this.rotateDegreeX = _euler_rotate[0];
            this.rotateDegreeY = _euler_rotate[1];
            this.rotateDegreeZ = _euler_rotate[2];
        }

        this.colliderRadius = _radius;
        this.colliderHeight = _height;

        this.isKeepAtTheLoop = _is_keep_at_loop;
    }
}
