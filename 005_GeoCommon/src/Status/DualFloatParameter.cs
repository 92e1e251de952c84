namespace Geo.Common
{
    /// <summary>
    /// A bonus on a value the caller supplies: Fixed is added as it is, Rate is a percentage of
    /// the supplied value. Built as a bonus only, Sum gives just the bonus; otherwise the supplied
    /// value plus the bonus.
    /// </summary>
    public class DualFloatParameter
    {
        public readonly FloatParameter Fixed;
        public readonly FloatParameter Rate;
        private readonly bool is_bonus_only;

        public DualFloatParameter(FloatParameter _fixed, FloatParameter _rate, bool _is_bonus_only)
        {
            this.Fixed = _fixed;
            this.Rate = _rate;
            this.is_bonus_only = _is_bonus_only;
        }

        /// <summary>
        /// For example Fixed 0.5 and Rate 10 on 2 give 0.7 as a bonus only, or 2.7.
        /// </summary>
        public float Sum(float _value)
        {
            float bonus = this.Fixed.Sum + _value * this.Rate.Sum * 0.01f;
            return this.is_bonus_only ? bonus : _value + bonus;
        }

        public void Clear(StatusCategory _category)
        {
            this.Fixed.Clear(_category);
            this.Rate.Clear(_category);
        }

        public DualFloatParameter Clone()
        {
            return new DualFloatParameter(this.Fixed.Clone(), this.Rate.Clone(), this.is_bonus_only);
        }
    }
}
