/// <summary>
/// Callback that takes an untyped data object together with a UIComponet.
/// </summary>
public delegate void OnUpdateDataItemHandle(object data, UIComponet com);
