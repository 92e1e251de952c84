namespace Geo.Common
{
    /// <summary>
    /// A bonus on a value the caller supplies: Fixed is added as it is, Rate is a percentage of
    /// the supplied value. Built as a bonus only, Sum gives just the bonus; otherwise the supplied
    /// value plus the bonus.
    /// </summary>
    public class DualIntParameter
    {
        public readonly IntParameter Fixed;
        public readonly IntParameter Rate;
        private readonly bool is_bonus_only;

        public DualIntParameter(IntParameter _fixed, IntParameter _rate, bool _is_bonus_only)
        {
            this.Fixed = _fixed;
            this.Rate = _rate;
            this.is_bonus_only = _is_bonus_only;
        }

        /// <summary>
        /// For example Fixed 5 and Rate 10 on 200 give 25 as a bonus only, or 225.
        /// </summary>
        public int Sum(int _value)
        {
            int bonus = this.Fixed.Sum + (int)(_value * (long)this.Rate.Sum / 100);
            return this.is_bonus_only ? bonus : _value + bonus;
        }

        public void Clear(StatusCategory _category)
        {
            this.Fixed.Clear(_category);
            this.Rate.Clear(_category);
        }

        public DualIntParameter Clone()
        {
            return new DualIntParameter(this.Fixed.Clone(), this.Rate.Clone(), this.is_bonus_only);
        }
    }
}
