/*
 * Holds the runtime data of one part of an enemy action, filled in stages by the task that owns
 * it. The constructor stores the part type and clip length. Init replaces that length and adds the
 * authored move, the forward speed and the yaw turn. InitTask or InitRotation then adds the
 * planned end point and facing, and InitPart records the start position, scale and rotation used
 * while the part plays. Fields change only through these methods; every other member is a
 * read-only accessor.
 */
using Geo.Common.Enemy;
using UnityEngine;

public class EnemyTaskActionPartDetail {
    private readonly EnemyActionPartType part_type;

    private float animation_length;

    private Vector3 orignal_move_value;
    private float move_forward;
    private float turn_degree_y;

    private Vector3 destination;
    private float rotation;

    private Vector3 current_position;
    private Vector3 move_mag;
    private Quaternion move_rotation;

    public EnemyTaskActionPartDetail(EnemyActionPartType _part_type, float _animation_length) {
        part_type = _part_type;
        animation_length = _animation_length;
    }

    public EnemyActionPartType PartType {
        get { return part_type; }
    }

    public float AnimationLength {
        get { return animation_length; }
    }

    public bool IsLoop {
        // Only enemyActionLoop parts count as looping.
        get { return PartType == EnemyActionPartType.enemyActionLoop; }
    }

    public Vector3 OrignalMoveValue {
        get { return orignal_move_value; }
    }
    public float MoveForward {
        get { return move_forward; }
    }
    public float TurnDegreeY {
        get { return turn_degree_y; }
    }

    public Vector3 Destination {
        get { return destination; }
    }
    public float Rotation {
        get { return rotation; }
    }

    public Vector3 CurrentPosition {
        get { return current_position; }
    }
    public Vector3 MoveMag {
        get { return move_mag; }
    }
    public Quaternion MoveRotation {
        get { return move_rotation; }
    }

    public void Init(float _animation_length, Vector3 _orignal_move_value, float _move_forward, float _turn_degree_y) {
        animation_length = _animation_length;

        orignal_move_value = _orignal_move_value;
        move_forward = _move_forward;
        turn_degree_y = _turn_degree_y;
    }
    public void InitTask(Vector3 _destination, float _rotation) {
        destination = _destination;
        rotation = _rotation;
    }
    public void InitRotation(float _rotation) {
        rotation = _rotation;
    }
    public void InitPart(Vector3 _current_position, float _move_mag, Quaternion _move_rotation) {
        current_position = _current_position;
        // Only x and z carry the scale and y stays 1, so when this is used with Vector3.Scale only
        // horizontal movement is stretched.
        move_mag = new Vector3(_move_mag, 1f, _move_mag);
        move_rotation = _move_rotation;
    }
}
