// Stand-in for Odin Inspector's LabelTextAttribute: an inspector-only mark that does nothing here.
using System;

namespace Sirenix.OdinInspector
{
    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text)
        {
        }
    }
}
