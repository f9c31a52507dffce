/*
 * One ad showing, stored as a SQL row. Tk holds the DateTime ticks at start and is the primary
 * key.
 */
using System;
using SimpleSQL;

[Serializable]
public class ShowAdsRecord
{
    [PrimaryKey]
    public long Tk { get; set; }

    public string PId { get; set; }

    public string AdCId { get; set; }

    public bool Opened { get; set; }
}
