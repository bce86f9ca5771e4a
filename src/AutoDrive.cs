/*
 * Drives an AI car back and forth with WheelColliders and short raycasts, using a small state
 * machine in CurDriveState. Awake gathers the wheels, their visual meshes and the ray origins, and
 * Start records the spawn pose. Begin needs Start to have run; it resets the car to that pose and,
 * after GameConfig.AICarInitialTime, sets it driving forward. Each frame Update spins the wheel
 * meshes and calls ControlCar, which brakes, reverses or resumes according to what the rays meet.
 * A car held up by a Player-tagged object accumulates BlockByPlayerTime and honks through
 * UISounds.
 */
using System.Collections.Generic;
using UnityEngine;
using Sound;

public class AutoDrive : MonoBehaviour
{
    private const string RayCastObjName = "Raycasts";

    private const float CarForce = 1500f;

    private const float CarBrake = 1e7f;

    private const float DetectionRange = 1f;

    private const float WaringIntervalTime = 3f;

    private WheelCollider[] wheelColliders;

    /// <summary>
    /// Keys are the object name without "(Clone)" plus a _Wheels_FL/FR/RL/RR suffix. Update indexes
    /// this by each WheelCollider's own name, so every collider must carry one of these four names
    /// or the dictionary lookup throws.
    /// </summary>
    private Dictionary<string, Transform> wheelTransforms = new Dictionary<string, Transform>();

    private List<Transform> fowardRayCastTransforms = new List<Transform>();

    private List<Transform> backRayCastTransforms = new List<Transform>();

    private DriveState CurDriveState;

    /// <summary>
    /// Seconds spent blocked by a player since the last honk or release; Update honks once this
    /// reaches 3.
    /// </summary>
    private float BlockByPlayerTime;

    private Vector3 OriginalPosition;

    private Rigidbody CurRigidbody;

    private Transform CurTransform;

    /// <summary>
    /// Foward and Back apply motor torque, and each Block state has the brake on. A Block state is
    /// entered on one frame and acted on by the next frame's ray: a plain block that persists
    /// reverses direction, a player block waits and honks, and a clear ray resumes driving.
    /// </summary>
    private enum DriveState
    {
        None = 0,
        Foward = 1,
        Back = 2,
        FowardPlayerBlock = 3,
        FowardBlock = 4,
        BackPlayerBlock = 5,
        BackBlock = 6
    }

    private void Awake()
    {
        wheelColliders = GetComponentsInChildren<WheelCollider>();
        string frontLeftName = name.Replace("(Clone)", "") + "_Wheels_FL";
        string frontRightName = name.Replace("(Clone)", "") + "_Wheels_FR";
        string rearLeftName = name.Replace("(Clone)", "") + "_Wheels_RL";
        string rearRightName = name.Replace("(Clone)", "") + "_Wheels_RR";
        wheelTransforms.Add(frontLeftName, base.transform.Find(frontLeftName));
        wheelTransforms.Add(frontRightName, base.transform.Find(frontRightName));
        wheelTransforms.Add(rearLeftName, base.transform.Find(rearLeftName));
        wheelTransforms.Add(rearRightName, base.transform.Find(rearRightName));
        Transform rayCastRoot = base.transform.Find("Raycasts");
        CurRigidbody = GetComponent<Rigidbody>();
        // The first half of the Raycasts children become forward rays and the rest backward rays,
        // so sibling order matters: with 5 children, 5 / 2 = 2 forward and 3 backward.
        for (int i = 0; i < rayCastRoot.childCount; i++)
        {
            if (i < rayCastRoot.childCount / 2)
            {
                fowardRayCastTransforms.Add(rayCastRoot.GetChild(i));
            }
            else
            {
                backRayCastTransforms.Add(rayCastRoot.GetChild(i));
            }
        }
    }

    private void Start()
    {
        CurDriveState = DriveState.None;
        BlockByPlayerTime = 0f;
        OriginalPosition = base.transform.localPosition;
        CurTransform = base.transform;
    }

    public void Begin()
    {
        CurDriveState = DriveState.None;
        BlockByPlayerTime = 0f;
        CurTransform.localPosition = OriginalPosition;
        WheelCollider[] array = wheelColliders;
        foreach (WheelCollider wheelCollider in array)
        {
            CurRigidbody.Sleep();
            wheelCollider.transform.localEulerAngles = Vector3.zero;
        }
        // State stays None until DelayBegin fires, so Update does nothing during the initial wait.
        StartCoroutine(DelayBegin());
    }

    public void Refresh()
    {
    }

    public void DestroyObj()
    {
        Debug.Log("destroy");
        Object.Destroy(base.gameObject);
    }

    private void Update()
    {
        if (CurDriveState == DriveState.None)
        {
            return;
        }
        foreach (WheelCollider wheelCollider in wheelColliders)
        {
            // Spins each mesh about its local X by rpm * deltaTime degrees; at 120 rpm and a 0.02
            // s frame that is 2.4 degrees.
            wheelTransforms[wheelCollider.name].rotation = wheelTransforms[wheelCollider.name].rotation * Quaternion.Euler(wheelCollider.rpm * Time.deltaTime, 0f, 0f);
        }
        switch (CurDriveState)
        {
            case DriveState.Foward:
            case DriveState.FowardPlayerBlock:
            case DriveState.FowardBlock:
                ControlCar(true);
                break;
            case DriveState.Back:
            case DriveState.BackPlayerBlock:
            case DriveState.BackBlock:
                ControlCar(false);
                break;
        }
        // Resetting to a random 0–2 s means the next honk comes after 1 to 3 more blocked seconds
        // rather than on a fixed beat.
        if (BlockByPlayerTime >= 3f)
        {
            BaseSinglton<UISounds>.Instance.PlaySound(UISounds.UISoundType.Car_Trumpet, 0f);
            BlockByPlayerTime = Random.Range(0f, 2f);
        }
    }

    /// <summary>
    /// Walks the rays for the current direction until one hits, and that hit decides the step. A
    /// clear ray earlier in the list may already have lifted a Block state, so a later hit in the
    /// same call can brake again.
    /// </summary>
    private void ControlCar(bool isFoward)
    {
        if (isFoward)
        {
            foreach (Transform fowardRayCastTransform in fowardRayCastTransforms)
            {
                RaycastHit hitInfo;
                if (Physics.Raycast(new Ray(fowardRayCastTransform.position, fowardRayCastTransform.forward), out hitInfo, 1f))
                {
                    // First hit while driving: brake hard and record whether a Player-tagged
                    // object or anything else is in the way.
                    if (CurDriveState == DriveState.Foward)
                    {
                        WheelCollider[] array = wheelColliders;
                        foreach (WheelCollider wheelCollider in array)
                        {
                            wheelCollider.brakeTorque = 1e7f;
                        }
                        if (hitInfo.transform.CompareTag("Player"))
                        {
                            CurDriveState = DriveState.FowardPlayerBlock;
                            return;
                        }
                        CurDriveState = DriveState.FowardBlock;
                        return;
                    }
                    // Still blocked a frame later by a non-player, so reverse. The state is set to
                    // Back before DelayControl starts, so the coroutine sees Back and lifts the
                    // brake after GameConfig.AICarIntervalTime.
                    if (CurDriveState == DriveState.FowardBlock)
                    {
                        CurDriveState = DriveState.Back;
                        WheelCollider[] array = wheelColliders;
                        foreach (WheelCollider wheelCollider in array)
                        {
                            StartCoroutine(DelayControl(wheelCollider));
                            wheelCollider.motorTorque = -1500f;
                        }
                        return;
                    }
                    // Player in the way: keep braking and count the time that Update uses for the
                    // honk.
                    if (CurDriveState == DriveState.FowardPlayerBlock)
                    {
                        BlockByPlayerTime += Time.deltaTime;
                        return;
                    }
                    break;
                }
                else
                {
                    if (CurDriveState == DriveState.FowardBlock)
                    {
                        CurDriveState = DriveState.Foward;
                        WheelCollider[] array = wheelColliders;
                        foreach (WheelCollider wheelCollider in array)
                        {
                            // The blocker cleared before the car backed off: drive on forward and
                            // release the brake set when it was met.
                            wheelCollider.motorTorque = 1500f;
                            wheelCollider.brakeTorque = 0f;
                        }
                        continue;
                    }
                    // Player stepped away: drive forward again with the brake off and the honk
                    // timer cleared.
                    if (CurDriveState == DriveState.FowardPlayerBlock)
                    {
                        CurDriveState = DriveState.Foward;
                        BlockByPlayerTime = 0f;
                        WheelCollider[] array = wheelColliders;
                        foreach (WheelCollider wheelCollider in array)
                        {
                            wheelCollider.motorTorque = 1500f;
                            wheelCollider.brakeTorque = 0f;
                        }
                        continue;
                    }
                }
            }
            return;
        }
        foreach (Transform backRayCastTransform in backRayCastTransforms)
        {
            // Reversing ends near the parent's origin: within 1 unit of local (0,0,0) the car
            // brakes and switches to Foward. Because the state is set first, DelayControl lifts
            // the brake after the interval, and the state change keeps this from repeating in the
            // same call.
            if (CurDriveState == DriveState.Back && Vector3.Distance(base.transform.localPosition, Vector3.zero) < 1f)
            {
                WheelCollider[] array = wheelColliders;
                foreach (WheelCollider wheelCollider in array)
                {
                    wheelCollider.brakeTorque = 1e7f;
                    CurDriveState = DriveState.Foward;
                    StartCoroutine(DelayControl(wheelCollider));
                    wheelCollider.motorTorque = 1500f;
                }
            }
            RaycastHit hitInfo;
            // Scaling the direction does not lengthen the ray, because Ray normalizes it; the hit
            // distance is still limited to 1.
            if (Physics.Raycast(new Ray(backRayCastTransform.position, backRayCastTransform.forward * 1500f), out hitInfo, 1f))
            {
                // Same as the forward case: the first hit while reversing brakes and records
                // whether it is a player.
                if (CurDriveState == DriveState.Back)
                {
                    WheelCollider[] array = wheelColliders;
                    foreach (WheelCollider wheelCollider in array)
                    {
                        wheelCollider.brakeTorque = 1e7f;
                    }
                    if (hitInfo.transform.CompareTag("Player"))
                    {
                        CurDriveState = DriveState.BackPlayerBlock;
                        break;
                    }
                    CurDriveState = DriveState.BackBlock;
                    break;
                }
                // A non-player is still behind the car: drive forward, and DelayControl lifts the
                // brake after the interval.
                if (CurDriveState == DriveState.BackBlock)
                {
                    CurDriveState = DriveState.Foward;
                    WheelCollider[] array = wheelColliders;
                    foreach (WheelCollider wheelCollider in array)
                    {
                        StartCoroutine(DelayControl(wheelCollider));
                        wheelCollider.motorTorque = 1500f;
                    }
                    break;
                }
                if (CurDriveState == DriveState.BackPlayerBlock)
                {
                    BlockByPlayerTime += Time.deltaTime;
                    break;
                }
                break;
            }
            else
            {
                // The space behind is clear while in BackBlock: the car switches to driving
                // forward rather than resuming reverse.
                if (CurDriveState == DriveState.BackBlock)
                {
                    CurDriveState = DriveState.Foward;
                    WheelCollider[] array = wheelColliders;
                    foreach (WheelCollider wheelCollider in array)
                    {
                        wheelCollider.motorTorque = 1500f;
                        wheelCollider.brakeTorque = 0f;
                    }
                    continue;
                }
                // Player moved away from behind: resume reversing with the brake off and the honk
                // timer cleared.
                if (CurDriveState == DriveState.BackPlayerBlock)
                {
                    BlockByPlayerTime = 0f;
                    CurDriveState = DriveState.Back;
                    WheelCollider[] array = wheelColliders;
                    foreach (WheelCollider wheelCollider in array)
                    {
                        wheelCollider.motorTorque = -1500f;
                        wheelCollider.brakeTorque = 0f;
                    }
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Waits out the initial delay, then drives every wheel forward; the brakes are not touched
    /// here.
    /// </summary>
    private System.Collections.IEnumerator DelayBegin()
    {
        yield return new WaitForSeconds(GameConfig.AICarInitialTime);
        CurDriveState = DriveState.Foward;
        WheelCollider[] array = wheelColliders;
        for (int i = 0; i < array.Length; i++)
        {
            array[i].motorTorque = 1500f;
        }
    }

    private System.Collections.IEnumerator DelayControl(WheelCollider wheelCollider)
    {
        // The state is read once when the coroutine starts. Only Foward or Back leads to the brake
        // being released after GameConfig.AICarIntervalTime; any other state leaves the brake as
        // it is.
        DriveState curDriveState = CurDriveState;
        if (curDriveState == DriveState.Foward || curDriveState == DriveState.Back)
        {
            yield return new WaitForSeconds(GameConfig.AICarIntervalTime);
            wheelCollider.brakeTorque = 0f;
        }
        yield return null;
    }
}
