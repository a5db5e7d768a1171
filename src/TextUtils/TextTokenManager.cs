using System.Collections.Generic;
using UnityEngine;

namespace TextUtils
{
    /// <summary>
    /// Holds the tokens that the texts of its object, or of the whole game when it is the global one,
    /// have replaced by their values.
    /// </summary>
    public class TextTokenManager : MonoBehaviour
    {
        private static TextTokenManager s_globalInstance;

        [SerializeField] private bool m_isGlobal;

        /// <summary>
        /// Filled from code, as a token's value is not serialized.
        /// </summary>
        public List<TokenIdValueDescriptor> m_tokens = new List<TokenIdValueDescriptor>();

        public static TextTokenManager GlobalInsance { get { return s_globalInstance; } }

        private void Awake()
        {
            if (m_isGlobal)
            {
                s_globalInstance = this;
            }
        }

        public TextTokenResolver ResolverForString(string text)
        {
            return new TextTokenResolver(text, m_tokens);
        }
    }
}
