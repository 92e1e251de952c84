/*
 * Maps Layer.Type values to Unity layer indices and bitmasks by looking up the Unity layer whose
 * name matches the enum member's name. Both results are cached lazily in arrays indexed by the
 * enum value. Invalid, MAX and out-of-range values give 0.
 */
using UnityEngine;

public class Layer
{
    /// <summary>
    /// Member names must match the names of the project's Unity layers, because lookups use
    /// ToString.
    /// </summary>
    public enum Type
    {
        Invalid = 0,
        UI,
        Ground,
        Player,
        Enemy,
        Ground_Hanging,
        Player_Equip_Lighting,
        Ground_Shadow,
        Ground_FootSe,
        Ground_Moving,
        HitVolume,
        EnemyLockonTarget,
        AttackCollision,
        CameraAndBulletCollision,
        PlayerLockonTarget,
        Player_EnabledPushBack,

        // always last
        MAX,
    }

    /// <summary>
    /// Both arrays need one slot per value below MAX (16 here), so a new member before MAX needs a
    /// new -1 entry in each. A value of -1, or any value of 0 or less, means the entry has not been
    /// computed yet.
    /// </summary>
    static int[] a_layer_mask = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    static int[] a_layer_value = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

    // ゲームオブジェクトを取り出す時は、Layer.Type を使用する
    public static int MaskFromType(Type _type)
    {
        // Returns a bitmask, not an index; for example, if "Enemy" were layer 9, this would cache
        // and return 1 << 9 = 512.
        return layer_mask_from_type(_type);
    }

    // 入れる時は、Layer.Type を使用する
    public static void SetToGameObject(GameObject _gObj, Type _type)
    {
        _gObj.layer = layer_value_from_type(_type);
    }

    // 入れる時(同レイヤーかのチェック)は、Layer.Type を使用する
    public static bool CheckLayer(GameObject _gObj, Type _type)
    {
        // Compares layer indices, so it matches only the exact layer, not a mask containing it.
        return (_gObj.layer == layer_value_from_type(_type));
    }

    // 有効か or Mask値の初期化
    static bool is_valid_or_init_mask(Type _type)
    {
        // Invalid is index 0, so index 0 of the arrays is never used.
        if (Type.Invalid >= _type || Type.MAX <= _type) {
            return (false);
        }
        if (0 >= a_layer_mask[(int)_type]) {
            a_layer_mask[(int)_type] = 1 << LayerMask.NameToLayer(_type.ToString());
        }

        return (true);
    }

    // 有効か or Value値の初期化
    static bool is_valid_or_init_value(Type _type)
    {
        if (Type.Invalid >= _type || Type.MAX <= _type) {
            return (false);
        }
        if (0 >= a_layer_value[(int)_type]) {
            a_layer_value[(int)_type] = LayerMask.NameToLayer(_type.ToString());
        }

        return (true);
    }

    static int layer_mask_from_type(Type _type)
    {
        if (!is_valid_or_init_mask(_type)) {
            return (0);
        }

        return (a_layer_mask[(int)_type]);
    }

    static int layer_value_from_type(Type _type)
    {
        if (!is_valid_or_init_value(_type)) {
            return (0);
        }

        return (a_layer_value[(int)_type]);
    }
}
