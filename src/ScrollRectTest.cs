/*
 * A horizontal level picker. Each child of the content is wrapped in a RectItem and keyed 1 to N
 * in child order. Start pads the grid so the first cell sits at the screen centre, and it selects
 * item 1. Every scroll value change works out which item is nearest the centre. It then plays the
 * shrink clip on the old item and the grow clip on the new one, so one item is enlarged at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ScrollRectTest : MonoBehaviour,IDragHandler
{
    /// <summary>
    /// Stops any running clip before playing the enlarge or shrink clip, so a fast scroll cuts the
    /// previous clip off.
    /// </summary>
    public class RectItem
    {
        const string Anim_Largen = "UILevelLargen";
        const string Anim_Lessen = "UILevelLessen";

        Transform Root;
        Animation Anim;

        public RectItem(Transform transform)
        {
            Root = transform;
            Anim = transform.GetComponent<Animation>();
        }

        public void Select()
        {
            Anim.Stop();
            Anim.Play(Anim_Largen);
        }

        public void UnSelect()
        {
            Anim.Stop();
            Anim.Play(Anim_Lessen);
        }
    }

    public ScrollRect scrollRect;
    public RectTransform rectTransform;
    public RectTransform contentRectTransform;

    Dictionary<int, RectItem> DicItems;
    RectItem CurItem;

    UnityEngine.UI.GridLayoutGroup layoutGroup;

    float cellSize;
    float spacing;

    float FirstOffset;
    float IntervalOffset;
    private void Awake()
    {
        layoutGroup = contentRectTransform.GetComponent<GridLayoutGroup>();

        scrollRect.onValueChanged.AddListener((Vector2 x) =>
        {
            ValueChange(x);
        });

        DicItems = new Dictionary<int, RectItem>();
        int i = 0;
        foreach (Transform child in contentRectTransform)
        {
            RectItem rectItem = new RectItem(child);
            // The pre-increment makes the first child key 1, which matches the +1 in
            // CalculateLevel.
            DicItems.Add(++i, rectItem);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        
    }

    private void Start()
    {
        cellSize = layoutGroup.cellSize.x;
        spacing = layoutGroup.spacing.x;
        // For a cell of 200 and spacing of 20, FirstOffset is 110 and IntervalOffset, one cell
        // pitch, is 220.
        FirstOffset = cellSize / 2 + spacing / 2;
        IntervalOffset = cellSize + spacing;

        RectOffset temp = new RectOffset();
        // Integer maths: on a 1080-wide screen with 200-wide cells, left and right padding are
        // 440, which centres the first and last cells.
        temp.left = Screen.width / 2 - (int)layoutGroup.cellSize.x/2;
        temp.right = temp.left;

        layoutGroup.padding = temp;

        SelectItem(DicItems[1]);

    }

    void ValueChange(Vector2 vector)
    {
        CalculateLevel();
    }

    void CalculateLevel()
    {
        // With FirstOffset 110 and pitch 220: at x = 0, ceil(-0.5) is 0, giving item 1. At x =
        // -111, ceil(0.005) is 1, giving item 2. So the selection switches half a pitch past each
        // cell.
        int targetIndex = Mathf.CeilToInt((-contentRectTransform.anchoredPosition.x - FirstOffset) / IntervalOffset) + 1;
        // Indexes outside 1..Count are ignored, and so is the current item, so animations only
        // restart on a real change.
        if (targetIndex >0 && targetIndex <= DicItems.Count && CurItem != DicItems[targetIndex])
        {
            SelectItem(DicItems[targetIndex]);
        }
    }


    void SelectItem(RectItem rectItem)
    {
        if (CurItem != null)
        {
            CurItem.UnSelect();
        }
        rectItem.Select();
        CurItem = rectItem;
    }
    private void Update()
    {

    }


}
