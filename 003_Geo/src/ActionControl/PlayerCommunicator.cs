/*
 * Packages a player's action into a send-ready snapshot and hands it, or an aragami bullet shot,
 * to Field3DCommManager through static wrappers. ActionSendingData fixes every field at
 * construction and stores the current position as a plain float array instead of a Vector3. The
 * bullet-shot wrapper filters out one case before anything is sent.
 */
using Geo.Common;
using UnityEngine;

namespace ActionControl
{
    public class ActionSendingData
    {
        public readonly ACTIONS Action;
        public readonly int OptionalInteger;
        public readonly FieldObjectId TargetObjectId;
        public readonly float ActionRotateY;
        public readonly float[] CurrentPosition;
        public readonly float CurrentRotationY;

        /// <summary>
        /// Copies the components of _current_position into a new three-element array in x, y, z
        /// order, so the stored position does not change with the caller's vector.
        /// </summary>
        public ActionSendingData(ACTIONS _action, int _optinal_integer, FieldObjectId _target_object_id, float _action_rotation_y, Vector3 _current_position, float _current_rotation_y)
        {
            Action              = _action;
            OptionalInteger     = _optinal_integer;
            TargetObjectId      = _target_object_id;
            ActionRotateY       = _action_rotation_y;
            CurrentPosition     = new float[] { _current_position.x, _current_position.y, _current_position.z };
            CurrentRotationY    = _current_rotation_y;
        }
    }

    public class PlayerCommunicator
    {
        /// <summary>
        /// 通信パケット送る
        /// </summary>
        public static void SendCommPlayerAction(ActionSendingData _sending_data, int _combo_count, bool _is_abyss_drive)
        {
            // Passes the snapshot, combo count and flag through unchanged; nothing is validated
            // here.
            Field3DCommManager.SendPlayerAction(_sending_data, _combo_count, _is_abyss_drive);
        }

        /// <summary>
        /// アラガミバレット発射通信パケット送る
        /// </summary>
        public static void SendCommAragamiBulletShot(int _aragami_bullet_id, FieldObjectId _target_object_id, bool _is_pass_shot)
        {
            // A pass shot with no valid target is dropped without sending; a non-pass shot is
            // still sent when the target is InvalidFieldObjectId.
            if (_is_pass_shot && _target_object_id == FieldObjectId.InvalidFieldObjectId) return;
            Field3DCommManager.SendAragamiBulletShot(_aragami_bullet_id, _target_object_id, _is_pass_shot);
        }
    }
}
