/*
 * Tracks up to five non-player colliders touching a player's push back trigger and pushes the
 * player out of them each frame. Trigger enter adds a collider and sets the state from that latest
 * contact, and trigger exit removes it and resets once none remain. Update acts only in KeepTouch:
 * it drops destroyed or disabled colliders, resets if none are left, and otherwise reports a
 * smoothed outward vector through the callback given to SetUpControl. In KeepTouchNoPushOut
 * contacts are still tracked but no push is applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushBackUpdater : MonoBehaviour {
    /// <summary>
    /// NoTouch is the reset state; KeepTouchNoPushOut means a contact exists but pushing is
    /// switched off for it.
    /// </summary>
    private enum UpdateState {
        KeepTouch,
        KeepTouchNoPushOut,
        NoTouch
    }

    private const int MAXIMUM_LIST_COUNT = 5;

    private PushBackController push_back_controller;

    private System.Action<Vector3> callback_on_push_back;

    private PushBackUpdater.UpdateState update_state;

    private List<Collider> list_touching_collider;

    /// <summary>
    /// Scratch index list reused by check_invalid_touched_collider and emptied after each use.
    /// </summary>
    private List<int> list_temp_remove_idx = new List<int>();

    private float radius;

    /// <summary>
    /// Last vector returned, used to smooth the next one; zero means there is no history.
    /// </summary>
    private Vector3 prev_amount;

    private void Awake()
    {
        this.list_touching_collider = new List<Collider>();
    }

    private void Update()
    {
        if (this.push_back_controller == null)
        {
            return;
        }
        switch (this.update_state)
        {
            case PushBackUpdater.UpdateState.KeepTouch:
                {
                    if (!this.check_invalid_touched_collider())
                    {
                        this.InitState();
                    }
                    else
                    {
                        this.run_registered_callback();
                    }
                    break;
                }
        }
    }

    public void InitState()
    {
        this.update_state = PushBackUpdater.UpdateState.NoTouch;
        this.list_touching_collider.Clear();
        this.prev_amount = Vector3.zero;
    }

    private void add_collider(Collider _collider)
    {
        this.list_touching_collider.Add(_collider);
    }

    private void remove_collider(Collider _collider)
    {
        this.list_touching_collider.Remove(_collider);
    }

    public void SetUpControl(PushBackController _push_back_controller, System.Action<Vector3> _callback, float _radius)
    {
        this.push_back_controller = _push_back_controller;
        this.callback_on_push_back = _callback;
        this.radius = _radius;
    }

    private bool check_invalid_touched_collider()
    {
        for (int i = 0; i < this.list_touching_collider.Count; i++)
        {
            if (null == this.list_touching_collider[i] || !this.list_touching_collider[i].enabled)
            {
                this.list_temp_remove_idx.Add(i);
            }
        }
        if (this.list_temp_remove_idx.Count > 0)
        {
            // Indices are collected in ascending order and removed from the end backward so
            // earlier indices stay valid.
            for (int i = this.list_temp_remove_idx.Count - 1; i >= 0; i--)
            {
                this.list_touching_collider.RemoveAt(this.list_temp_remove_idx[i]);
            }
            this.list_temp_remove_idx.Clear();
        }
        return this.list_touching_collider.Count != 0;
    }

    public void run_registered_callback()
    {
        if (this.callback_on_push_back == null)
        {
            return;
        }
        this.callback_on_push_back.Invoke(this.calc_push_back_vector());
    }

    private PushBackUpdater.UpdateState select_update_state(Transform _target_transform, HitVolumeInfo _hit_volume_info)
    {
        if (this.push_back_controller.IsDisabledPushBack(_hit_volume_info))
        {
            return PushBackUpdater.UpdateState.KeepTouchNoPushOut;
        }
        bool isDisablePushBack = this.push_back_controller.isDisablePushBack;
        bool is_enemy_push_back_disabled = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.IsDisablePushBack(_hit_volume_info.Id);
        if (isDisablePushBack || is_enemy_push_back_disabled)
        {
            return PushBackUpdater.UpdateState.KeepTouchNoPushOut;
        }
        return PushBackUpdater.UpdateState.KeepTouch;
    }

    private void OnTriggerEnter(Collider _collider)
    {
        HitVolumeInfo hitVolumeInfo = SingletonDeletableMonoBehaviour<FieldManager>.Instance.CheckHitVolume(_collider.transform);
        if (!this.check_enbale_on_trigger_entered(_collider, hitVolumeInfo))
        {
            return;
        }
        this.add_collider(_collider);
        // The state reflects only the newest contact, replacing whatever an earlier collider set.
        this.update_state = this.select_update_state(_collider.transform, hitVolumeInfo);
    }

    private void OnTriggerExit(Collider _collider)
    {
        if (!this.list_touching_collider.Contains(_collider))
        {
            return;
        }
        this.remove_collider(_collider);
        if (this.list_touching_collider.Count == 0)
        {
            this.InitState();
        }
    }

    private Vector3 calc_push_back_vector()
    {
        Vector3 push_back = Vector3.zero;
        for (int i = 0; i < this.list_touching_collider.Count; i++)
        {
            Collider collider = this.list_touching_collider[i];
            if (!(collider == null))
            {
                // Pushes the player horizontally out to the radius distance from each collider's
                // bounds: with radius 50 and a closest point 30 away, a is 30 long and the push is
                // 20 along the same direction. When the player's position lies inside the bounds,
                // the closest point is the position itself, so that collider adds nothing.
                Vector3 a = base.transform.position - this.get_closest_point(collider);
                a.y = 0f;
                push_back += this.radius * a.normalized - a;
            }
        }
        if (push_back != Vector3.zero)
        {
            // The sum is divided by the full list count, then blended halfway toward the previous
            // nonzero result so consecutive frames change gradually.
            push_back /= this.list_touching_collider.Count;
        }
        if (this.prev_amount != Vector3.zero)
        {
            push_back = Vector3.Slerp(push_back, this.prev_amount, 0.5f);
        }
        this.prev_amount = push_back;
        return push_back;
    }

    private Vector3 get_closest_point(Collider _collider)
    {
        return _collider.ClosestPointOnBounds(base.transform.position);
    }

    private bool check_enbale_on_trigger_entered(Collider _collider, HitVolumeInfo _target_volume_info)
    {
        // Rejects a new collider when five are already held, when it is already held, when it has
        // no hit volume, or when the volume belongs to a player.
        return this.list_touching_collider.Count < 5 && !this.list_touching_collider.Contains(_collider) && _target_volume_info != null && !_target_volume_info.isPlayer;
    }
}
