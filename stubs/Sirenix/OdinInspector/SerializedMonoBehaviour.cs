// Stand-in for Odin Inspector's SerializedMonoBehaviour: a MonoBehaviour base that adds nothing here.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
