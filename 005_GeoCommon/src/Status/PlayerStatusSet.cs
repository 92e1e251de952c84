namespace Geo.Common
{
    /// <summary>
    /// A player's primary and secondary status with the handlers that fill the equipment
    /// (Addition) and the momentary (Volatile) parts of the secondary status on each refresh.
    /// </summary>
    public class PlayerStatusSet
    {
        public enum RefreshType
        {
            /// <summary>Only the Volatile part, for one attack.</summary>
            Battle = 0,
            /// <summary>Base from level and points, Addition and Volatile parts.</summary>
            Temporary,
            /// <summary>Base from level and points, Addition and Volatile parts.</summary>
            REFRESH_STATUS,
        }

        /// <summary>
        /// Writes one part of _secondary from _primary and _condition.
        /// </summary>
        public delegate void StatusEvent(PlayerPrimaryStatus _primary, PlayerSecondaryStatus _secondary, VolatileCondition _condition);

        private StatusEvent equip_status_event;
        private StatusEvent volatile_status_event;

        public PlayerPrimaryStatus Primary { get; private set; }
        public PlayerSecondaryStatus Secondary { get; private set; }
        /// <summary>
        /// The condition of the last refresh.
        /// </summary>
        public VolatileCondition Condition { get; private set; }

        public PlayerStatusSet()
        {
            this.Primary = new PlayerPrimaryStatus();
            this.Secondary = new PlayerSecondaryStatus();
            this.Condition = new VolatileCondition();
        }

        public void BindEquipStatusEvent(StatusEvent _event)
        {
            this.equip_status_event = _event;
        }

        public void BindVolatileStatusEvent(StatusEvent _event)
        {
            this.volatile_status_event = _event;
        }

        /// <summary>
        /// Clears the parts _type names and has the bound handlers write them again for
        /// _condition. Other than Battle, it first adds what _level and the primary points give to
        /// the Base part, which holds them from then on: the client refreshes so once per status it
        /// builds.
        /// </summary>
        public void Refresh(RefreshType _type, VolatileCondition _condition, int _level)
        {
            this.Condition = _condition;
            if (_type != RefreshType.Battle)
            {
                this.Secondary.CalculateFromLevel(_level);
                this.Secondary.CalculateFromPrimary(this.Primary, StatusCategory.Base);
                this.Secondary.Clear(StatusCategory.Addition);
                if (this.equip_status_event != null)
                {
                    this.equip_status_event(this.Primary, this.Secondary, _condition);
                }
            }

            this.Secondary.Clear(StatusCategory.Volatile);
            if (this.volatile_status_event != null)
            {
                this.volatile_status_event(this.Primary, this.Secondary, _condition);
            }
        }
    }
}
