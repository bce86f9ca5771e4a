/*
 * Pressing A casts a ray backwards from Block, and Car moves to where the ray meets Plane. Every
 * frame, the camera's x maps to a road segment index over a 50.64-unit pitch. Three pooled
 * segments are kept in slots for index-1, index and index+1. A one-step change recycles the far
 * end, shifts the slots and creates one new segment on the other side; larger jumps recycle all
 * three and rebuild them.
 */
using UnityEngine;

public class TestRayGround : MonoBehaviour
{
    public Camera Camera;
    public Transform Block;
    public Transform Car;
    public Transform Plane;

    public Transform LevelMap;

    public Vector3 HitPoint;

    #region 动态道路

    public const float initx = 0;
    public const float intervalX = 50.64f;

    float cameraX;

    public static float[] RoadItem;

    int roadItemIndex;

    Pool_RoadItem temp_RoadItem;

    #endregion



    #region 初始化

    private void Awake()
    {
        // Shared x positions for 8 segments: 0, 50.64, 101.28 and so on up to 354.48.
        RoadItem = new float[8];
        for (int i = 0; i < RoadItem.Length; i++)
        {
            RoadItem[i] = initx + intervalX * i;
        }
    }

    void Start()
    {
        CreateRoadItem();
    }

    #endregion

    #region 创建道路
    /// <summary>
    /// Slot 0 holds the segment left of the current index, slot 1 the current one and slot 2 the
    /// right one.
    /// </summary>
    Pool_RoadItem[] pool_RoadItem = new Pool_RoadItem[3];
    Pool_RoadItem CreatePoolItem()
    {
        return PoolObject.CreateInstance<Pool_RoadItem>(LevelMap, PoolObjectType.Props_RoadItem, -1);
    }

    void CreateRoadItem()
    {
        pool_RoadItem[0] = CreatePoolItem();
        pool_RoadItem[0].Init(roadItemIndex - 1);

        pool_RoadItem[1] = CreatePoolItem();
        pool_RoadItem[1].Init(roadItemIndex);

        pool_RoadItem[2] = CreatePoolItem();
        pool_RoadItem[2].Init(roadItemIndex + 1);
    }
    #endregion


    void Update()
    {
        Ray ray = new Ray(Block.position, -Block.forward);
        Debug.DrawRay(Block.position, -Block.forward);
        if (Input.GetKeyDown(KeyCode.A))
        {
            RaycastHit[] raycastHit = Physics.RaycastAll(ray, float.PositiveInfinity);
            for (int i = 0; i < raycastHit.Length; i++)
            {
                // The first entry in the returned array whose transform is Plane wins; other hits
                // are skipped.
                if (raycastHit[i].transform == Plane)
                {
                    Debug.Log(raycastHit[i].collider.name);
                    HitPoint = raycastHit[i].point;
                    break;
                }
            }
            // If nothing hit Plane, HitPoint keeps its last value and Car moves there.
            Car.position = HitPoint;
        }

        cameraX = Camera.transform.position.x;
        Calculate();

    }

    #region 动态
    void Calculate()
    {
        // A camera at x 120 gives 2.37, which rounds to 2; at x 130 it gives 2.57, which rounds to
        // 3. So the index changes 25.32 units past a segment's x.
        int replaceIndex = Mathf.RoundToInt(cameraX / intervalX);
        if (roadItemIndex != replaceIndex)
        {
            // A one-step move reuses two segments and creates only one.
            if (Mathf.Abs(roadItemIndex - replaceIndex) == 1)
            {
                if (replaceIndex > roadItemIndex)
                {
                    if (pool_RoadItem[0] != null)
                        pool_RoadItem[0].Recyle();
                    pool_RoadItem[0] = pool_RoadItem[1];
                    pool_RoadItem[1] = pool_RoadItem[2];
                    pool_RoadItem[2] = CreatePoolItem();
                    pool_RoadItem[2].Init(replaceIndex + 1);
                }
                else
                {
                    if (pool_RoadItem[2] != null)
                        pool_RoadItem[2].Recyle();
                    pool_RoadItem[2] = pool_RoadItem[1];
                    pool_RoadItem[1] = pool_RoadItem[0];

                    pool_RoadItem[0] = CreatePoolItem();
                    pool_RoadItem[0].Init(replaceIndex - 1);
                }
            }
            else
            {
                // A jump of more than one segment rebuilds all three around the new index.
                for (int i = 0; i < pool_RoadItem.Length; i++) pool_RoadItem[i].Recyle();
                // This must be set before CreateRoadItem, which builds around roadItemIndex.
                roadItemIndex = replaceIndex;
                CreateRoadItem();
            }
            roadItemIndex = replaceIndex;
        }
    }
    #endregion
}
