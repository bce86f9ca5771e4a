// Stand-in for Odin Inspector's FoldoutGroupAttribute: an inspector-only mark that does nothing here.
using System;

namespace Sirenix.OdinInspector
{
    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName)
        {
        }
    }
}
