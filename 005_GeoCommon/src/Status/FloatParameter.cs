using System;

namespace Geo.Common
{
    /// <summary>
    /// A float status value kept per StatusCategory; Sum is their total clamped to [min, max].
    /// </summary>
    public class FloatParameter
    {
        private static readonly int CategoryCount = Enum.GetValues(typeof(StatusCategory)).Length;

        private readonly float[] values = new float[CategoryCount];
        private readonly float min;
        private readonly float max;

        /// <summary>
        /// _base and _addition are the first Base and Addition values.
        /// </summary>
        public FloatParameter(float _base = 0f, float _addition = 0f, float _min = float.MinValue, float _max = float.MaxValue)
        {
            this.values[(int)StatusCategory.Base] = _base;
            this.values[(int)StatusCategory.Addition] = _addition;
            this.min = _min;
            this.max = _max;
        }

        public float this[StatusCategory _category]
        {
            get { return this.values[(int)_category]; }
            set { this.values[(int)_category] = value; }
        }

        public float Sum
        {
            get
            {
                float sum = 0f;
                foreach (float value in this.values)
                {
                    sum += value;
                }
                return Math.Min(Math.Max(sum, this.min), this.max);
            }
        }

        /// <summary>
        /// Sets one category back to 0.
        /// </summary>
        public void Clear(StatusCategory _category)
        {
            this.values[(int)_category] = 0f;
        }

        public FloatParameter Clone()
        {
            FloatParameter clone = new FloatParameter(0f, 0f, this.min, this.max);
            Array.Copy(this.values, clone.values, this.values.Length);
            return clone;
        }
    }
}
