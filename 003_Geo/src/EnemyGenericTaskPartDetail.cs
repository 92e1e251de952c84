/*
 * Holds the fixed settings for one part of a generic enemy task, such as its part type, loop flag,
 * loop time, MV magnification, move speed and turn degree. Instances are created only through the
 * nested Builder: construct a Builder with the part type, call its setters, then Build copies
 * every value into a new instance. Calling a setter after Build does not change an instance that
 * was already built, and one Builder can build several instances.
 */
using UnityEngine;
using Geo.Common.Enemy;

public class EnemyGenericTaskPartDetail
{
    public class Builder
    {

        public Builder(EnemyActionPartType _part)
        {
            // Magnification starts at 1, and loop_time, move_speed and turn_degree stay 0 unless
            // their setters run.
            this.part = _part;
            this.mv_magnification = 1.0f;
            // is_loop has no setter, so only a Loop part type can loop.
            this.is_loop = (_part == EnemyActionPartType.Loop) ? true : false;
        }

        public EnemyActionPartType part { get; private set; }
        public bool is_loop { get; private set; }
        public float loop_time { get; private set; }
        public float mv_magnification { get; private set; }
        public float move_speed { get; private set; }
        public float turn_degree { get; private set; }

        public EnemyGenericTaskPartDetail Build()
        {
            return new EnemyGenericTaskPartDetail(this);
        }

        public void SetLoopTime(float _loop_time)
        {
            this.loop_time = _loop_time;
        }

        public void SetMVMagnification(float _mv_mag)
        {
            this.mv_magnification = _mv_mag;
        }

        public void MoveSpeed(float _move_speed)
        {
            this.move_speed = _move_speed;
        }

        public void TurnDegree(float _turn_degree)
        {
            this.turn_degree = _turn_degree;
        }
    }

    public const float INVALID_TIME_ENABLE_GROUNDED = 0.2f;

    /// <summary>
    /// This constructor is private, so Builder.Build is the only way in. It copies plain values, so
    /// the new instance is a snapshot of the builder at that moment.
    /// </summary>
    EnemyGenericTaskPartDetail(Builder _builder)
    {
        this.partType = _builder.part;
        this.isLoop = _builder.is_loop;
        this.loopTimeSec = _builder.loop_time;
        this.mv_magnification = _builder.mv_magnification;
        this.moveSpeed = _builder.move_speed;
        this.turnDegree = _builder.turn_degree;
    }



    public EnemyActionPartType partType { get; private set; }
    public bool isLoop { get; private set; }
    public float loopTimeSec { get; private set; }
    public float mv_magnification { get; private set; }
    public float moveSpeed { get; private set; }
    public float turnDegree { get; private set; }
}
