/*
 * Finds every occurrence of each token in a text once, at construction, and keeps them sorted by
 * position. GetProcessedString then rebuilds the text from left to right, copying the gaps and
 * putting each token's current value in place. Provider tokens that occur are subscribed, so a
 * change rebuilds the string and raises onProcessedStringChanged with it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TextUtils
{
    /// <summary>
    /// Puts the values of the tokens found in a string in their place, and tells when a provider's token
    /// changes the result.
    /// </summary>
    public class TextTokenResolver
    {
        private readonly string m_text;
        private readonly List<KeyValuePair<int, TokenIdValueDescriptor>> m_foundTokens = new List<KeyValuePair<int, TokenIdValueDescriptor>>();

        public event Action<string> onProcessedStringChanged;

        public TextTokenResolver(string text, IEnumerable<TokenIdValueDescriptor> tokens)
        {
            m_text = text;
            foreach (TokenIdValueDescriptor token in tokens)
            {
                bool found = false;
                // Each position adds one entry, so a token found three times gives three entries.
                foreach (int position in text.IndexOfAll(token.tokenId))
                {
                    m_foundTokens.Add(new KeyValuePair<int, TokenIdValueDescriptor>(position, token));
                    found = true;
                }
                // A provider token is subscribed only if it occurs, and only once however many
                // times it appears.
                if (found && token.dataType == TokenIdValueDescriptor.DataType.DataTypeProvider)
                {
                    ((TextTokenDataProvider)token.tokenValue).SubscribeOnTokenChanged(OnTokenChanged, token.tokenId);
                }
            }
            // Sorting by position lets GetProcessedString walk the text in a single pass.
            m_foundTokens.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        public string GetProcessedString()
        {
            var result = new StringBuilder();
            // end marks the first character not yet copied. For "Hi {n}!" with {n} found at 3 and
            // value "Bo", the loop appends "Hi " and then "Bo", end becomes 3 + 3 = 6, and the
            // tail "!" completes "Hi Bo!".
            int end = 0;
            foreach (KeyValuePair<int, TokenIdValueDescriptor> found in m_foundTokens)
            {
                // A token inside one already replaced is left alone.
                if (found.Key < end)
                {
                    continue;
                }
                result.Append(m_text, end, found.Key - end).Append(GetValue(found.Value));
                end = found.Key + found.Value.tokenId.Length;
            }
            return result.Append(m_text, end, m_text.Length - end).ToString();
        }

        private static string GetValue(TokenIdValueDescriptor token)
        {
            if (token.dataType == TokenIdValueDescriptor.DataType.DataTypeProvider)
            {
                // A provider is asked each time the string is built, so the result shows its
                // current value; a plain token's value is its string.
                return ((TextTokenDataProvider)token.tokenValue).GetTokenValue(token.tokenId);
            }
            return (string)token.tokenValue;
        }

        private void OnTokenChanged(string tokenId)
        {
            if (onProcessedStringChanged != null)
            {
                // Each change rebuilds the whole string, not only the changed token.
                onProcessedStringChanged(GetProcessedString());
            }
        }
    }
}
