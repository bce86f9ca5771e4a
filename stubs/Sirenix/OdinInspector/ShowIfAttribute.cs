// Stand-in for Odin Inspector's ShowIfAttribute: an inspector-only mark that does nothing here.
using System;

namespace Sirenix.OdinInspector
{
    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, object optionalValue)
        {
        }
    }
}
