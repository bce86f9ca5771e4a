/*
 * Turns one table row into an interior skin record by reading columns in a fixed order. It splits
 * the prefab path column into a list with the sprite folder prefixed to each entry, and maps the
 * type text to an enum.
 */
using System.Collections.Generic;
using UnityEngine;
using SoldaTec;

public class InteriorContent : BaseContent
{
    public enum GetWayType
    {
        None,
        Lock,
        SignIn
    }

    public enum InteriorType
    {
        Steer, //方向盘
        Gear , //档位
        DashBoard  //仪表盘
    }
    
    public bool IsLoad;
    public int Name;
    public InteriorType Type;
    public List<string> PrefabPaths;
    public int SeriesNumber;
    public GetWayType GetWay;
    public int GetWayValue;
    
    private const string PrePath = "UISprites\\InteriorSkin\\";
    
    public override void FormatTxtData(List<string> rowData)
    {
        //默认当前表格的第一个为ID
        int index = -1;
        // Each field pre-increments index, so the row's column order must match this assignment
        // order exactly.
        Id = int.Parse(rowData[++index]);
        // Only the exact text "1" means loaded; any other value gives false.
        IsLoad = rowData[++index] == "1" ? true : false;
        Name = int.Parse(rowData[++index]);
        Type = GetType(rowData[++index].ToString());
        PrefabPaths = rowData[++index].ToString().GetDatasFromSign("|");
        for (int i = 0; i < PrefabPaths.Count; i++) {
            // Each entry gets PrePath prepended, so "Wheel01" becomes
            // "UISprites\InteriorSkin\Wheel01".
            PrefabPaths[i] = PrePath + PrefabPaths[i];
        }
        SeriesNumber = int.Parse(rowData[++index].ToString());
        GetWay = rowData[++index].ReturnEnumType<GetWayType>();
        GetWayValue = int.Parse(rowData[++index].ToString());
    }

    private InteriorType GetType(string type)
    {
	    switch (type)
	    {
		    case "Steer":
			    return InteriorType.Steer;
			case "Gear":
				return InteriorType.Gear;
			case "DashBoard":
				return InteriorType.DashBoard;
			default:
				// Any unmatched text, including a case mismatch such as "steer", falls back to
				// Steer instead of failing.
				return InteriorType.Steer;
	    }
    }
}
