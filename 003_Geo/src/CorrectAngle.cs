/*
 * Maps an angle in degrees toward the signed range -180 to 180 with one ±360 shift.
 */
using UnityEngine;

public class CorrectAngle
{

    public static float WithSign(float _angle)
    {
        float angle = _angle;
        if (angle < -180.0f)
        {
            angle += 360.0f;
        }
        else
        if (angle >= 180.0f)
        {
            angle -= 360.0f;
        }
        return angle;
    }

}
