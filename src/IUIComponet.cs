/*
 * Contract for a UI component: its type, GameObject and Transform, a visibility flag with a
 * setter, and methods to init, recycle, unload textures and handle button clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IUIComponet
{
    bool IsVisble
    {
        get;
    }

    UIComType ComType
    {
        get;
    }

    GameObject ComGo
    {
        get;
    }

    Transform ComTran
    {
        get;
    }

    void Init();

    void Recycle();

    void UnloadTexture();

    void SetVisble(bool isVisble);

    void OnBtnClick(Button btn);
}
