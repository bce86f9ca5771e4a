// Stand-in for Odin Inspector's BoxGroupAttribute: an inspector-only mark that does nothing here.
using System;

namespace Sirenix.OdinInspector
{
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group)
        {
        }
    }
}
