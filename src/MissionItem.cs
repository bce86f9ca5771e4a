/*
 * Shows one daily task in a list. Init caches child nodes and wires the claim button. SetCom picks
 * the task by index from the task manager's current daily tasks, and it must come before
 * LoadStaticInfo or RefreshShow because both use that task. RefreshShow fills the texts, then
 * shows exactly one of three nodes: claimed, claimable or progress. Claiming credits the reward to
 * money or energy and switches the nodes directly.
 */
using DataVersion10;
using UnityEngine;
using UnityEngine.UI;
public class MissionItem : UIComponet
{
    Text _txtTitle;
    Text _txtContent;
    Text _txtMoneyValue;
    Text _txtReward;
    Text _txtMissionCount;
    Transform _nodeProgress;
    Transform _nodeGetAward;
    Transform _nodeComplete;
    MultiImageButton _btnGetAward;
    int _curTaskIndex;

    int _curTaskId;
    bool _isGetAward;

    DailyTask _dailyTask;

    public override void Init()
    {
        base.Init();
        _isGetAward = false;
        _txtTitle = ComTran.Find("TxtName").GetComponent<Text>();
        _txtContent = ComTran.Find("TxtLore").GetComponent<Text>();
        _txtMoneyValue = ComTran.Find("TxtBonus/ImgIcon/TxtValue").GetComponent<Text>();
        _txtReward = ComTran.Find("TxtBonus").GetComponent<Text>();

        _txtMissionCount = ComTran.Find("BtnProgress/Txt1").GetComponent<Text>();
        _nodeProgress = ComTran.Find("BtnProgress");
        _nodeGetAward = ComTran.Find("BtnComplete");
        _nodeComplete = ComTran.Find("UIComplete");
        _btnGetAward = ComTran.Find("BtnComplete").GetComponent<MultiImageButton>();
        _btnGetAward.onClick.RemoveAllListeners();
        _btnGetAward.onClick.AddListener(() => { OnBtnClick(_btnGetAward); });
    }

    public void SetCom(int taskIndex)
    {
        _curTaskIndex = taskIndex;
        InitShow();
    }

    /// <summary>
    /// 静态内容的显示
    /// </summary>
    public void LoadStaticInfo()
    {
        _dailyTask.RefreshContent();
        // The title uses a 1-based number, so index 0 shows as "1".
        _txtTitle.text = LanguageManager.Instance.GetValueToFormat(1006003, (_curTaskIndex + 1).ToString());
        _txtContent.text = _dailyTask.Content;
        _txtReward.text = LanguageManager.Instance.GetValue(1006006);
    }
    /// <summary>
    /// 读取任务初始化数据
    /// </summary>
    private void InitShow()
    {

        _dailyTask = TaskManager.Instance.CurDailyTasks[_curTaskIndex];

    }
    /// <summary>
    /// 刷新任务内容
    /// </summary>
    public void RefreshShow()
    {

        LoadStaticInfo();
        _dailyTask.RefreshTaskReward();
        _txtMoneyValue.text = _dailyTask.TaskReward.ToString();

        _nodeProgress.gameObject.SetActive(false);
        _nodeGetAward.gameObject.SetActive(false);
        _nodeComplete.gameObject.SetActive(false);
        // The claimed check comes first, so a task that is both complete and claimed shows the
        // completed node.
        if (_dailyTask.IsGetReward)
        {
            _nodeComplete.gameObject.SetActive(true);
        }
        else if (_dailyTask.IsComplete)
        {
            _nodeGetAward.gameObject.SetActive(true);
        }
        else
        {
            _nodeProgress.gameObject.SetActive(true);
            // The current count is truncated to an int, so 2.7 of 5 shows as "2/5".
            _txtMissionCount.text = ((int)_dailyTask.CurTaskCount).ToString() + "/" + _dailyTask.TaskCompleteCount;
        }

    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    private void OnBtnClick(Button btn)
    {
        if (btn == _btnGetAward)
        {
            var count = _dailyTask.GetReward();
            // The reward type is compared by its enum name, and any type other than "Money" is
            // credited as energy.
            if (_dailyTask.TaskRewardType.ToString() == "Money")
            {
                PlayerPrefsTools.MoneyPlusOrMinus(count);
            }
            else
            {
                SaveDataManager.Instance.EnergyPlusOrMinus(count);
            }

            // The nodes are swapped here without calling RefreshShow.
            _nodeGetAward.gameObject.SetActive(false);
            _nodeComplete.gameObject.SetActive(true);
        }
    }

    public void TaskCompleteOneTime()
    {

    }
}
