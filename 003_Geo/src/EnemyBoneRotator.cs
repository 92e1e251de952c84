/*
 * Rotates one bone's local rotation from a start orientation to an end orientation over a set
 * duration. SetParameter stores the start, end, duration and easing, and UpdateAnimation then
 * applies the pose for a given elapsed time. SetIdentity resets the bone to its rest rotation.
 */
using UnityEngine;

/**
 * 敵ボーン回転に必要な情報セット
 */
public class EnemyBoneRotator
{
    private Transform rotate_transform;
    private Quaternion start_rotation = Quaternion.identity;
    private Quaternion end_rotation = Quaternion.identity;
    private float animation_time = 0;
    private InterpolationType interpolation_type = InterpolationType.LINEAR;

    public bool isEndAnimation
    {
        private set;
        get;
    }

    public EnemyBoneRotator(Transform _transform)
    {
        this.rotate_transform = _transform;
        this.isEndAnimation = true;
    }

    public void SetParameter(Quaternion _start, Quaternion _end, float _animation_time, InterpolationType _interpolation_type)
    {
        this.start_rotation = _start;
        this.end_rotation = _end;
        this.animation_time = _animation_time;
        this.interpolation_type = _interpolation_type;
    }

    public void UpdateAnimation(float _elapsed_time)
    {
        // Interpolator turns the elapsed time, the duration and the easing type into a 0 to 1
        // blend weight, which Slerp then uses between the stored start and end rotations.
        float t = Interpolator.Interpolation(0.0f, 1.0f, _elapsed_time, animation_time, interpolation_type);
        rotate_transform.localRotation = Quaternion.Slerp(start_rotation, end_rotation, t);
    }

    public void SetIdentity()
    {
        this.rotate_transform.localRotation = Quaternion.identity;
    }
}
