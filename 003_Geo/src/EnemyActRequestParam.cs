/*
 * Bundles an enemy action request command with one float and one Vector3 argument. The first
 * constructor sets the vector to zero, and the float can still be replaced through SetFloat0. The
 * command and the vector cannot be changed once the object is built.
 */
using UnityEngine;
using Geo.Common.Enemy;

public class EnemyActRequestParam
{
    EnemyActRequestCmd command;
    float param_f_0;
    Vector3 param_v_0;

    public EnemyActRequestParam(EnemyActRequestCmd _cmd, float _fparam0 = 0.0f)
    {
        this.command = _cmd; this.param_f_0 = _fparam0;
        this.param_v_0 = Vector3.zero;
    }

    public EnemyActRequestParam(EnemyActRequestCmd _cmd, float _fparam0, ref Vector3 _vparam0)
    {
        this.command = _cmd; this.param_f_0 = _fparam0;
        this.param_v_0 = _vparam0;
    }

    /// <summary>
    /// Both bounds are exclusive, so Invalid and MAX, and anything outside them, return false.
    /// </summary>
    static bool isValidActTypeAndCmd(EnemyActRequestCmd _cmd)
    {
        if ((int)_cmd <= (int)EnemyActRequestCmd.Invalid ||
            (int)EnemyActRequestCmd.MAX <= (int)_cmd)
        {
            return false;
        }
        return true;
    }

    public void SetFloat0(float _value)
    {
        this.param_f_0 = _value;
    }

    public float Float0()
    {
        return param_f_0;
    }

    public EnemyActRequestCmd ActionReqCmd()
    {
        return this.command;
    }

    public Vector3 Vector3_0()
    {
        return this.param_v_0;
    }


    public string DbgString()
    {
        return string.Empty;
    }

}
