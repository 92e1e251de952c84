/*
 * Plays a one-shot equipment-break effect and sound for a player after a delay measured on that
 * player's PassedTime clock. CreateEffect builds a bare GameObject that carries this component and
 * hands the player, the broken part and the trigger time to initalize. Update then polls the clock
 * each frame. When the time is reached, or the clock runs backwards, play_effect picks the effect
 * name, attach node and offset for the part, and the object destroys itself. A negative trigger
 * time plays the effect at once, and a missing player removes the object without playing anything.
 */
using Geo.Common;
using Geo.Common.GameParameter;

[System.Obsolete]
public class ArmsBrokeEffect : UnityEngine.MonoBehaviour
{
    private const string NODE_ARMS = "Arms_Object";
    private const string NODE_GUNS = "Nozzle";

    /// <summary>
    /// Local offsets from the attach node to where the effect spawns, one per weapon group;
    /// blade_offset and play_effect choose among them.
    /// </summary>
    private static readonly UnityEngine.Vector3 SHORT_POS_OFFSET   = new UnityEngine.Vector3(0, 0, +90);
    private static readonly UnityEngine.Vector3 SWORD_POS_OFFSET   = new UnityEngine.Vector3(0, 0, +130);
    private static readonly UnityEngine.Vector3 POLE_POS_OFFSET    = new UnityEngine.Vector3(0, 0, + 90);
    private static readonly UnityEngine.Vector3 SHIELDS_POS_OFFSET = new UnityEngine.Vector3(0, -30,  +55);
    private static readonly UnityEngine.Vector3 GUNS_POS_OFFSET    = new UnityEngine.Vector3(0, 0, -160);
    /// <summary>
    /// Sound effect ID passed to SoundManager.PlaySE when the effect reports a renderer.
    /// </summary>
    public const int SE_BTL_ARMS_BREAK = 10027;

    private PlayerController player_controller;
    private EquipPartsType broke_parts_type;
    /// <summary>
    /// Trigger time on the player's PassedTime clock; a negative value means play immediately.
    /// </summary>
    private float branch_timing_sec;
    /// <summary>
    /// PassedTime seen on the previous frame, used to detect the clock going backwards.
    /// </summary>
    private float old_time;

    private class EffectParam
    {
        public EffectParam(string _effect_name, string _node_name, UnityEngine.Vector3 _offset_pos)
        {
            this.effectName = _effect_name;
            this.nodeName = _node_name;
            this.offsetPos = _offset_pos;
        }

        public string effectName { get; private set; }
        public string nodeName { get; private set; }
        public UnityEngine.Vector3 offsetPos { get; private set; }
    }


    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The player can vanish while the effect waits, and the effect is then dropped without
        // playing.
        if (null == this.player_controller)
        {
            this.destroy_myself();
            return;
        }

        float now_time = this.player_controller.PassedTime;
        // Fires when the trigger time is reached, or when PassedTime is lower than last frame's,
        // so a clock reset counts as reaching the trigger. Example: with trigger 1.5, going from
        // 1.4 to 1.6 fires, and going from 1.4 to 0.2 also fires.
        if ((now_time < this.old_time) || (this.branch_timing_sec <= now_time))
        {
            this.play_effect();
            
            this.destroy_myself();
        }
        
        // This still runs after destroy_myself because Unity's Object.Destroy only takes effect at
        // the end of the frame.
        this.old_time = now_time;
    }


    private void play_effect()
    {
        string effect_name = string.Empty;
        string armor_node_name = string.Empty;
        UnityEngine.Vector3 offset_pos = UnityEngine.Vector3.zero;
        
        // Blades depend on the equipped blade type; guns and shields each have one fixed effect,
        // and any other part type ends the object unplayed.
        switch(this.broke_parts_type)
        {
        case EquipPartsType.Blades:
            effect_name = this.blade_name(this.player_controller.bladeType);
            armor_node_name = NODE_ARMS;
            offset_pos = this.blade_offset(this.player_controller.bladeType);
            break;
            
        case EquipPartsType.Guns:
            effect_name = "ef_equiptdamage_guns";
            armor_node_name = NODE_GUNS;
            offset_pos = GUNS_POS_OFFSET;
            break;

        case EquipPartsType.Shields:
            effect_name = "ef_equiptdamage_shields";
            armor_node_name = NODE_ARMS;
            offset_pos = SHIELDS_POS_OFFSET;
            break;
            
        default:
            this.destroy_myself();
            return;
        }

        // Searches the player's hierarchy by name; the result may be null, and it is checked
        // before the sound plays.
        UnityEngine.Transform parent_transform = this.player_controller.transform.FindChildTransformRecursive(armor_node_name);
        
        int eft_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(
            new EffectManager.GenerateEffectParam(
                FieldObjectId.CreateFieldObjectIdFromPlayerId(this.player_controller.PlayerId),
                effect_name,
                parent_transform,
                offset_pos
            )
        );
        
        // A negative ID means no effect was generated, so nothing is played and the object is
        // removed.
        if (eft_id < 0)
        {
            this.destroy_myself();
            return;
        }

        SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(eft_id);
        // The sound needs the node's position and plays only when the effect has a renderer; its
        // position adds the offset along world axes without rotating it by the node.
        if ((null != parent_transform) && SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsRenderer(eft_id))
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE_BTL_ARMS_BREAK, 0, false, parent_transform.position + offset_pos);
        }
    }

    /// <summary>
    /// Blade types not listed here give an empty name.
    /// </summary>
    private string blade_name(BLADE_TYPE _blade_type)
    {
        switch (_blade_type)
        {
            case BLADE_TYPE.Buster:
                return "ef_equiptdamage_buster";
            case BLADE_TYPE.Hammer:
                return "ef_equiptdamage_hammer";
            case BLADE_TYPE.Long:
                return "ef_equiptdamage_long";
            case BLADE_TYPE.Scythe:
                return "ef_equiptdamage_scythe";
            case BLADE_TYPE.Short:
                return "ef_equiptdamage_short";
            case BLADE_TYPE.Spear:
                return "ef_equiptdamage_spear";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Buster and Long share the sword offset, and Hammer, Spear and Scythe share the pole offset;
    /// unlisted types spawn at the node itself.
    /// </summary>
    private UnityEngine.Vector3 blade_offset(BLADE_TYPE _blade_type)
    {
        switch (_blade_type)
        {
            case BLADE_TYPE.Buster:
            case BLADE_TYPE.Long:
                return SWORD_POS_OFFSET;

            case BLADE_TYPE.Short:
                return SHORT_POS_OFFSET;

            case BLADE_TYPE.Hammer:
            case BLADE_TYPE.Spear:
            case BLADE_TYPE.Scythe:
                return POLE_POS_OFFSET;

            default:
                return UnityEngine.Vector3.zero;
        }
    }

    private void destroy_myself()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// The arguments are stored first so that play_effect can read them on the immediate path
    /// below.
    /// </summary>
    private void initalize(PlayerController _player_controller, EquipPartsType _broke_parts_type, float _branch_timing_sec)
    {
        this.player_controller = _player_controller;
        this.broke_parts_type = _broke_parts_type;
        this.branch_timing_sec = _branch_timing_sec;
                        
        if (this.player_controller == null)
        {
            this.destroy_myself();
            return;
        }
        else if (this.branch_timing_sec < 0)
        {
            // A negative timing skips the wait: the effect plays once now and the object is
            // removed.
            this.play_effect();
            this.destroy_myself();
            return;
        }
        
        if (null != this.player_controller)
        {
            // Seeds the previous-frame time with the current clock, so the first Update fires only
            // on a real reset or when the trigger is reached.
            this.old_time = this.player_controller.PassedTime;
        }
    }



    /// <summary>
    /// Each call makes a separate GameObject named ArmsBrokeEffect, so several breaks can be
    /// waiting at the same time.
    /// </summary>
    public static void CreateEffect(PlayerController _player_controller, EquipPartsType _broke_parts_type, float _branch_timing_sec)
    {
        UnityEngine.GameObject new_obj = new UnityEngine.GameObject("ArmsBrokeEffect");
        ArmsBrokeEffect effect = new_obj.GetComponentWithAdd<ArmsBrokeEffect>();
        effect.initalize(_player_controller, _broke_parts_type, _branch_timing_sec);
    }
}
