/*
 * Holds a player's derived combat and utility values as a tree of parameter objects registered in
 * a StatusContainer. Grouped values such as melee and gun modifiers, damage rates, resistances,
 * oracle costs and enemy hate live in nested containers. The default constructor builds every
 * parameter with its starting value, and the copy constructor rebuilds the same tree from another
 * instance by cloning each member and registering the clone. CalculateFromPrimary adds
 * StatusCalculator increases derived from a PlayerPrimaryStatus into one StatusCategory, and
 * CalculateFromLevel adds level-based increases into the Base category. Both methods add onto
 * current values, so repeated calls stack instead of replacing earlier results.
 */
using Geo.Common.Player;
namespace Geo.Common
{
    /// <summary>
    /// Every public property exposes one registered parameter object and has a private setter,
    /// which only the two constructors call. Callers can change the values held inside a parameter
    /// through its indexer, but they cannot replace the parameter object itself.
    /// </summary>
    public class PlayerSecondaryStatus : StatusContainer
    {
        //幸運ステータス影響倍率
        public const float LuckRatio = 0.05f;

        //基本クリティカル倍率（これに属性倍率などがかかる）
        public const float DefaultCriticalDamageRate = 1.0f;
        /// <summary>
        /// Backing fields for the properties below. Each is assigned exactly once, in a
        /// constructor, to whatever Add returned for it. None of them is set anywhere else in this
        /// class.
        /// </summary>
        private IntParameter maxHitPoint;
        private IntParameter maxOraclePoint;
        private IntParameter maxStamina;
        private IntParameter autoHealHitPoint;
        private IntParameter autoHealOraclePoint;
        private IntParameter autoHealStamina;
        private IntParameter meleeAttackPower;
        private IntParameter gunsAttackPower;
        private IntParameter eatAttackPower;
        /// <summary>
        /// These fields, together with opCost and enemyHate, hold the nested StatusContainer
        /// subclasses defined at the end of this class. Each of those groups several parameters of
        /// its own and can clone itself.
        /// </summary>
        private PlayerSecondaryStatus.MeleeAttackStatus melee;
        private PlayerSecondaryStatus.GunAttackStatus gun;
        private PlayerSecondaryStatus.AttackDamageRate damageRate;
        private PlayerSecondaryStatus.ResistanceStatus resistance;
        private FloatParameter criticalHitRate;
        private IntParameter maxBurstPoint;
        private PlayerSecondaryStatus.OraclePointCost opCost;
        /// <summary>
        /// A two-part float parameter. It is built with false as its third argument, unlike every
        /// other dual parameter created in this class.
        /// </summary>
        private DualFloatParameter motionMagnification;
        private IntParameter reduceBurstPointDecrease;
        private IntParameter predatorUnitDamageCorrect;
        private FloatParameter itemDropRate;
        private FloatParameter expRate;
        private FloatParameter deathPenaltyReduceRate;
        /// <summary>
        /// DefenseStatus is not one of the nested types below. This class only constructs it,
        /// clones it and registers it.
        /// </summary>
        private DefenseStatus defense;
        private FloatParameter criticalDamageRate;
        /// <summary>
        /// The two hit-heal oracle values use the two-part integer parameter. The matching
        /// hit-point heals are plain single IntParameters.
        /// </summary>
        private DualIntParameter meleeHitHealOraclePoint;
        private IntParameter meleeHitHealHitPoint;
        private DualIntParameter eatHitHealOraclePoint;
        private IntParameter eatHitHealHitPoint;
        private FloatParameter knockDownDamageRate;
        private FloatParameter elementDamageRate;
        private PlayerSecondaryStatus.EnemyHateStatus enemyHate;
        private DualFloatParameter linkAidSpeed;
        private IntParameter meleeAttackLevelCorrect;
        private IntParameter gunsAttackLevelCorrect;
        private IntParameter receiveDamageLevelCorrect;
        private IntParameter attackHitHealStamina;

        #region Property
        //体力最大値
        public IntParameter MaxHitPoint
        {
            get => this.maxHitPoint;
            // Same private-setter pattern as every property in this region; only the constructors
            // assign.
            private set => this.maxHitPoint = value;
        }

        //オラクル最大値
        public IntParameter MaxOraclePoint
        {
            get => this.maxOraclePoint;
            private set => this.maxOraclePoint = value;
        }

        //スタミナ最大値
        public IntParameter MaxStamina
        {
            get => this.maxStamina;
            private set => this.maxStamina = value;
        }

        //自動回復HP
        public IntParameter AutoHealHitPoint
        {
            get => this.autoHealHitPoint;
            private set => this.autoHealHitPoint = value;
        }

        //自動回復OP
        public IntParameter AutoHealOraclePoint
        {
            get => this.autoHealOraclePoint;
            private set => this.autoHealOraclePoint = value;
        }

        //自動回復スタミナ
        public IntParameter AutoHealStamina
        {
            get => this.autoHealStamina;
            private set => this.autoHealStamina = value;
        }

        //接近攻撃力
        public IntParameter MeleeAttackPower
        {
            get => this.meleeAttackPower;
            private set => this.meleeAttackPower = value;
        }

        //銃剣攻撃力
        public IntParameter GunsAttackPower
        {
            get => this.gunsAttackPower;
            private set => this.gunsAttackPower = value;
        }

        //補食攻撃力
        public IntParameter EatAttackPower
        {
            get => this.eatAttackPower;
            private set => this.eatAttackPower = value;
        }

        //近接補正
        public MeleeAttackStatus Melee
        {
            get => this.melee;
            private set => this.melee = value;
        }

        //補正
        public GunAttackStatus Gun
        {
            get => this.gun;
            private set => this.gun = value;
        }

        //属性攻撃補正
        public AttackDamageRate DamageRate
        {
            get => this.damageRate;
            private set => this.damageRate = value;
        }

        //属性耐性補正
        public ResistanceStatus Resistance
        {
            get => this.resistance;
            private set => this.resistance = value;
        }

        //クリティカル率
        public FloatParameter CriticalHitRate
        {
            get => this.criticalHitRate;
            private set => this.criticalHitRate = value;
        }

        //最大バーストポイント
        public IntParameter MaxBurstPoint
        {
            get => this.maxBurstPoint;
            private set => this.maxBurstPoint = value;
        }

        //OPコスト減少（行動ごとにきめうちで減らす数）
        public PlayerSecondaryStatus.OraclePointCost OpCost
        {
            // Returns the nested container whose four members are the per-action dual cost
            // parameters: melee, guns, evasion and specific.
            get => this.opCost;
            private set => this.opCost = value;
        }

        //モーション倍率（格闘攻撃力、射撃攻撃力）
        public DualFloatParameter MotionMagnification
        {
            get => this.motionMagnification;
            private set => this.motionMagnification = value;
        }

        //バースト減少数(20が最大)
        public IntParameter ReduceBurstPointDecrease
        {
            // Starts at 0 and is built with the same four-argument constructor form as
            // MaxBurstPoint.
            get => this.reduceBurstPointDecrease;
            private set => this.reduceBurstPointDecrease = value;
        }

        //寄生して召喚した魔獣が与えるダメージが与ダメージの何％になるか
        public IntParameter PredatorUnitDamageCorrect
        {
            get => this.predatorUnitDamageCorrect;
            private set => this.predatorUnitDamageCorrect = value;
        }

        //アイテムの入手率(1で100％)
        public FloatParameter ItemDropRate
        {
            get => this.itemDropRate;
            private set => this.itemDropRate = value;
        }

        //経験値獲得倍率(1で100%)
        public FloatParameter ExpRate
        {
            get => this.expRate;
            private set => this.expRate = value;
        }

        //死亡時の経験値ペナルティーをX％カットしたパーセンテージ(1で100%)
        public FloatParameter DeathPenaltyReduceRate
        {
            get => this.deathPenaltyReduceRate;
            private set => this.deathPenaltyReduceRate = value;
        }

        //デバフ耐性
        public DefenseStatus Defense
        {
            get => this.defense;
            private set => this.defense = value;
        }

        //クリティカル発生時の追加ダメージ
        public FloatParameter CriticalDamageRate
        {
            get => this.criticalDamageRate;
            private set => this.criticalDamageRate = value;
        }

        //接近攻撃命中時のオラクル回復量
        public DualIntParameter MeleeHitHealOraclePoint
        {
            get => this.meleeHitHealOraclePoint;
            private set => this.meleeHitHealOraclePoint = value;
        }

        //攻撃命中時のHP回復量
        public IntParameter MeleeHitHealHitPoint
        {
            get => this.meleeHitHealHitPoint;
            private set => this.meleeHitHealHitPoint = value;
        }

        //補食命中時のオラクル回復量
        public DualIntParameter EatHitHealOraclePoint
        {
            get => this.eatHitHealOraclePoint;
            private set => this.eatHitHealOraclePoint = value;
        }

        //攻撃命中時のHP回復量
        public IntParameter EatHitHealHitPoint
        {
            get => this.eatHitHealHitPoint;
            private set => this.eatHitHealHitPoint = value;
        }

        //ダウンに与えるダメージ倍率
        public FloatParameter KnockDownDamageRate
        {
            get => this.knockDownDamageRate;
            private set => this.knockDownDamageRate = value;
        }

        //属性値
        public FloatParameter ElementDamageRate
        {
            get => this.elementDamageRate;
            private set => this.elementDamageRate = value;
        }

        //敵の狙われやすさ
        public PlayerSecondaryStatus.EnemyHateStatus EnemyHate {
            get {
                // Block-bodied rather than expression-bodied, but it behaves exactly like the
                // other properties: a plain read and a private write.
                return this.enemyHate;
            }
            private set {
                this.enemyHate = value;
            }
        }
            
        //リンクエイド速度
        public DualFloatParameter LinkAidSpeed
        {
            get => this.linkAidSpeed;
            private set => this.linkAidSpeed = value;
        }

        //接近攻撃レベル補正
        public IntParameter MeleeAttackLevelCorrect
        {
            get => this.meleeAttackLevelCorrect;
            private set => this.meleeAttackLevelCorrect = value;
        }

        /// <summary>
        /// Built, like the other two level-correct parameters, with the parameterless IntParameter
        /// constructor. Nothing in this class writes to it after construction.
        /// </summary>
        public IntParameter GunsAttackLevelCorrect
        {
            get => this.gunsAttackLevelCorrect;
            private set => this.gunsAttackLevelCorrect = value;
        }

        //被ダメージレベル補正
        public IntParameter ReceiveDamageLevelCorrect
        {
            get => this.receiveDamageLevelCorrect;
            private set => this.receiveDamageLevelCorrect = value;
        }

        //攻撃命中時のスタミナ回復量
        public IntParameter AttackHitHealStamina
        {
            get => this.attackHitHealStamina;
            private set => this.attackHitHealStamina = value;
        }
        #endregion Property
        #region Constructor
        /// <summary>
        /// 通常コンストラクタ
        /// </summary>
        public PlayerSecondaryStatus()
        {
            // Each parameter is created with its starting value and registered through Add in this
            // sequence. A new parameter needs both an Add here and a Clone-and-Add line in the
            // copy constructor; otherwise its property stays null on copied instances.
            this.MaxHitPoint = this.Add(new IntParameter(100));
            this.MaxOraclePoint = this.Add(new IntParameter(100));
            // Stamina uses a larger scale than the other pools: a maximum of 10000 against an
            // auto-heal of 100, while hit and oracle points start at 100 with an auto-heal of 1.
            this.MaxStamina = this.Add(new IntParameter(10000));
            this.AutoHealHitPoint = this.Add(new IntParameter(1));
            this.AutoHealOraclePoint = this.Add(new IntParameter(1));
            this.AutoHealStamina = this.Add(new IntParameter(100));
            this.MeleeAttackPower = this.Add(new IntParameter(100));
            this.GunsAttackPower = this.Add(new IntParameter(100));
            this.EatAttackPower = this.Add(new IntParameter(100));
            // Starts at 0.0f. In this class, the only thing that raises it is the Luck-based
            // increase in CalculateFromPrimary.
            this.CriticalHitRate = this.Add(new FloatParameter(0.0f));
            this.DamageRate = this.Add(new AttackDamageRate());
            // Uses the four-argument IntParameter constructor, whose first argument is 1000 here.
            // The only other parameter built this way is ReduceBurstPointDecrease on the next
            // line.
            this.MaxBurstPoint = this.Add(new IntParameter(1000, 0, 0, 1500));
            this.ReduceBurstPointDecrease = this.Add(new IntParameter(0, 0, 0, 20));
            // From here on, many parameters are built with the parameterless constructor and get
            // no starting value from this class.
            this.PredatorUnitDamageCorrect = this.Add(new IntParameter());
            // These three rates start at 0.0f and are raised only by the Luck-based lines in
            // CalculateFromPrimary.
            this.ItemDropRate = this.Add(new FloatParameter(0.0f));
            this.ExpRate = this.Add(new FloatParameter(0.0f));
            this.DeathPenaltyReduceRate = this.Add(new FloatParameter(0.0f));
            this.OpCost = this.Add(new OraclePointCost());
            this.Defense = this.Add(new DefenseStatus());
            this.Melee = this.Add(new MeleeAttackStatus());
            this.Gun = this.Add(new GunAttackStatus());
            this.Resistance = this.Add(new ResistanceStatus());
            // Seeded from the class constant DefaultCriticalDamageRate (1.0f). The other float
            // rates in this constructor start at 0.0f or use the parameterless form.
            this.CriticalDamageRate = this.Add(new FloatParameter(DefaultCriticalDamageRate));
            // Each two-part parameter gets two fresh IntParameter halves, so the melee and eat
            // heal parameters do not share their halves.
            this.MeleeHitHealOraclePoint = this.Add(new DualIntParameter(new IntParameter(), new IntParameter(), true));
            this.MeleeHitHealHitPoint = this.Add(new IntParameter());
            this.EatHitHealOraclePoint = this.Add(new DualIntParameter(new IntParameter(), new IntParameter(), true));
            this.EatHitHealHitPoint = this.Add(new IntParameter());
            this.KnockDownDamageRate = this.Add(new FloatParameter());
            this.ElementDamageRate = this.Add(new FloatParameter());
            this.AttackHitHealStamina = this.Add(new IntParameter());
            // The only dual parameter here passed false as its third argument; LinkAidSpeed below,
            // for example, passes true.
            this.MotionMagnification = this.Add(new DualFloatParameter(new FloatParameter(), new FloatParameter(), false));
            // These calls omit "this." but go through the same inherited Add as the lines above.
            this.EnemyHate = Add(new EnemyHateStatus());
            this.LinkAidSpeed = Add(new DualFloatParameter(new FloatParameter(), new FloatParameter(), true));
            this.MeleeAttackLevelCorrect = Add(new IntParameter());
            this.GunsAttackLevelCorrect = Add(new IntParameter());
            this.ReceiveDamageLevelCorrect = Add(new IntParameter());
        }

        /// <summary>
        /// 複製用コンストラクタ
        /// </summary>
        /// <param name="_original">コピー元</param>
        public PlayerSecondaryStatus(PlayerSecondaryStatus _original)
        {
            // Each member of the source is duplicated through its own Clone method, and the result
            // is registered in this container. No object taken directly from the source is
            // registered here. A null _original throws NullReferenceException on this first
            // dereference.
            this.MaxHitPoint = Add(_original.MaxHitPoint.Clone());
            this.MaxOraclePoint = Add(_original.MaxOraclePoint.Clone());
            this.MaxStamina = Add(_original.MaxStamina.Clone());
            this.AutoHealHitPoint = Add(_original.AutoHealHitPoint.Clone());
            this.AutoHealOraclePoint = Add(_original.AutoHealOraclePoint.Clone());
            this.AutoHealStamina = Add(_original.AutoHealStamina.Clone());
            this.MeleeAttackPower = Add(_original.MeleeAttackPower.Clone());
            this.GunsAttackPower = Add(_original.GunsAttackPower.Clone());
            this.EatAttackPower = Add(_original.EatAttackPower.Clone());
            this.CriticalHitRate = Add(_original.CriticalHitRate.Clone());
            this.DamageRate = Add(_original.DamageRate.Clone());
            this.MaxBurstPoint = Add(_original.MaxBurstPoint.Clone());
            this.ReduceBurstPointDecrease = Add(_original.ReduceBurstPointDecrease.Clone());
            this.PredatorUnitDamageCorrect = Add(_original.PredatorUnitDamageCorrect.Clone());
            this.ItemDropRate = Add(_original.ItemDropRate.Clone());
            this.ExpRate = Add(_original.ExpRate.Clone());
            this.DeathPenaltyReduceRate = Add(_original.DeathPenaltyReduceRate.Clone());
            // DefenseStatus supplies its own Clone. The nested types in this class each implement
            // Clone by calling their copy constructor.
            this.Defense = Add(_original.Defense.Clone());
            this.Melee = Add(_original.Melee.Clone());
            this.Gun = Add(_original.Gun.Clone());
            this.Resistance = Add(_original.Resistance.Clone());
            this.CriticalDamageRate = Add(_original.CriticalDamageRate.Clone());
            this.OpCost = Add(_original.OpCost.Clone());
            this.MeleeHitHealOraclePoint=Add(_original.MeleeHitHealOraclePoint.Clone());
            this.MeleeHitHealHitPoint=Add(_original.MeleeHitHealHitPoint.Clone());
            this.EatHitHealOraclePoint=Add(_original.EatHitHealOraclePoint.Clone());
            this.EatHitHealHitPoint=Add(_original.EatHitHealHitPoint.Clone());
            this.KnockDownDamageRate = Add(_original.KnockDownDamageRate.Clone());
            this.ElementDamageRate = Add(_original.ElementDamageRate.Clone());
            this.AttackHitHealStamina = Add(_original.AttackHitHealStamina.Clone());
            // Dual parameters are cloned as whole objects here. The copy constructor does not
            // rebuild their halves, unlike the default constructor.
            this.MotionMagnification = Add(_original.MotionMagnification.Clone());
            this.EnemyHate = Add(_original.EnemyHate.Clone());
            this.LinkAidSpeed = Add(_original.LinkAidSpeed.Clone());
            this.MeleeAttackLevelCorrect = Add(_original.MeleeAttackLevelCorrect.Clone());
            this.GunsAttackLevelCorrect = Add(_original.GunsAttackLevelCorrect.Clone());
            this.ReceiveDamageLevelCorrect = Add(_original.ReceiveDamageLevelCorrect.Clone());
        }

        /// <summary>
        /// 基礎能力値から算出
        /// </summary>
        /// <param name="_category">算出する区分</param>
        /// <param name="_primary">基礎能力値</param>
        public void CalculateFromPrimary(PlayerPrimaryStatus _primary, StatusCategory _category)
        {
            // Reads each primary stat only in _category and writes only in _category, leaving
            // other categories untouched. Each line adds the calculator's increase to the current
            // value, so calling this twice for the same category adds the increase twice. Vitality
            // feeds this line.
            this.MaxHitPoint[_category] = this.MaxHitPoint[_category] + StatusCalculator.CalcIncreaseMaxHp(_primary.Vitality[_category]);
            // Mind drives the oracle maximum here, and also AutoHealOraclePoint and EatAttackPower
            // below.
            this.MaxOraclePoint[_category] = this.MaxOraclePoint[_category] + StatusCalculator.CalcIncreaseMaxOp(_primary.Mind[_category]);
            this.MaxStamina[_category] = this.MaxStamina[_category];
            // Vitality is used three times in this method, for hit-point regeneration, stamina
            // regeneration and, through Resistance, the six status-recovery rates.
            this.AutoHealHitPoint[_category] = this.AutoHealHitPoint[_category] + StatusCalculator.CalcIncreaseHealHp(_primary.Vitality[_category]);
            this.AutoHealOraclePoint[_category] = this.AutoHealOraclePoint[_category] + StatusCalculator.CalcIncreaseHealOp(_primary.Mind[_category]);
            this.AutoHealStamina[_category] = this.AutoHealStamina[_category] + StatusCalculator.CalcIncreaseHealStamina(_primary.Vitality[_category]);
            // Each attack power uses its own primary stat: Power for melee, Technique for guns and
            // Mind for eat.
            this.MeleeAttackPower[_category] = this.MeleeAttackPower[_category] + StatusCalculator.CalcIncreaseMeleePower(_primary.Power[_category]);
            this.GunsAttackPower[_category] = this.GunsAttackPower[_category] + StatusCalculator.CalcIncreaseGunPower(_primary.Technique[_category]);
            this.EatAttackPower[_category] = this.EatAttackPower[_category] + StatusCalculator.CalcIncreaseEatPower(_primary.Mind[_category]);
            // Luck feeds four values in this method: critical hit rate, item drop rate, experience
            // rate and death-penalty reduction.
            this.CriticalHitRate[_category] = this.CriticalHitRate[_category] + StatusCalculator.CalcIncreaseCriticalHitRate(_primary.Luck[_category]);
            // Delegates the resistance group with the same primary status and category. Only its
            // six heal members change; the six accumulation values keep their current values.
            this.Resistance.ApplyFromPrimary(_primary, _category);

            // These three Luck-based rates are float parameters. Their increases come from
            // separate StatusCalculator methods, even though all three read the same Luck value.
            this.ItemDropRate[_category] = this.ItemDropRate[_category] + StatusCalculator.CalcIncreaseItemDropRate(_primary.Luck[_category]);
            this.ExpRate[_category] = this.ExpRate[_category] + StatusCalculator.CalcIncreaseExpRate(_primary.Luck[_category]);
            this.DeathPenaltyReduceRate[_category] = this.DeathPenaltyReduceRate[_category] + StatusCalculator.CalcIncreaseDeathPenaltyReduceRate(_primary.Luck[_category]);
        }

        /// <summary>
        /// 現在レベルから算出
        /// </summary>
        /// <param name="currentLevel">現在レベル</param>
        public void CalculateFromLevel(int currentLevel)
        {
            {
                // Each braced block takes a local reference to one parameter and adds to its Base
                // entry. IntParameter must be a reference type for the indexer assignments through
                // properties in CalculateFromPrimary to compile, so writing through the local
                // changes the registered object. Only StatusCategory.Base is touched.
                IntParameter parameter = this.MaxHitPoint;
                // Adds the level itself. For example, currentLevel 10 raises Base by 10, and
                // calling the method again with 10 raises it by another 10.
                parameter[StatusCategory.Base] = parameter[StatusCategory.Base] + currentLevel;
            }
            {
                IntParameter parameter = this.MaxOraclePoint;
                // Adds half the level, truncated toward zero by the int cast. Level 7 gives
                // (int)3.5 = 3, and level 1 gives 0, so odd levels lose their half point.
                parameter[StatusCategory.Base] = parameter[StatusCategory.Base] + (int)(currentLevel * 0.5f);
            }
            {
                // Melee, gun and eat attack power each gain the full level in Base. For example,
                // level 10 adds 10 to each of the three.
                IntParameter parameter = this.MeleeAttackPower;
                parameter[StatusCategory.Base] = parameter[StatusCategory.Base] + currentLevel;
            }
            {
                IntParameter parameter = this.GunsAttackPower;
                parameter[StatusCategory.Base] = parameter[StatusCategory.Base] + currentLevel;
            }
            {
                IntParameter parameter = this.EatAttackPower;
                parameter[StatusCategory.Base] = parameter[StatusCategory.Base] + currentLevel;
            }
        }
        #endregion Constructor

        #region Type

        //接近攻撃ステータス
        public class MeleeAttackStatus : StatusContainer
        {
            /// <summary>
            /// Eleven integer modifiers for melee attacks, all built with the parameterless
            /// constructor and not written anywhere in this class after construction.
            /// </summary>
            public readonly IntParameter Sunder;
            public readonly IntParameter Crush;
            public readonly IntParameter Pierce;
            public readonly IntParameter Fire;
            public readonly IntParameter Ice;
            public readonly IntParameter Thunder;
            public readonly IntParameter God;
            public readonly IntParameter Venom;
            public readonly IntParameter Hold;
            public readonly IntParameter Silence;
            public readonly IntParameter DefenseDown;

            //コンストラクタ
            public MeleeAttackStatus()
            {
                // Adds the members in declaration order. The copy constructor below uses the same
                // order.
                this.Sunder = this.Add(new IntParameter());
                this.Crush = this.Add(new IntParameter());
                this.Pierce = this.Add(new IntParameter());
                this.Fire = this.Add(new IntParameter());
                this.Ice = this.Add(new IntParameter());
                this.Thunder = this.Add(new IntParameter());
                this.God = this.Add(new IntParameter());
                this.Venom = this.Add(new IntParameter());
                this.Hold = this.Add(new IntParameter());
                this.Silence = this.Add(new IntParameter());
                this.DefenseDown = this.Add(new IntParameter());
            }

            /// <summary>
            /// 複製用コンストラクタ
            /// </summary>
            /// <param name="_original">コピー元</param>
            public MeleeAttackStatus(MeleeAttackStatus _original)
            {
                // Clones each member of the source and registers the clone. A null _original
                // throws on this first line.
                this.Sunder = this.Add(_original.Sunder.Clone());
                this.Crush = this.Add(_original.Crush.Clone());
                this.Pierce = this.Add(_original.Pierce.Clone());
                this.Fire = this.Add(_original.Fire.Clone());
                this.Ice = this.Add(_original.Ice.Clone());
                this.Thunder = this.Add(_original.Thunder.Clone());
                this.God = this.Add(_original.God.Clone());
                this.Venom = this.Add(_original.Venom.Clone());
                this.Hold = this.Add(_original.Hold.Clone());
                this.Silence = this.Add(_original.Silence.Clone());
                this.DefenseDown = this.Add(_original.DefenseDown.Clone());
            }

            //複製
            internal MeleeAttackStatus Clone()
            {
                // Internal, so only code in the same assembly can duplicate this group. The
                // parent's copy constructor calls it through Melee.Clone().
                return new MeleeAttackStatus(this);
            }

        }

        //銃剣攻撃ステータス
        public class GunAttackStatus : StatusContainer
        {
            /// <summary>
            /// Unlike the melee group there is no Sunder member. The last four status effects use
            /// two-part parameters instead of single ones.
            /// </summary>
            public readonly IntParameter Crush;
            public readonly IntParameter Pierce;
            public readonly IntParameter Fire;
            public readonly IntParameter Ice;
            public readonly IntParameter Thunder;
            public readonly IntParameter God;
            public readonly IntParameter BadStatus;
            public readonly IntParameter Heal;
            public readonly DualIntParameter Venom;
            public readonly DualIntParameter Hold;
            public readonly DualIntParameter Silence;
            public readonly DualIntParameter DefenseDown;

        public GunAttackStatus()
            {
                this.Crush = this.Add(new IntParameter());
                this.Pierce = this.Add(new IntParameter());
                this.Fire = this.Add(new IntParameter());
                this.Ice = this.Add(new IntParameter());
                this.Thunder = this.Add(new IntParameter());
                this.God = this.Add(new IntParameter());
                // Heal is registered before BadStatus, which is the reverse of the field
                // declaration order. The copy constructor uses the same order as this constructor.
                this.Heal = this.Add(new IntParameter());
                this.BadStatus = this.Add(new IntParameter());
                // Each dual status effect is built from two fresh IntParameter halves with true as
                // the third argument.
                this.Venom = this.Add(new DualIntParameter(new IntParameter(), new IntParameter(), true));
                this.Hold = this.Add(new DualIntParameter(new IntParameter(), new IntParameter(), true));
                this.Silence = this.Add(new DualIntParameter(new IntParameter(), new IntParameter(), true));
                this.DefenseDown = this.Add(new DualIntParameter(new IntParameter(), new IntParameter(), true));
            }

            /// <summary>
            /// 複製用コンストラクタ
            /// </summary>
            /// <param name="_original">コピー元</param>
            public GunAttackStatus(GunAttackStatus _original)
            {
                // Clones every member, including the four dual ones, and registers the clones in
                // the same order as the default constructor.
                this.Crush = this.Add(_original.Crush.Clone());
                this.Pierce = this.Add(_original.Pierce.Clone());
                this.Fire = this.Add(_original.Fire.Clone());
                this.Ice = this.Add(_original.Ice.Clone());
                this.Thunder = this.Add(_original.Thunder.Clone());
                this.God = this.Add(_original.God.Clone());
                this.Heal = this.Add(_original.Heal.Clone());
                this.BadStatus = this.Add(_original.BadStatus.Clone());
                this.Venom = this.Add(_original.Venom.Clone());
                this.Hold = this.Add(_original.Hold.Clone());
                this.Silence = this.Add(_original.Silence.Clone());
                this.DefenseDown = this.Add(_original.DefenseDown.Clone());
            }

            //複製
            internal GunAttackStatus Clone()
            {
                // Called from the parent's copy constructor via Gun.Clone().
                return new GunAttackStatus(this);
            }

        }

        //属性攻撃の補正値
        public class AttackDamageRate : StatusContainer
        {
            /// <summary>
            /// Float damage rates: a Base entry plus one per damage type (Sunder, Crush, Pierce,
            /// Fire, Ice, Thunder, God). All are built with the parameterless constructor.
            /// </summary>
            public readonly FloatParameter Base;
            public readonly FloatParameter Sunder;
            public readonly FloatParameter Crush;
            public readonly FloatParameter Pierce;
            public readonly FloatParameter Fire;
            public readonly FloatParameter Ice;
            public readonly FloatParameter Thunder;
            public readonly FloatParameter God;
            

            //コンストラクタ
            public AttackDamageRate()
            {
                this.Base = this.Add(new FloatParameter());
                this.Sunder = this.Add(new FloatParameter());
                this.Crush = this.Add(new FloatParameter());
                this.Pierce = this.Add(new FloatParameter());
                this.Fire = this.Add(new FloatParameter());
                this.Ice = this.Add(new FloatParameter());
                this.Thunder = this.Add(new FloatParameter());
                this.God = this.Add(new FloatParameter());
                
            }

            /// <summary>
            /// 複製用コンストラクタ
            /// </summary>
            /// <param name="_original">コピー元</param>
            public AttackDamageRate(AttackDamageRate _original)
            {
                // Same member order as the default constructor. A null _original throws here.
                this.Base = this.Add(_original.Base.Clone());
                this.Sunder = this.Add(_original.Sunder.Clone());
                this.Crush = this.Add(_original.Crush.Clone());
                this.Pierce = this.Add(_original.Pierce.Clone());
                this.Fire = this.Add(_original.Fire.Clone());
                this.Ice = this.Add(_original.Ice.Clone());
                this.Thunder = this.Add(_original.Thunder.Clone());
                this.God = this.Add(_original.God.Clone());
            }

            //複製
            internal AttackDamageRate Clone()
            {
                // Used by the parent's copy constructor through DamageRate.Clone().
                return new AttackDamageRate(this);
            }
        }

        //状態異常蓄積値の補正値
        public class ResistanceStatus : StatusContainer
        {
            /// <summary>
            /// Six accumulation parameters and a matching heal parameter for each of them. Only the
            /// heal parameters are changed by ApplyFromPrimary.
            /// </summary>
            public readonly IntParameter Venom;
            public readonly IntParameter DeadlyVenom;
            public readonly IntParameter Jamming;
            public readonly IntParameter Stun;
            public readonly IntParameter Leak;
            public readonly IntParameter FatalLeak;
            public readonly IntParameter VenomHeal;
            public readonly IntParameter DeadlyVenomHeal;
            public readonly IntParameter JammingHeal;
            public readonly IntParameter StunHeal;
            public readonly IntParameter LeakHeal;
            public readonly IntParameter FatalLeakHeal;
            

            //コンストラクタ
            public ResistanceStatus()
            {
                // One template seeded with 100 is cloned once per accumulation field. Each field
                // receives the result of its own Clone call, and the template itself is never
                // registered.
                var resistance = new IntParameter(100);
                this.Venom = this.Add(resistance.Clone());
                this.DeadlyVenom = this.Add(resistance.Clone());
                this.Jamming = this.Add(resistance.Clone());
                this.Stun = this.Add(resistance.Clone());
                this.Leak = this.Add(resistance.Clone());
                this.FatalLeak = this.Add(resistance.Clone());
                // A second template seeded with 1 serves the six heal fields in the same way: one
                // Clone call per field, with the template left unregistered.
                var healRate = new IntParameter(1);
                this.VenomHeal = this.Add(healRate.Clone());
                this.DeadlyVenomHeal = this.Add(healRate.Clone());
                this.JammingHeal = this.Add(healRate.Clone());
                this.StunHeal = this.Add(healRate.Clone());
                this.LeakHeal = this.Add(healRate.Clone());
                this.FatalLeakHeal = this.Add(healRate.Clone());
                
            }

            /// <summary>
            /// 複製用コンストラクタ
            /// </summary>
            /// <param name="_original">コピー元</param>
            public ResistanceStatus(ResistanceStatus _original)
            {
                // Copies the twelve members from the source in the same order as the default
                // constructor, cloning each before registering it.
                this.Venom = this.Add(_original.Venom.Clone());
                this.DeadlyVenom = this.Add(_original.DeadlyVenom.Clone());
                this.Jamming = this.Add(_original.Jamming.Clone());
                this.Stun = this.Add(_original.Stun.Clone());
                this.Leak = this.Add(_original.Leak.Clone());
                this.FatalLeak = this.Add(_original.FatalLeak.Clone());
                this.VenomHeal = this.Add(_original.VenomHeal.Clone());
                this.DeadlyVenomHeal = this.Add(_original.DeadlyVenomHeal.Clone());
                this.JammingHeal = this.Add(_original.JammingHeal.Clone());
                this.StunHeal = this.Add(_original.StunHeal.Clone());
                this.LeakHeal = this.Add(_original.LeakHeal.Clone());
                this.FatalLeakHeal = this.Add(_original.FatalLeakHeal.Clone());
            }

            //基礎能力値から算出
            //_category:算出する区分
            //_primary:基礎能力値
            internal void ApplyFromPrimary(PlayerPrimaryStatus _primary, StatusCategory _category)
            {
                // Adds the same Vitality-based increase, taken from one StatusCalculator method,
                // to every heal member in _category. If that method returns 2 for the given
                // vitality, each of the six heal values rises by 2, and calling again adds another
                // 2.
                this.VenomHeal[_category] = this.VenomHeal[_category] + StatusCalculator.CalcIncreaseHealBuffResistance(_primary.Vitality[_category]);
                this.DeadlyVenomHeal[_category] = this.DeadlyVenomHeal[_category] + StatusCalculator.CalcIncreaseHealBuffResistance(_primary.Vitality[_category]);
                this.JammingHeal[_category] = this.JammingHeal[_category] + StatusCalculator.CalcIncreaseHealBuffResistance(_primary.Vitality[_category]);
                this.StunHeal[_category] = this.StunHeal[_category] + StatusCalculator.CalcIncreaseHealBuffResistance(_primary.Vitality[_category]);
                this.LeakHeal[_category] = this.LeakHeal[_category] + StatusCalculator.CalcIncreaseHealBuffResistance(_primary.Vitality[_category]);
                this.FatalLeakHeal[_category] = this.FatalLeakHeal[_category] + StatusCalculator.CalcIncreaseHealBuffResistance(_primary.Vitality[_category]);
            }

            //複製
            internal ResistanceStatus Clone()
            {
                // Used by the parent's copy constructor through Resistance.Clone().
                return new ResistanceStatus(this);
            }
        }

        //オラクル消費コストのパラメータ
        public class OraclePointCost : StatusContainer
        {
            /// <summary>
            /// Four two-part cost parameters, one each for melee, guns, evasion and specific
            /// actions.
            /// </summary>
            public readonly DualIntParameter Melee;
            public readonly DualIntParameter Guns;
            public readonly DualIntParameter Evasion;
            public readonly DualIntParameter Specific;

            public OraclePointCost()
            {
                // Template for the four members. Each member gets its own Clone of it, and the
                // template itself is never registered.
                var param = new DualIntParameter(new IntParameter(), new IntParameter(), true);
                this.Melee = this.Add(param.Clone());
                this.Guns = this.Add(param.Clone());
                this.Evasion = this.Add(param.Clone());
                this.Specific = this.Add(param.Clone());
            }

            /// <summary>
            /// 複製用コンストラクタ
            /// </summary>
            /// <param name="_original">コピー元</param>
            public OraclePointCost(OraclePointCost _original)
            {
                // Clones and registers the four dual parameters in the same order as the default
                // constructor.
                this.Melee = this.Add(_original.Melee.Clone());
                this.Guns = this.Add(_original.Guns.Clone());
                this.Evasion = this.Add(_original.Evasion.Clone());
                this.Specific = this.Add(_original.Specific.Clone());
            }

            //複製
            internal OraclePointCost Clone()
            {
                // Used by the parent's copy constructor through OpCost.Clone().
                return new OraclePointCost(this);
            }
        }

        //敵の狙われやすさのパラメータ
        public class EnemyHateStatus : StatusContainer
        {
            /// <summary>
            /// Two two-part parameters, one for melee and one for guns.
            /// </summary>
            public readonly DualIntParameter Melee;
            public readonly DualIntParameter Guns;

            public EnemyHateStatus()
            {
                // Same template-and-clone pattern as OraclePointCost: built from two fresh halves
                // with true, cloned per member and never registered itself.
                var param = new DualIntParameter(new IntParameter(), new IntParameter(), true);
                this.Melee = Add(param.Clone());
                this.Guns = Add(param.Clone());
            }

            /// <summary>
            /// 複製用コンストラクタ
            /// </summary>
            /// <param name="_original">コピー元</param>
            public EnemyHateStatus(EnemyHateStatus _original)
            {
                // Clones both members from the source. A null _original throws on this line.
                this.Melee = Add(_original.Melee.Clone());
                this.Guns = Add(_original.Guns.Clone());
            }

            //複製
            internal EnemyHateStatus Clone()
            {
                // Used by the parent's copy constructor through EnemyHate.Clone().
                return new EnemyHateStatus(this);
            }
        }
        #endregion Type
    }
}
