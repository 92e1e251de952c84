/*
 * Holds two stamina cost multipliers, both starting at 1. CalcReduce applies the common one to
 * every cost type, and the charge one as well for Charge, then rounds and clamps at zero.
 */
using Geo.Common.Battle;
using UnityEngine;

public class StaminaReduceStream : IStaminaStream {
    public float CommonReduceRate
    {
        get;
        set;
    }

    public float ChargeReduceRate
    {
        get;
        set;
    }

    public StaminaReduceStream()
    {
        this.InitParameter();
    }

    public void InitParameter()
    {
        this.CommonReduceRate = 1f;
        this.ChargeReduceRate = 1f;
    }

    public int CalcReduce(StaminaReduceType _type, int _use_stamina)
    {
        float rate = this.CommonReduceRate;
        switch (_type)
        {
            case StaminaReduceType.Common:
                break;
            case StaminaReduceType.Charge:
                rate *= this.ChargeReduceRate;
                break;
            case StaminaReduceType.Step:
                break;
            case StaminaReduceType.Jump:
                break;
            case StaminaReduceType.ArmsChangeStep:
                break;
            default:
                break;
        }
        // RoundToInt rounds halves to the even integer, so 25 at rate 0.9 gives 22.5, which
        // becomes 22. A cost of 30 with common 0.8 and charge 1.25 stays 30.
        _use_stamina = Mathf.RoundToInt(_use_stamina * rate);
        if (_use_stamina < 0)
        {
            _use_stamina = 0;
        }
        return _use_stamina;
    }
}
