/*
 * Holds the mutable state of one collection session as plain fields behind get/set properties,
 * with no validation and no locking. The constructor gives every field a starting value, so the
 * lists begin empty rather than null and the counters begin at zero. SetData later swaps in whole
 * result and log lists and refreshes LastUpdate.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
/// <summary>
/// Data sesi aplikasi di-memory.
/// </summary>
public class AppSession
{
    #region [ Primitif ]
    private string _Code;
    private string _Name;
    private string _LastProcess;
    private string _SearchKeyword;
    private string _Category;
    private int _TargetLimit;
    private bool _IsDebug;
    private bool _IsLoadImage;
    private int _Page;
    private int _ScrollKe;
    private bool _IsProcessing;
    private bool _IsStopScroll;
    #endregion [ Primitif ]

    #region [ Singleton ]
    private AppSettings _Cfg;
    private List<LeadTarget> _Targets;
    #endregion [ Singleton ]

    #region [ Model ]
    private List<Lead> _Results;
    private List<Log> _Logs;
    #endregion [ Model ]

    #region [ View ]
    /// <summary>
    /// Both id lists start empty, and nothing in this class stops duplicate ids from being added to
    /// them.
    /// </summary>
    private List<string> _ListIds;
    private List<string> _ListIdsStr;
    #endregion [ View ]

    #region [ Statistik ]
    /// <summary>
    /// The insert, update and ignore counters change only through their setters, so callers must
    /// increment them themselves.
    /// </summary>
    private int _JmlInsert;
    private int _JmlUpdate;
    private int _JmlIgnored;
    #endregion [ Statistik ]

    #region [ Concurrency ]
    private DateTime _LastUpdate;
    #endregion [ Concurrency ]

    public string Code { get => _Code; set => _Code = value; }
    public string Name { get => _Name; set => _Name = value; }
    public string LastProcess { get => _LastProcess; set => _LastProcess = value; }
    public string SearchKeyword { get => _SearchKeyword; set => _SearchKeyword = value; }
    public string Category { get => _Category; set => _Category = value; }
    public int TargetLimit { get => _TargetLimit; set => _TargetLimit = value; }
    public bool IsDebug { get => _IsDebug; set => _IsDebug = value; }
    public bool IsLoadImage { get => _IsLoadImage; set => _IsLoadImage = value; }
    /// <summary>
    /// The setters accept any value with no range check, even though the constructor starts both
    /// Page and ScrollKe at 1.
    /// </summary>
    public int Page { get => _Page; set => _Page = value; }
    public int ScrollKe { get => _ScrollKe; set => _ScrollKe = value; }
    public bool IsProcessing { get => _IsProcessing; set => _IsProcessing = value; }
    public bool IsStopScroll { get => _IsStopScroll; set => _IsStopScroll = value; }

    public AppSettings Cfg { get => _Cfg; set => _Cfg = value; }
    public List<LeadTarget> Targets { get => _Targets; set => _Targets = value; }

    public List<Lead> Results { get => _Results; set => _Results = value; }
    public List<Log> Logs { get => _Logs; set => _Logs = value; }

    public List<string> ListIds { get => _ListIds; set => _ListIds = value; }
    public List<string> ListIdsStr { get => _ListIdsStr; set => _ListIdsStr = value; }

    public int JmlInsert { get => _JmlInsert; set => _JmlInsert = value; }
    public int JmlUpdate { get => _JmlUpdate; set => _JmlUpdate = value; }
    public int JmlIgnored { get => _JmlIgnored; set=> _JmlIgnored = value; }

    public DateTime LastUpdate { get => _LastUpdate; set => _LastUpdate = value; }

    #region [ Constructor ]
    /// <summary>
    /// The constructor starts the session at page 1, scroll 1 and a target limit of 10, with every
    /// flag false and every string empty.
    /// </summary>
    public AppSession(string code, string name, AppSettings cfg)
    {
        Code = code;
        Name = name;
        LastProcess = "";
        SearchKeyword = "";
        Category = "";
        TargetLimit = 10;
        IsDebug = false;
        IsLoadImage = false;
        Page = 1;
        ScrollKe = 1;
        IsProcessing = false;
        IsStopScroll = false;

        Cfg = cfg;
        Targets = new List<LeadTarget>();

        Results = new List<Lead>();
        Logs = new List<Log>();

        ListIds = new List<string>();
        ListIdsStr = new List<string>();

        JmlInsert = 0;
        JmlUpdate = 0;
        JmlIgnored = 0;
        // LastUpdate is taken in UTC both here and in SetData, so comparisons between the two stay
        // on one clock.
        LastUpdate = DateTime.UtcNow;
    }
    #endregion [ Constructor ]

    /// <summary>
    /// SetData stores the caller's list references directly, so later changes to those lists show
    /// up here, and it accepts null without any check.
    /// </summary>
    public void SetData(List<Lead> results, List<Log> logs)
    {
        Results = results;
        Logs = logs;
        LastUpdate = DateTime.UtcNow;
    }
}
}
