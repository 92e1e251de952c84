/*
 * Pushes an airborne player sideways away from surfaces it touches below its center. On each
 * character controller hit while Aerial, check_enable_push_out accepts hits that are below the
 * controller center, at a world height of at least 10, and horizontally inside the controller
 * radius. The player then gets a push out of 20 units away from the hit plus 2 units up through
 * SetPushOut. Awake removes the component when its GameObject lacks a PlayerController or a
 * CharacterController.
 */
using UnityEngine;

public class PushOutOnHit : MonoBehaviour, IPlayerOperationUnit, IPushOutOnHit {
    private const float PUSH_OUT_MOVEMENT = 20f;

    private const float PUSH_UP_HEIGHT = 2f;

    private const float INEFFECTIVE_RANGE = 10f;

    private PlayerController player_controller;

    private CharacterController character_controller;

    public OperationUnitType OperationUnitType
    {
        get
        {
            return OperationUnitType.PushOutOnHit;
        }
    }

    public bool IsPublic
    {
        get
        {
            return true;
        }
    }

    public void SetReferences()
    {
    }

    private void Awake()
    {
        this.player_controller = base.gameObject.GetComponent<PlayerController>();
        this.character_controller = base.gameObject.GetComponent<CharacterController>();
        if (this.player_controller == null || this.character_controller == null)
        {
            UnityEngine.Object.Destroy(this);
        }
    }

    private void OnControllerColliderHit(ControllerColliderHit _hit)
    {
        if (this.player_controller.LocationState != PlayerLocationState.Aerial)
        {
            return;
        }
        if (!this.check_enable_push_out(_hit.point))
        {
            return;
        }
        Vector3 position = this.player_controller.transform.position;
        Vector3 push_direction = position - _hit.point;
        push_direction = new Vector3(push_direction.x, 0f, push_direction.z);
        push_direction.Normalize();
        Vector3 pushOut = 20f * push_direction;
        pushOut += 2f * Vector3.up;
        this.player_controller.SetPushOut(pushOut);
    }

    private bool check_enable_push_out(Vector3 _hit_position)
    {
        Vector3 center_position = this.character_controller.center + this.character_controller.transform.position;
        if (_hit_position.y > center_position.y)
        {
            return false;
        }
        // Compares the hit's absolute world height, not its height relative to the player.
        if (_hit_position.y < 10f)
        {
            return false;
        }
        float radius = this.character_controller.radius;
        Vector3 horizontal_offset = _hit_position - center_position;
        horizontal_offset = new Vector3(horizontal_offset.x, 0f, horizontal_offset.z);
        float sqrMagnitude = horizontal_offset.sqrMagnitude;
        float sqr_radius = radius * radius;
        // The comparison is strict: with radius 5, an offset of (3, 4) gives 25, which is not
        // below 25, so the hit is rejected.
        return sqrMagnitude < sqr_radius;
    }
}
