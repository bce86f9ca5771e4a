// Stand-in for Unity's KeyCode: the keys the game reads, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        C = 99,
        G = 103,
        T = 116,
        V = 118,
        RightArrow = 275,
        LeftArrow = 276
    }
}
