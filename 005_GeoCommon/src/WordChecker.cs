using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Geo.Common
{
    /// <summary>
    /// Checks player text against the NG word list. An NG word found inside an OK word that also
    /// stands in the text (for example an NG "ass" inside an OK "class") is allowed. Matching
    /// ignores case.
    /// </summary>
    public class WordChecker
    {
        private static readonly Regex RichTextTag = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        private readonly HashSet<string> ng_words;
        private readonly HashSet<string> ok_words;

        /// <summary>
        /// A null collection counts as empty.
        /// </summary>
        public WordChecker(HashSet<string> _ng_words, HashSet<string> _ok_words)
        {
            this.ng_words = _ng_words ?? new HashSet<string>();
            this.ok_words = _ok_words ?? new HashSet<string>();
        }

        /// <summary>
        /// True when the text holds no NG word outside an OK word.
        /// </summary>
        public bool Verify(string _text)
        {
            if (string.IsNullOrEmpty(_text))
            {
                return true;
            }

            // Marks every character that lies inside an OK word.
            bool[] allowed = new bool[_text.Length];
            foreach (string ok in this.ok_words)
            {
                foreach (int index in find_all(_text, ok))
                {
                    for (int i = index; i < index + ok.Length; i++)
                    {
                        allowed[i] = true;
                    }
                }
            }

            foreach (string ng in this.ng_words)
            {
                foreach (int index in find_all(_text, ng))
                {
                    for (int i = index; i < index + ng.Length; i++)
                    {
                        if (!allowed[i])
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Removes control characters and characters outside the basic plane (emoji and the like).
        /// </summary>
        public static string RemoveSpecialChar(string _text)
        {
            if (_text == null)
            {
                return null;
            }
            var builder = new StringBuilder(_text.Length);
            foreach (char c in _text)
            {
                if (char.IsControl(c) || char.IsSurrogate(c))
                {
                    continue;
                }
                builder.Append(c);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Removes the engine's rich text tags (b, i, size, color, material, quad), keeping the text
        /// between them.
        /// </summary>
        public static string RemoveUnityRechTextTag(string _text)
        {
            if (_text == null)
            {
                return null;
            }
            return RichTextTag.Replace(_text, string.Empty);
        }

        private static IEnumerable<int> find_all(string _text, string _word)
        {
            if (string.IsNullOrEmpty(_word))
            {
                yield break;
            }
            int index = _text.IndexOf(_word, System.StringComparison.OrdinalIgnoreCase);
            while (index >= 0)
            {
                yield return index;
                index = _text.IndexOf(_word, index + 1, System.StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
