// Stand-in for LitJson.JsonIgnore (the game's LitJson fork): a field or property with it is neither written nor read.
using System;

namespace LitJson
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnore : Attribute
    {
    }
}
