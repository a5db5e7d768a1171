/*
 * Serializable record that pairs a token id with a value, and uses dataType to mark the value as a
 * literal string or a provider. The default constructor gives an empty id, the string type and an
 * empty value; the other constructor stores its three arguments as given.
 */
using System;
using UnityEngine;

namespace TextUtils
{
    [Serializable]
    public class TokenIdValueDescriptor
    {
        public enum	DataType
        {
            DataTypeString,
            DataTypeProvider
        };
        
        [SerializeField] public string  tokenId;
        [SerializeField] public DataType dataType;
        [SerializeField] public object tokenValue;
        
        public TokenIdValueDescriptor()
        {
            tokenId		= string.Empty;
            dataType	= DataType.DataTypeString;
            tokenValue	= string.Empty;
        }
        
        public TokenIdValueDescriptor( string id, DataType type, object value )
        {
            tokenId		= id;
            dataType	= type;
            tokenValue	= value;
        }
        
    }
    
} // namespace
