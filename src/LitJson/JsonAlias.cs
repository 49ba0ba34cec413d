/*
 * Attribute for fields and properties only that holds an alias name and an accept-original flag,
 * false by default, both fixed when the attribute is built.
 */
using System;

namespace LitJson
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonAlias : Attribute
    {
        public string Alias { get; private set; }
        public bool AcceptOriginal { get; private set; }

        public JsonAlias(string aliasName, bool acceptOriginalName = false)
        {
            Alias = aliasName;
            AcceptOriginal = acceptOriginalName;
        }
    }
}
