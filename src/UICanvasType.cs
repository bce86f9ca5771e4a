/// <summary>
/// Spaced values leave room between layers; Low is 100, so zero matches none.
/// </summary>
public enum UICanvasType
{
    Low = 100,
    Mid = 400, //主界面
    Height = 600, //弹出框
    Top = 800, //提示类
}
