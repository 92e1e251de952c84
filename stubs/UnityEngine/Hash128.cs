// Stands in for the engine's UnityEngine.Hash128 (a 128-bit hash written as 32 hex digits).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Hash128 : IEquatable<Hash128>
    {
        private uint m_u32_0;
        private uint m_u32_1;
        private uint m_u32_2;
        private uint m_u32_3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            m_u32_0 = u32_0;
            m_u32_1 = u32_1;
            m_u32_2 = u32_2;
            m_u32_3 = u32_3;
        }

        public bool isValid { get { return m_u32_0 != 0 || m_u32_1 != 0 || m_u32_2 != 0 || m_u32_3 != 0; } }

        public static Hash128 Parse(string hashString)
        {
            string text = (hashString ?? string.Empty).PadRight(32, '0');
            uint[] parts = new uint[4];
            for (int i = 0; i < 4; i++)
            {
                uint value = 0;
                for (int b = 0; b < 4; b++)
                {
                    uint bt;
                    if (!uint.TryParse(text.Substring(i * 8 + b * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bt)) bt = 0;
                    value |= bt << (b * 8);
                }
                parts[i] = value;
            }
            return new Hash128(parts[0], parts[1], parts[2], parts[3]);
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(32);
            foreach (uint part in new uint[] { m_u32_0, m_u32_1, m_u32_2, m_u32_3 })
            {
                for (int b = 0; b < 4; b++) sb.Append(((part >> (b * 8)) & 0xFF).ToString("x2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }

        public bool Equals(Hash128 other) { return m_u32_0 == other.m_u32_0 && m_u32_1 == other.m_u32_1 && m_u32_2 == other.m_u32_2 && m_u32_3 == other.m_u32_3; }
        public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }
        public override int GetHashCode() { return (int)(m_u32_0 ^ m_u32_1 ^ m_u32_2 ^ m_u32_3); }
    }
}
