/*
 * Lists the novice guide kinds; CompleteBaseGuide's value of 99 leaves the values 2 through 98
 * unnamed.
 */
using UnityEngine;

public enum NewNoviceGuideType 
{
    ControlGuide = 0,
    BuyVehicle = 1,
    CompleteBaseGuide = 99,
}
