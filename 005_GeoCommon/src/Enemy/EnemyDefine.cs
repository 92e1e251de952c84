/*
 * EnemyTurnInfo holds one turn step: its angle, whether it is direct, and a part type set only for
 * exactly ±30 or ±90 degrees. EnemyDefine decodes enemy ids by integer division and adds extension
 * checks on EnemyActionPartType. CalculateTurnInfo wraps a heading change into -180..180 and
 * splits it into an ordered list of steps. Changes of 15 degrees or less are one direct step.
 * Changes up to 90 use 30-degree steps plus a direct remainder. Larger changes put a 90-degree
 * step first and then turn the rest.
 */
using System;
using System.Collections.Generic;

namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵旋回情報
    /// </summary>
    public class EnemyTurnInfo
    {
        public bool isDirectTurn => is_direct_turn;
        public float TurnAngleDegree => turn_angle_degree;
        public EnemyActionPartType enemyActionPartType => part_type;
        readonly bool is_direct_turn = false;
        readonly float turn_angle_degree = 0f;
        readonly EnemyActionPartType part_type = EnemyActionPartType.INVALID;

        /// <summary>
        /// Only exact ±30 and ±90 get a rotate part type. Every other angle keeps INVALID, which is
        /// how direct remainder steps usually end up.
        /// </summary>
        public EnemyTurnInfo(float _angle, bool _is_direct)
        {
            this.turn_angle_degree = _angle;
            this.is_direct_turn = _is_direct;

            if (_angle == 30f) part_type = EnemyActionPartType.Ex_ROT_R30;
            else if (_angle == -30f) part_type = EnemyActionPartType.Ex_ROT_L30;
            else if (_angle == 90f) part_type = EnemyActionPartType.Ex_ROT_R90;
            else if (_angle == -90f) part_type = EnemyActionPartType.Ex_ROT_L90;
        }
    }

    /// <summary>
    /// 敵共通 定義
    /// </summary>
    public static class EnemyDefine
    {
        public const int SizeRegion = 100000;
        public const int SpeciesRegion = 100;

        /// <summary>
        /// PARTS_ID から SPECIES_ID に変換
        /// </summary>
        public static int ToSpeciesId(int _full_enemy_master_id)
        {
            // Example: 123456 / 100 = 1234.
            return _full_enemy_master_id / EnemyDefine.SpeciesRegion;
        }

        /// <summary>
        /// PARTS_ID から EnemySize に変換
        /// </summary>
        public static EnemySize ToEnemySize(int _full_enemy_master_id)
        {
            // Example: 123456 / 100000 = 1. Enum.ToObject does not check that the value has a
            // named member.
            return (EnemySize)Enum.ToObject(typeof(EnemySize), _full_enemy_master_id / SizeRegion);
        }

        public static bool IsRotateType(this EnemyActionPartType _type)
        {
            if (EnemyActionPartType.Ex_ROT_R30 == _type) return true;
            if (EnemyActionPartType.Ex_ROT_R90 == _type) return true;
            if (EnemyActionPartType.Ex_ROT_L30 == _type) return true;
            if (EnemyActionPartType.Ex_ROT_L90 == _type) return true;

            return false;
        }

        /// <summary>
        /// Mirrors the constructor's mapping. Types that are not rotate types give 0.
        /// </summary>
        public static float ToRotateAngleDegree(this EnemyActionPartType _type)
        {
            if (EnemyActionPartType.Ex_ROT_R30 == _type) return 30f;
            if (EnemyActionPartType.Ex_ROT_R90 == _type) return 90f;
            if (EnemyActionPartType.Ex_ROT_L30 == _type) return -30f;
            if (EnemyActionPartType.Ex_ROT_L90 == _type) return -90f;

            return 0f;
        }

        public static bool IsJumpType(this EnemyActionPartType _type)
        {
            return EnemyActionPartType.JUMP == _type;
        }

        public static bool IsTurnType(this EnemyActionPartType _type)
        {
            return EnemyActionPartType.TURN == _type;
        }

        public static EnemyTurnInfo[] CalculateTurnInfo(float _sub_angle_degree)
        {
            // C# % keeps the sign of the dividend, so -270 stays -270 and is then wrapped to 90.
            // 350 becomes -10, while ±180 are left unchanged.
            float temp = _sub_angle_degree % 360;
            float sub_angle = temp;
            if (180 < sub_angle)
            {
                sub_angle = temp - 360;
            }
            else if(sub_angle < -180)
            {
                sub_angle = temp + 360;
            }

            // The cast truncates toward zero, so 45.9 becomes 45.
            int angleDegree = (int)sub_angle;

            if(Math.Abs(angleDegree) <= 15)
            {
                return new EnemyTurnInfo[] { new EnemyTurnInfo(angleDegree, true)  };
            }
            else if(Math.Abs(angleDegree) <= 90)
            {
                return calc_angle_16upto90(angleDegree);
            }
            else
            {
                return calc_angle_91upto180(angleDegree);
            }
        }

        static EnemyTurnInfo[] calc_angle_16upto90(int _degree)
        {
            int abs_angle_degree = Math.Abs(_degree);
            if(abs_angle_degree == 90)
            {
                return new EnemyTurnInfo[] { new EnemyTurnInfo(_degree, false) };
            }

            // Counts 30-degree steps, rounding so the steps may overshoot. 16–45 gives 1, 46–75
            // gives 2 and 76–89 gives 3.
            int count = ((abs_angle_degree - 16) / 30) + 1;
            float degree = (0 < _degree) ? 30 : -30;
            // The remainder is the input minus the stepped total, so it corrects any overshoot.
            // Example: 50 gives two 30s and a direct -10, and 76 gives 90 then -14.
            float remain = -((count * degree) - _degree);
            
            List<EnemyTurnInfo> vs = new List<EnemyTurnInfo>();

            // Three 30s are merged into one 90 step, which gets the 90-degree part type.
            if(3 == count)
            {
                vs.Add(new EnemyTurnInfo(degree * 3, false));
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    vs.Add(new EnemyTurnInfo(degree, false));
                }
            }
            // The remainder is 0 only at exactly 30 or 60, so no correction step is added.
            if(0f == remain)
            {
                return vs.ToArray();
            }
            else
            { 
                vs.Add(new EnemyTurnInfo(remain, true));
                return vs.ToArray();
            }
        }

        static EnemyTurnInfo[] calc_angle_91upto180(int _degree)
        {
            int abs_angle_degree = Math.Abs(_degree);
            
            if(abs_angle_degree == 180)
            {
                // ±180 becomes two ±90 steps, since 180 and -180 both divide evenly.
                int deg = _degree / 2;
                return new EnemyTurnInfo[] { new EnemyTurnInfo(deg, false), new EnemyTurnInfo(deg, false) };
            }

            int move_angle;
            int remain_angle;
            if (0 < _degree)
            {
                // Example: 120 gives move 30 with 90 first, so the result is [90, 30]. 100 gives
                // [90, direct 10].
                move_angle = _degree - 90;
                remain_angle = 90;
            }
            else
            {
                move_angle = _degree + 90;
                remain_angle = -90;
            }

            EnemyTurnInfo[] vs1 = null;
            if(Math.Abs(move_angle) <= 15)
            {
                vs1 = new EnemyTurnInfo[] { new EnemyTurnInfo(move_angle, true) };
            }
            else
            {
                vs1 = calc_angle_16upto90(move_angle);
            }

            // The array is one slot longer so the 90-degree step can go first, followed by the
            // remaining steps.
            EnemyTurnInfo[] vs2 = new EnemyTurnInfo[1 + vs1.Length];
            vs1.CopyTo(vs2, 1);
            vs2[0] = new EnemyTurnInfo(remain_angle, false);

            return vs2;
        }
    }
}
