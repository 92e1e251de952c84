using System;

namespace Geo.Common
{
    /// <summary>
    /// An int status value kept per StatusCategory; Sum is their total clamped to [min, max].
    /// </summary>
    public class IntParameter
    {
        private static readonly int CategoryCount = Enum.GetValues(typeof(StatusCategory)).Length;

        private readonly int[] values = new int[CategoryCount];
        private readonly int min;
        private readonly int max;

        /// <summary>
        /// _base and _addition are the first Base and Addition values.
        /// </summary>
        public IntParameter(int _base = 0, int _addition = 0, int _min = int.MinValue, int _max = int.MaxValue)
        {
            this.values[(int)StatusCategory.Base] = _base;
            this.values[(int)StatusCategory.Addition] = _addition;
            this.min = _min;
            this.max = _max;
        }

        public int this[StatusCategory _category]
        {
            get { return this.values[(int)_category]; }
            set { this.values[(int)_category] = value; }
        }

        public int Sum
        {
            get
            {
                long sum = 0;
                foreach (int value in this.values)
                {
                    sum += value;
                }
                return (int)Math.Min(Math.Max(sum, this.min), this.max);
            }
        }

        /// <summary>
        /// Sets one category back to 0.
        /// </summary>
        public void Clear(StatusCategory _category)
        {
            this.values[(int)_category] = 0;
        }

        public IntParameter Clone()
        {
            IntParameter clone = new IntParameter(0, 0, this.min, this.max);
            Array.Copy(this.values, clone.values, this.values.Length);
            return clone;
        }
    }
}
