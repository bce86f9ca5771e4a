/*
 * In Start, spawns the AI car prefab that AICarManager maps to CarType, places it at this object's
 * local origin with no rotation, and adds it to GameManager.DicAICars.
 */
using UnityEngine;

public class CreateAICar : MonoBehaviour
{
    public CarTypeEnum CarType;

    private void Awake()
    {
    }

    private void Start()
    {
        GameObject aiCar = UtilsTools.LoadGameObject(BaseSinglton<AICarManager>.Instance.DicAICarPath[CarType]);
        aiCar.transform.SetParent(base.transform);
        aiCar.transform.localPosition = Vector3.zero;
        aiCar.transform.localEulerAngles = Vector3.zero;
        BaseSinglton<GameManager>.Instance.DicAICars.Add(aiCar);
    }

    private void Update()
    {
    }
}
