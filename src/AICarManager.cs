/*
 * Maps every CarTypeEnum value to a resource path made of AICarPrePath plus the enum name, so a
 * value named X maps to "AICar/X".
 */
using System.Collections.Generic;
using UnityEngine;

public class AICarManager : BaseSinglton<AICarManager>
{
    public Dictionary<CarTypeEnum, string> DicAICarPath = new Dictionary<CarTypeEnum, string>();

    public string AICarPrePath = "AICar/";

    public override void Init()
    {
        base.Init();
        // A second Init finds the map already filled and skips the loop, so Dictionary.Add never
        // meets a duplicate key.
        if (DicAICarPath.Count == 0)
        {
            foreach (CarTypeEnum car in CarTypeEnum.GetValues(typeof(CarTypeEnum)))
            {
                DicAICarPath.Add(car, AICarPrePath + car.ToString());
            }
        }
        
    }
}
