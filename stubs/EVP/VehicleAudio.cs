// Stand-in for EVP's VehicleAudio (engine and tyre sounds): a marker component; nothing is heard.
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour
    {
    }
}
