namespace Geo.Common
{
    /// <summary>
    /// Primary status: the six points a player distributes; the secondary status is derived from them.
    /// </summary>
    public class PlayerPrimaryStatus : StatusContainer
    {
        public readonly IntParameter Power;
        public readonly IntParameter Vitality;
        public readonly IntParameter Intelligence;
        public readonly IntParameter Mind;
        public readonly IntParameter Technique;
        public readonly IntParameter Luck;

        public PlayerPrimaryStatus()
        {
            this.Power = this.Add(new IntParameter());
            this.Vitality = this.Add(new IntParameter());
            this.Intelligence = this.Add(new IntParameter());
            this.Mind = this.Add(new IntParameter());
            this.Technique = this.Add(new IntParameter());
            this.Luck = this.Add(new IntParameter());
        }

        /// <summary>
        /// Sets the Base of power, vitality, intelligence, mind, technique and luck, in that order;
        /// a shorter array leaves the rest as they are.
        /// </summary>
        public void ApplyPoint(int[] _points)
        {
            IntParameter[] parameters = { this.Power, this.Vitality, this.Intelligence, this.Mind, this.Technique, this.Luck };
            for (int i = 0; i < parameters.Length && i < _points.Length; i++)
            {
                parameters[i][StatusCategory.Base] = _points[i];
            }
        }
    }
}
