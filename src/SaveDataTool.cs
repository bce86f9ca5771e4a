/*
 * Uses reflection to copy each public field value of a base-type object onto a derived-type
 * object.
 */
using System.Reflection;
public class SaveDataTool
{
	public static void CopyFieldFrom<TParent, TChild> (TParent parent, TChild child) where TChild : TParent, new()
	{
		FieldInfo[] fieldInfos = parent.GetType ().GetFields ();
		foreach (var item in fieldInfos)
		{
			item.SetValue (child, item.GetValue (parent)); 
		}

	}

}
