using System.Collections.Generic;

namespace Geo.Common
{
    /// <summary>
    /// A group of status parameters. Each parameter (or nested group) is registered through Add,
    /// and Clear then reaches every registered one.
    /// </summary>
    public class StatusContainer
    {
        private readonly List<object> elements = new List<object>();

        /// <summary>
        /// Registers _element and returns it.
        /// </summary>
        protected T Add<T>(T _element) where T : class
        {
            this.elements.Add(_element);
            return _element;
        }

        /// <summary>
        /// Sets one category of every registered parameter back to 0.
        /// </summary>
        public void Clear(StatusCategory _category)
        {
            foreach (object element in this.elements)
            {
                if (element is IntParameter)
                    ((IntParameter)element).Clear(_category);
                else if (element is FloatParameter)
                    ((FloatParameter)element).Clear(_category);
                else if (element is DualIntParameter)
                    ((DualIntParameter)element).Clear(_category);
                else if (element is DualFloatParameter)
                    ((DualFloatParameter)element).Clear(_category);
                else if (element is StatusContainer)
                    ((StatusContainer)element).Clear(_category);
            }
        }
    }
}
