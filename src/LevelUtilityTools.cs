/*
 * Declares a plain class whose Start and Update methods are empty.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelUtilityTools
{

    void Start()
    {

    }

    void Update()
    {

    }

}
