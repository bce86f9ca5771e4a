/*
 * Spawns a parking-target marker for each tagged spot in a level and drives its animation and
 * effects as the mission advances. BuildBind creates one marker for each child of LevelItem tagged
 * TaskParkingSpace. It places them under a Tasks node, inactive, and stores them in a static list
 * that SetAnimState indexes by mission number, so every instance acts on the list from the latest
 * BuildBind call. Each marker's trigger counts distinct wheel transforms. It raises
 * OnMeetTheTaskHandle when four are inside, and OnUnMeetTheTaskHandle when one leaves after that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionParkingItem : MonoBehaviour {

    private const string TaskParkingPath = "TaskParking/TaskParking";
    private const string TaskGuideParkingPath = "TaskParking/TaskParking_Teaching";
    private const string AnimTaskParkingCurrent = "TaskParkingCurrent";
    private const string AnimTaskParkingReach = "TaskParkingReach";
    private const string EffectTaskParkingCurrent = "TaskParkingCurrent";
    private const string EffectTaskParkingOut = "TaskParkingOut";
    private const string EffectTaskParkingReach = "TaskParkingReach";

    private BoxCollider _collider;

    private SpriteRenderer spriteRenderer;

    public delegate void OnMeetTheTaskDelegate();
    /// <summary>
    /// 满足了任务条件
    /// </summary>
    public event OnMeetTheTaskDelegate OnMeetTheTaskHandle;
    /// <summary>
    /// 离开了任务达标区域
    /// </summary>
    public event OnMeetTheTaskDelegate OnUnMeetTheTaskHandle;

    /// <summary>
    /// Shared by all instances and replaced on each BuildBind; its order follows the child order
    /// under LevelItem, and that order is what mission numbers index.
    /// </summary>
    private static List<MissionParkingItem> listResult;

    /// <summary>
    /// Expects root to have a LevelItem child; the Tasks node is created only when absent, so
    /// repeated calls reuse it.
    /// </summary>
    public static List<MissionParkingItem> BuildBind(GameObject root)
    {
        listResult = new List<MissionParkingItem>();
        Transform parkingTran = root.transform.Find("LevelItem");
        //任务的根节点
        Transform taskTransRoot = root.transform.Find("Tasks");
        if (taskTransRoot == null)
        {
            GameObject taskGoRoot = new GameObject("Tasks");
            taskGoRoot.transform.SetParent(root.transform);
            taskTransRoot = taskGoRoot.transform;
        }

        foreach (Transform tran in parkingTran)
        {
            if (!tran.tag.Equals("TaskParkingSpace"))
            {
                continue;
            }

            GameObject prefabObj;

            // Novice guide type 0 selects the teaching prefab. SetAnimState tests the same value,
            // and only its other branch looks up the effect children, so the regular prefab must
            // contain TaskParkingCurrent, TaskParkingReach and TaskParkingOut children.
            if ((int)GameConfig.NoviceGuideType == 0)
            {
                prefabObj = UtilsTools.LoadGameObject(TaskGuideParkingPath);
            }
            else
            {
                prefabObj = UtilsTools.LoadGameObject(TaskParkingPath);
            }
            prefabObj.transform.SetParent(taskTransRoot);
            prefabObj.transform.position = tran.position;
            prefabObj.transform.rotation = tran.rotation;
            MissionParkingItem item = prefabObj.AddComponent<MissionParkingItem>();
            item.Init(item);
            // Markers start hidden; SetAnimState shows one when its mission enters InTheTask.
            prefabObj.SetActive(false);
            listResult.Add(item);
        }
        return listResult;
    }
    /// <summary>
    /// 绑定后的准备
    /// 初始化
    /// </summary>
    /// <param name="item"></param>
    private void Init(MissionParkingItem item)
    {
        // Clears any wheels counted so far so the trigger count starts from zero.
        wheelTrans.Clear();
    }

    /// <summary>
    /// 根据任务进度切换动画状态
    /// </summary>
    /// <param name="missionNums"></param>
    /// <param name="missionState"></param>
    public void SetAnimState(int missionNums, GameManager.MissionState missionState)
    {
        // Before BuildBind has run nothing is built, so the call does nothing.
        if (listResult == null)
        {
            return;
        }
        // Mission numbers past the end of the list are ignored; e.g. with three markers,
        // missionNums 3 does nothing.
        if (missionNums >= listResult.Count)
        {
            return;
        }
        if ((int)GameConfig.NoviceGuideType == 0)
        {
            // Each state change acts on the marker at missionNums, which need not be the instance
            // this is called on.
            switch (missionState)
            {
                case GameManager.MissionState.InTheTask:
                    listResult[missionNums].gameObject.SetActive(true);//显示停车位

                    listResult[missionNums].GetComponent<Animation>().Play(AnimTaskParkingCurrent);

                    break;

                case GameManager.MissionState.ReadyComplete:
                    listResult[missionNums].GetComponent<Animation>().Play(AnimTaskParkingReach);
                    break;

                case GameManager.MissionState.Complete:

                    listResult[missionNums].GetComponent<Animation>().Stop();
                    // Started on TimerManager rather than on this component, so the coroutine
                    // keeps running even if this marker's GameObject goes inactive first.
                    TimerManager.Instance.StartCoroutine(GuideEffectFinish(missionNums));
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (missionState)
            {
                case GameManager.MissionState.InTheTask:
                    listResult[missionNums].gameObject.SetActive(true);//显示停车位

                    listResult[missionNums].GetComponent<Animation>().Play(AnimTaskParkingCurrent);
                    listResult[missionNums].transform.Find(EffectTaskParkingCurrent).gameObject.SetActive(true);

                    break;

                case GameManager.MissionState.ReadyComplete:
                    listResult[missionNums].GetComponent<Animation>().Play(AnimTaskParkingReach);

                    listResult[missionNums].transform.Find(EffectTaskParkingCurrent).gameObject.SetActive(false);
                    listResult[missionNums].transform.Find(EffectTaskParkingReach).gameObject.SetActive(true);

                    break;

                case GameManager.MissionState.Complete:

                    listResult[missionNums].GetComponent<Animation>().Stop();

                    // Swaps the reach effect for the leave effect; EffectFinish hides both the
                    // leave effect and the marker 1.5 seconds later.
                    listResult[missionNums].transform.Find(EffectTaskParkingReach).gameObject.SetActive(false);
                    //轮胎漂移预设体播放特效
                    listResult[missionNums].transform.Find(EffectTaskParkingOut).gameObject.SetActive(true);
                    TimerManager.Instance.StartCoroutine(EffectFinish(missionNums));
                    break;
                default:
                    break;
            }
        }
    }

    private IEnumerator GuideEffectFinish(int missionNums)
    {
        yield return new WaitForSeconds(1.5f);
        listResult[missionNums].gameObject.SetActive(false);
    }

    private IEnumerator EffectFinish(int missionNums)
    {
        yield return new WaitForSeconds(1.5f);
        listResult[missionNums].transform.Find(EffectTaskParkingOut).gameObject.SetActive(false);
        listResult[missionNums].gameObject.SetActive(false);
    }

    /// <summary>
    /// 车辆部分轮胎进入范围（不是全部车轮）
    /// </summary>
    private List<Transform> wheelTrans = new List<Transform>();
    /// <summary>
    /// 车轮进入了任务区域
    /// </summary>
    private bool _isReadyComplete = false;

    /// <summary>
    /// Only colliders tagged VehicleWheel count. Each wheel transform is stored once, so repeated
    /// enter events from one wheel cannot inflate the count.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "VehicleWheel")
        {
            if (!wheelTrans.Contains(other.transform))
            {
                wheelTrans.Add(other.transform);
            }
            // Fires only on the entry that makes the count exactly four; a fifth distinct wheel
            // would not fire it again.
            if (wheelTrans.Count == 4)
            {
                _isReadyComplete = true;
                if (OnMeetTheTaskHandle != null)
                {
                    OnMeetTheTaskHandle();
                }
            }
        }
    }
    /// <summary>
    /// Any wheel leaving after the ready state clears it and raises the un-meet event once. E.g.
    /// with four wheels in, one leaves, the count drops to three and the event fires; a second
    /// wheel leaving raises nothing.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "VehicleWheel")
        {
            if (wheelTrans.Contains(other.transform))
            {
                wheelTrans.Remove(other.transform);
            }
            if (_isReadyComplete)
            {
                _isReadyComplete = false;
                if (OnUnMeetTheTaskHandle != null)
                {
                    OnUnMeetTheTaskHandle();
                }
            }
        }
    }

    void Update()
    {


    }
}
