/// <summary>
/// Callback that receives a single visibility flag in its isVisble parameter.
/// </summary>
public delegate void DialogVisbleChangedEventHandle(bool isVisble);
