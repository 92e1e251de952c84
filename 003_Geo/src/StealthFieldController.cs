/*
 * Shows or removes the stealth field effect attached to a player. effect_id holds the live effect,
 * or -1 for none. Activation spawns and plays an effect only when none is live, and deactivation
 * removes it and returns to -1. A deactivation request for the local player, without force, while
 * no field is live shows a toast and plays an error sound instead.
 */
using UnityEngine;

public class StealthFieldController : IPlayerOperationUnit, IStealthFieldController {
    private const int INVALID_EFFECT_ID = -1;

    private Transform player_transform;

    private int player_id;

    private int effect_id;

    private bool isActive
    {
        get
        {
            return this.effect_id != -1;
        }
    }

    public OperationUnitType OperationUnitType
    {
        get
        {
            return OperationUnitType.StealthFieldController;
        }
    }

    public bool IsPublic
    {
        get
        {
            return true;
        }
    }

    public StealthFieldController(Transform _player_transform, int _player_id)
    {
        this.player_transform = _player_transform;
        this.player_id = _player_id;
    }

    public void SetReferences()
    {
    }

    public void InitField3D()
    {
        this.effect_id = -1;
    }

    public void OnChangeStealthFieldState(bool _is_active, bool _is_other_player, bool _force_change)
    {
        if (_is_active)
        {
            if (this.isActive)
            {
                return;
            }
            // The effect is keyed to the player's field object id and attached to the player
            // transform with no offset.
            EffectManager.GenerateEffectParam param = new EffectManager.GenerateEffectParam(Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(this.player_id), "ef_ac_sp_sniperfield", this.player_transform, Vector3.zero, false, 1f);
            this.effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(param);
            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(this.effect_id);
        }
        else
        {
            // Other players and forced changes skip the warning and end quietly when nothing is
            // live.
            if (!_is_other_player && !_force_change && !this.isActive)
            {
                string toastMessage = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.EnemyHatePlayer);
                SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toastMessage);
                PlayerCommonSEList.PlaySE(PlayerCommonSEType.NOZZLE_ERROR, this.player_transform.position);
                return;
            }
            if (!this.isActive)
            {
                return;
            }
            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(this.effect_id);
            this.effect_id = -1;
        }
    }
}
