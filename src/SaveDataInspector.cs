/*
 * Odin inspector component for viewing and editing one field of the live save data in the editor.
 * ReadData shows the inspector's and the save data's structure versions, taken from their
 * namespaces, and copies YesterdayHadLogin into the inspector field. CoverSaveData writes that
 * field back and saves through SaveDataManager. ReadData must run first, because CoverSaveData
 * does nothing while _data is null.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class SaveDataInspector : SerializedMonoBehaviour
{
    [FoldoutGroup("登入记录")]
    [LabelText("昨天是否登入")]
    public bool YesterDayHadLogin;

    private DataVersion10.SaveDataContent _data;

    [ShowIf("CheckVersion", true)]
    [BoxGroup("存档结构情况")]
    [UnityEngine.SerializeField]
    [HideLabel]
    [InfoBox("请校对实际存档数据结构与SaveDataInspector的结构是否一致!", InfoMessageType.Error)]
    public string CurVersion = string.Empty;

    [ShowIf("CheckVersion", true)]
    [BoxGroup("存档结构情况")]
    [HideLabel]
    public string SaveDataVersion = string.Empty;

    Color ColorRed
    {
        get
        {
            return Color.red;
        }
    }

    Color ColorGreen
    {
        get
        {
            return Color.green;
        }
    }

    Color ColorYellow
    {
        get
        {
            return Color.yellow;
        }
    }

    public void CoverSaveData()
    {
        if (_data != null)
        {
            _data.LoginRecord.YesterdayHadLogin = this.YesterDayHadLogin;
            SaveDataManager.SaveDateInEditor();
            Debug.Log("存档覆盖成功！");
        }
    }

    [ContextMenu("复制存档")]
    public void ReadData()
    {
        this.CurVersion = "修改器结构版本：" + this.LocalVersionStr;
        this.SaveDataVersion = "存档结构版本：" + SaveDataManagerVersionStr;
        // On a version mismatch it returns before _data is set, so CoverSaveData stays a no-op.
        if(this.CheckVersion)
        {
            return;
        }
        this._data = SaveDataManager.Instance.Data;
        this.YesterDayHadLogin = this._data.LoginRecord.YesterdayHadLogin;
    }

    bool CheckVersion
    {
        get
        {
            // True means the types differ, and ShowIf then reveals the version boxes with their
            // error note.
            if(SaveDataManager.Instance.Data.GetType() != typeof(DataVersion10.SaveDataContent))
            {
                return true;
            }
            return false;
        }
    }

    public string LocalVersionStr
    {
        get
        {
            return typeof(DataVersion10.SaveDataContent).Namespace;
        }
    }
    public static string SaveDataManagerVersionStr
    {
        get
        {
            return SaveDataManager.Instance.Data.GetType().Namespace;
        }
    }

}
