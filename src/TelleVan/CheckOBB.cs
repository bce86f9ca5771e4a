/*
 * Declares an empty CheckOBB class in the TelleVan namespace.
 */
using UnityEngine;

namespace TelleVan
{
    public class CheckOBB
    {

    }
}
