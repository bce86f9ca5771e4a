// Stand-in for Odin Inspector's HideLabelAttribute: an inspector-only mark that does nothing here.
using System;

namespace Sirenix.OdinInspector
{
    public class HideLabelAttribute : Attribute
    {
    }
}
