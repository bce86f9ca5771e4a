using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the list items. An item is the prefab "UI/Item/" + its UIComType under a parent node;
/// a recycled item waits, hidden, for the next CreateInstance of its type.
/// </summary>
public abstract class UIComponet : IUIComponet
{
    private const string PREFAB_PATH = "UI/Item/";

    /// <summary>
    /// Recycled items per type, taken again by CreateInstance.
    /// </summary>
    private static Dictionary<UIComType, Stack<UIComponet>> _dicRecycled = new Dictionary<UIComType, Stack<UIComponet>>();

    public UIComType ComType { get; private set; }

    public GameObject ComGo { get; private set; }

    public Transform ComTran { get; private set; }

    public bool IsVisble
    {
        get { return ComGo.activeSelf; }
    }

    /// <summary>
    /// Makes an item under parent, or reuses a recycled one of the same type, and runs its Init.
    /// </summary>
    public static T CreateInstance<T>(UIComType comType, Transform parent) where T : UIComponet, new()
    {
        Stack<UIComponet> recycled;
        if (_dicRecycled.TryGetValue(comType, out recycled) && recycled.Count > 0)
        {
            T reused = (T)recycled.Pop();
            reused.ComTran.SetParent(parent, false);
            // Last under the parent, where a new item would go, so a list keeps its order.
            reused.ComTran.SetAsLastSibling();
            reused.ComGo.SetActive(true);
            reused.Init();
            return reused;
        }

        T com = new T();
        com.ComType = comType;
        com.ComGo = Object.Instantiate(Resources.Load<GameObject>(PREFAB_PATH + comType), parent);
        com.ComGo.name = comType.ToString();
        com.ComTran = com.ComGo.transform;
        com.Init();
        return com;
    }

    public virtual void Init()
    {

    }

    /// <summary>
    /// Hides the item and keeps it for reuse.
    /// </summary>
    public virtual void Recycle()
    {
        ComGo.SetActive(false);
        if (!_dicRecycled.ContainsKey(ComType))
        {
            _dicRecycled.Add(ComType, new Stack<UIComponet>());
        }
        _dicRecycled[ComType].Push(this);
    }

    public virtual void UnloadTexture()
    {

    }

    public virtual void SetVisble(bool isVisble)
    {
        ComGo.SetActive(isVisble);
    }

    public virtual void OnBtnClick(Button btn)
    {

    }
}
