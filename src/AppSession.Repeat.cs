namespace Obsalin
{
    /// <summary>
    /// App Session
    /// </summary>
    public class AppSession
    {
        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Last Process
        /// </summary>
        public string LastProcess { get; set; }

        /// <summary>
        /// Search Keyword
        /// </summary>
        public string SearchKeyword { get; set; }

        /// <summary>
        /// Category
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// TargetLimit
        /// </summary>
        public int TargetLimit { get; set; } = 10;

        /// <summary>
        /// IsDebug
        /// </summary>
        public bool IsDebug { get; set; } = false;

        /// <summary>
        /// IsLoadImage
        /// </summary>
        public bool IsLoadImage { get; set; } = false;

        /// <summary>
        /// Page
        /// </summary>
        public int Page { get; set; } = 1;

        /// <summary>
        /// ScrollKe
        /// </summary>
        public int ScrollKe { get; set; } = 1;

        /// <summary>
        /// IsProcessing
        /// </summary>
        public bool IsProcessing { get; set; } = false;

        /// <summary>
        /// IsStopScroll
        /// </summary>
        public bool IsStopScroll { get; set; } = false;

        /// <summary>
        /// Cfg
        /// </summary>
        public AppSettings Cfg { get; set; }

        /// <summary>
        /// LeadTargets
        /// </summary>
        public System.Collections.Generic.List<LeadTarget> Targets { get; set; }

        /// <summary>
        /// Results
        /// </summary>
        public System.Collections.Generic.List<Lead> Results { get; set; }

        /// <summary>
        /// Logs
        /// </summary>
        public System.Collections.Generic.List<Log> Logs { get; set; }

        /// <summary>
        /// ListIds
        /// </summary>
        public System.Collections.Generic.List<string> ListIds { get; set; }

        /// <summary>
        /// ListIdsStr
        /// </summary>
        public System.Collections.Generic.List<string> ListIdsStr { get; set; }

        /// <summary>
        /// JmlInsert
        /// </summary>
        public int JmlInsert { get; set; } = 0;

        /// <summary>
        /// JmlUpdate
        /// </summary>
        public int JmlUpdate { get; set; } = 0;

        /// <summary>
        /// JmlIgnored
        /// </summary>
        public int JmlIgnored { get; set; } = 0;

        /// <summary>
        /// LastUpdate
        /// </summary>
        public System.DateTime LastUpdate { get; set; }

        /// <summary>
        /// AppSession
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="cfg"></param>
        public AppSession(string code, string name, AppSettings cfg)
        {
            // Every list starts empty and every string starts as "", so callers can add or compare
            // right after construction without null checks; only Code, Name and Cfg come from the
            // arguments and may still be null.
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            // These repeat the property initializers, so changing a default in one place alone
            // still leaves the constructor's value in force, because it runs after the
            // initializers.
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;
            // The settings object is held by reference, not copied, so edits made elsewhere to it
            // show through this session.
            Cfg = cfg;
            Targets = new System.Collections.Generic.List<LeadTarget>();
            Results = new System.Collections.Generic.List<Lead>();
            Logs = new System.Collections.Generic.List<Log>();
            ListIds = new System.Collections.Generic.List<string>();
            ListIdsStr = new System.Collections.Generic.List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            // LastUpdate is kept in UTC both here and in SetData, so comparisons between the two
            // stay consistent; convert to local time only for display.
            LastUpdate = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <param name="logs">The logs.</param>
        public void SetData(System.Collections.Generic.List<Lead> results, System.Collections.Generic.List<Log> logs)
        {
            // The given lists replace the current ones as references, not merged or copied; later
            // changes by the caller show here, and passing null leaves Results or Logs null.
            Results = results;
            Logs = logs;

            // Stamped after both lists are swapped, so LastUpdate marks when the data was last
            // replaced.
            LastUpdate = System.DateTime.UtcNow;
        }
    }
}
