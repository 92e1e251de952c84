/*
 * Gives a player a trigger capsule that detects nearby non-player volumes and turns the resulting
 * push back into movement. The constructor builds a child object holding the capsule, a kinematic
 * rigidbody and a PushBackUpdater. The updater calls callback_on_push_back with a displacement,
 * which is added to the player's move delta. SetReferences must run before the first callback,
 * because player_move and puppeteer are fetched there.
 */
using UnityEngine;

public class PushBackController : IPlayerOperationUnit, IPushBackController {
    private PlayerController player_controller;

    private IPlayerMove player_move;

    private IPuppeteer puppeteer;

    public OperationUnitType OperationUnitType
    {
        get
        {
            return OperationUnitType.PushBackController;
        }
    }

    public bool IsPublic
    {
        get
        {
            return true;
        }
    }

    public bool isDisablePushBack
    {
        get
        {
            // False until SetReferences has supplied a puppeteer.
            return this.puppeteer != null && this.puppeteer.IsDisablePushBack;
        }
    }

    private Transform transform
    {
        get
        {
            return this.player_controller.transform;
        }
    }

    public PushBackController(PlayerController _player_controller)
    {
        this.player_controller = _player_controller;
        GameObject gameObject = new GameObject();
        gameObject.name = "ColiderForPushBack";
        gameObject.transform.SetParent(_player_controller.transform, false);
        Layer.SetToGameObject(gameObject, Layer.Type.Player_EnabledPushBack);
        CapsuleCollider componentWithAdd = gameObject.GetComponentWithAdd<CapsuleCollider>();
        // Radius 50 and height 200 with the center at half height put the capsule's base at the
        // player's origin.
        componentWithAdd.radius = 50f;
        componentWithAdd.height = 200f;
        componentWithAdd.center = new Vector3(0f, componentWithAdd.height * 0.5f, 0f);
        componentWithAdd.isTrigger = true;
        // Unity sends trigger events only when a Rigidbody is involved; being kinematic and
        // gravity-free, this one just follows its parent.
        Rigidbody componentWithAdd2 = gameObject.GetComponentWithAdd<Rigidbody>();
        componentWithAdd2.useGravity = false;
        componentWithAdd2.isKinematic = true;
        PushBackUpdater componentWithAdd3 = gameObject.GetComponentWithAdd<PushBackUpdater>();
        // The capsule radius is also the distance the updater pushes the player out to.
        componentWithAdd3.SetUpControl(this, new System.Action<Vector3>(this.callback_on_push_back), componentWithAdd.radius);
        componentWithAdd3.InitState();
    }

    public void SetReferences()
    {
        this.player_move = this.player_controller.GetOperationUnit<IPlayerMove>(OperationUnitType.PlayerMove);
        this.puppeteer = this.player_controller.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
    }

    private void callback_on_push_back(Vector3 _amount)
    {
        this.player_move.AddDeltaPosition(_amount);
    }

    /// <summary>
    /// A dead player never gets pushed. While dashing, push back is also skipped for volumes with
    /// no enemy behind them and for small enemies.
    /// </summary>
    public bool IsDisabledPushBack(HitVolumeInfo _hit_volume_info)
    {
        if (this.player_controller.IsDead)
        {
            return true;
        }
        if (this.player_controller.moveState == PlayerController.MOVE_STATE.Dash)
        {
            var enemyIdFromPop = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.EnemyIdFromPopId(_hit_volume_info.Id);
            if (enemyIdFromPop == 0)
            {
                return true;
            }
            EnemyID enemyID = new EnemyID(enemyIdFromPop);
            if (enemyID.size == Geo.Common.Enemy.EnemySize.SMALL)
            {
                return true;
            }
        }
        return false;
    }
}
