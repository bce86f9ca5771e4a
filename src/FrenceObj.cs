/*
 * Places one fence segment between two points. The root sits at the midpoint and faces along the
 * horizontal line between the points, and two bone transforms act as feet sunk below each point.
 * BuildBind reuses a FrenceObj already on the object, or adds one and finds the feet and the first
 * child BoxCollider by hierarchy path.
 */
using UnityEngine;


public class FrenceObj : MonoBehaviour
{
    public Transform LeftFoot;
    public Transform RightFoot;
    public BoxCollider Collider;

    public static FrenceObj BuildBind(GameObject obj)
    {
        var frence = obj.GetComponent<FrenceObj>();
        // An existing component is returned without Init, so its LeftFoot, RightFoot and Collider
        // must already be assigned.
        if (frence != null)
        {
            return frence;
        }
        frence = obj.AddComponent<FrenceObj>();
        frence.Init();
        return frence;
    }

    private void Init()
    {
        this.LeftFoot = transform.Find("Bones/1");
        this.RightFoot = transform.Find("Bones/2");
        this.Collider = transform.GetComponentInChildren<BoxCollider>();
    }

    /// <summary>
    /// 更新两个点的位置
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="sinkDepth"></param>
    /// <param name="colliderWidth"></param>
    /// <param name="colldierHeight"></param>
    public void LocatePos(Vector3 point1, Vector3 point2, float sinkDepth, float colliderWidth, float colldierHeight)
    {
        // Projecting onto the horizontal plane keeps the segment upright on slopes. For point1
        // (0,0,4) and point2 (0,0,0), forward is +z and the root goes to (0,0,2); with
        // FrenceArea's default settings the collider becomes 0.3 by 5 by 4.
        var normalDirect = Vector3.ProjectOnPlane(point1 - point2, Vector3.up).normalized;
        this.transform.rotation = Quaternion.LookRotation(normalDirect);
        this.transform.position = (point1 + point2) * 0.5f;
        this.LeftFoot.position = point1 - Vector3.up * sinkDepth;
        this.RightFoot.position = point2 - Vector3.up * sinkDepth;
        Collider.transform.position = transform.position;
        float dist = Vector3.Distance(point1, point2);
        Collider.size = new Vector3(colliderWidth, colldierHeight, dist);
        Collider.enabled = true;
    }

    /// <summary>
    /// 更新两个点的位置
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="sinkDepth"></param>
    public void SyncPosition(Vector3 point1, Vector3 point2, float sinkDepth)
    {
        var normalDirect = Vector3.ProjectOnPlane(point1 - point2, Vector3.up).normalized;
        this.transform.rotation = Quaternion.LookRotation(normalDirect);
        this.transform.position = (point1 + point2) * 0.5f;
        this.LeftFoot.position = point1 - Vector3.up * sinkDepth;
        this.RightFoot.position = point2 - Vector3.up * sinkDepth;
        // Unlike LocatePos, the collider keeps its size and is only switched off, so a segment
        // moved this way has no active collision.
        Collider.enabled = false;
    }
}
