/*
 * Builds and tracks a line of fence segments cloned from FrencePrefab. Each planted segment is
 * stretched between two points, added to FrenceList and parented under this object. Deleting and
 * the context-menu finish step first drop list entries whose objects are already gone, then work
 * on the rest. Finishing strips the FrenceObj components but leaves the fence models and their
 * colliders in the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FrenceArea : MonoBehaviour
{
    public GameObject FrencePrefab;
    [Range(0, 2)]
    [Tooltip("陷地深度")]
    public float SinkDepth = 0.5f;
    [Tooltip("碰撞盒子高度")]
    public float ColliderHeight = 5f;
    [Tooltip("碰撞盒子宽度")]
    public float ColliderWidth = 0.3f;

    public List<FrenceObj> FrenceList = new List<FrenceObj>();

    public FrenceObj GetFrenceObj()
    {
        var obj = GameObject.Instantiate(FrencePrefab);
        return FrenceObj.BuildBind(obj);
    }

    public FrenceObj CreateTempFrence(Vector3 point1)
    {
        var trencer = GetFrenceObj();
        trencer.SyncPosition(point1, point1, SinkDepth);
        return trencer;
    }

    public void PlantFrence(Vector3 point1, Vector3 point2)
    {
        var frence = GetFrenceObj();
        frence.LocatePos(point1, point2, SinkDepth, ColliderWidth, ColliderHeight);
        AutoCheck();
        FrenceList.Add(frence);
        frence.transform.SetParent(this.transform);
    }

    public void DeleteFrence(Vector3 point, float range)
    {
        AutoCheck();
        for (int i = FrenceList.Count - 1; i >= 0; i--)
        {
            // The point takes each segment's own height, so the range test is a horizontal
            // distance. For example, point (0,10,0) against a segment at (1,0,0) measures 1, and
            // with range 2 that segment is deleted.
            point = new Vector3(point.x, FrenceList[i].transform.position.y, point.z);

            if (Vector3.Distance(point, FrenceList[i].transform.position) < range)
            {
                GameObject.DestroyImmediate(FrenceList[i].gameObject);
                FrenceList.RemoveAt(i);
            }
        }
    }

    private void AutoCheck()
    {
        for (int i = FrenceList.Count - 1; i >= 0; i--)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // this also drops segments deleted outside this class.
            if (FrenceList[i] == null)
            {
                FrenceList.RemoveAt(i);
            }
        }
    }

    [ContextMenu("去除围栏组件，保留模型和碰撞")]
    public void Done()
    {
        AutoCheck();
        for (int i = FrenceList.Count - 1; i >= 0; i--)
        {
            if (FrenceList[i] != null)
            {
                // Only the FrenceObj component is destroyed; its GameObject, model and collider
                // stay.
                GameObject.DestroyImmediate(FrenceList[i]);
            }

        }
        FrenceList.Clear();
    }
}
