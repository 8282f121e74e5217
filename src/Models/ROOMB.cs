/*
 * Entity for the second room table, shaped like ROOMA. In-dates, out-dates and months are held as
 * plain integers, not DateTime values.
 */
namespace LINQ.Models {
using System;
    
public class ROOMB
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
