/*
 * Declares an empty singleton type through BaseSinglton with no members of its own.
 */
using Sound;
using UnityEngine;

public class AwmSounds : BaseSinglton<AwmSounds>
{

}
