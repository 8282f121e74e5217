/*
 * Entity for one row of the first room table. Nullable int properties map to nullable columns,
 * while NO stays 0 when left unset.
 */
namespace LINQ.Models {
using System;
    
public class ROOMA
{
    public int id { get; set; }
    public Nullable<int> CNIC { get; set; }
    public Nullable<int> CARD { get; set; }
    public Nullable<int> MOBILE { get; set; }
    public Nullable<int> INDATE { get; set; }
    public Nullable<int> OUTDATE { get; set; }
    public string FNAME { get; set; }
    public int NO { get; set; }
    public Nullable<int> INMONTH { get; set; }
    public Nullable<int> OUTMONTH { get; set; }
}
}
