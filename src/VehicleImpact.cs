/*
 * While CanImpact is set, fails the game with the Impact reason and plays a crash sound when the
 * vehicle hits anything not tagged Ground, or when it tips over.
 */
using UnityEngine;
using Sound;

public class VehicleImpact : MonoBehaviour
{
    public bool CanImpact;

    // Use this for initialization
    void Start()
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
        //地面不触发失败
        if (collision.collider.tag == "Ground")
        {
            return;
        }

        if (CanImpact)
        {
            BaseSinglton<GameManager>.Instance.GameFailed(GameManager.FailReason.Impact);
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_Impact, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports Euler angles from 0 to 360, and only a pitch or roll strictly between 70
        // and 90 degrees counts as tipped over.
        if ((transform.eulerAngles.x > 70 && transform.eulerAngles.x < 90) ||
            (transform.eulerAngles.z > 70 && transform.eulerAngles.z < 90))
        {
            if (CanImpact)
            {
                // Cleared before reporting, so a tip-over fails the game only once and later
                // collisions no longer trigger a failure.
                CanImpact = false;
                BaseSinglton<GameManager>.Instance.GameFailed(GameManager.FailReason.Impact);
                BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_Impact, 0);
            }
        }
    }
}
