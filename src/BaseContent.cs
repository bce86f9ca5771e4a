/*
 * Base for records loaded from split text rows, keyed by an integer Id.
 */
using System.Collections.Generic;

public abstract class BaseContent
{
    public int Id;

    protected BaseContent(){}
    
    public virtual void FormatTxtData(List<string> rowData)
    {
        // Throws if the first cell is missing or not an integer.
        Id = int.Parse(rowData[0]);
    }
}
