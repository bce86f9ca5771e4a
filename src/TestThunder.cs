/*
 * Makes the attached Light flash like lightning in a coroutine that loops forever. A burst is a
 * fixed number of flashes. Each flash ramps intensity up by 12 per second to thunderBrightness,
 * back down by 20 per second to the resting intensity, then waits a random interval. Between
 * bursts it waits a random, separately ranged gap. The flash count is rolled once in Start, so
 * every burst has the same count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestThunder : MonoBehaviour
{
    Light thunderLight;
    public float maxThunderAppearTimes;
    public float minThunderAppearTimes;
    float thunderApearTimes;
    public float maxThunderIntervalTime;
    public float minThunderIntervalTime;
    float thunderIntervalTime;
    public float maxNextThunderIntervalTime;
    public float minNextThunderIntervalTime;
    float nextThunderIntervalTime;

    /// <summary>
    /// The inspector's thunderTime, taken in Start as the most flashes a burst rolls.
    /// </summary>
    int maxThunderTime;

    public int thunderTime;//打雷次数

    public float thunderBrightness;//闪电的亮度
    public float normalBrightness;//平常亮度
    void Awake()
    {
        thunderLight = GetComponent<Light>();
        // The inspector value of normalBrightness is replaced by the light's intensity at Awake.
        normalBrightness = thunderLight.intensity;
    }
    void Start()
    {
        maxThunderTime = thunderTime;
        // The integer Range excludes its upper bound, so the +1 gives 1 to thunderTime inclusive;
        // with 3 the count is 1, 2 or 3.
        thunderTime = Random.Range(1, maxThunderTime + 1);
        StartCoroutine(Thunder());
    }
    IEnumerator Thunder()
    {
        while (true)
        {
            for (int i = 0; i < thunderTime; i++)
            {
                thunderApearTimes = Random.Range(minThunderAppearTimes, maxThunderAppearTimes);
                // WaitUntil runs the lambda once per frame. The lambda raises intensity each frame
                // and clamps it on overshoot; at 60 fps, rising from 1 to 5 takes about 20 frames.
                yield return new WaitUntil(() =>
                {
                    if (thunderLight.intensity >= thunderBrightness)
                    {
                        thunderLight.intensity = thunderBrightness;
                        return true;
                    }
                    thunderLight.intensity += Time.deltaTime * 12f;
                    return false;
                });
                thunderIntervalTime = Random.Range(minThunderIntervalTime, maxThunderIntervalTime);
                yield return new WaitUntil(() =>
                {
                    if (thunderLight.intensity <= normalBrightness)
                    {
                        thunderLight.intensity = normalBrightness;
                        return true;
                    }
                    thunderLight.intensity -= Time.deltaTime * 20f;
                    return false;
                });
                thunderLight.intensity = normalBrightness;
                // This second roll is the one the wait below uses.
                thunderIntervalTime = Random.Range(minThunderIntervalTime, maxThunderIntervalTime);
                yield return new WaitForSeconds(thunderIntervalTime);
            }
            nextThunderIntervalTime = Random.Range(minNextThunderIntervalTime, maxNextThunderIntervalTime);
            // The pause between bursts uses its own min and max range.
            yield return new WaitForSeconds(nextThunderIntervalTime);
        }
    }

    void Update()
    {
    }
}
