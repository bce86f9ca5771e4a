/*
 * Gear selector positions P, D, R and N, numbered 0 to 3.
 */
using UnityEngine;

public enum TransmissionGearSelector
{
    P,
    D,
    R,
    N,
}
