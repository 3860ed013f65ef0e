/*
 * Holds the state of one directory run. An AppSession is built once from a code, a name and
 * settings. Its constructor sets every other field: blank search text, a limit of 10 targets,
 * paging and scrolling from 1, flags off, empty lists and zero counters. SetData later swaps in the
 * results and logs together and refreshes the timestamp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obsalin.Shared;
using Newtonsoft.Json;
using System.Net.Http;
namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string LastProcess { get; set; }

        public string SearchKeyword { get; set; }

        public string Category { get; set; }

        public int TargetLimit { get; set; }

        public bool IsDebug { get; set; }

        public bool IsLoadImage { get; set; }

        public int Page { get; set; }

        public int ScrollKe { get; set; }

        public bool IsProcessing { get; set; }

        public bool IsStopScroll { get; set; }

        public AppSettings Cfg { get; set; }

        public List<LeadTarget> Targets { get; set; }

        public List<Lead> Results { get; set; }

        public List<Log> Logs { get; set; }

        public List<string> ListIds { get; set; }

        public List<string> ListIdsStr { get; set; }

        public int JmlInsert { get; set; }

        public int JmlUpdate { get; set; }

        public int JmlIgnored { get; set; }

        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Every list starts non-null and empty, so callers can add to Targets, Results, Logs and
        /// the id lists at once without null checks.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = Module1.SERT("⛊⛢⛴⛮⛩⚧⛗⛢⛵⛦⛫⛦⛳⛦⛩⚧⛎⛩⛣⛲⛴⛳⛵⛮", 1165239943);
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            // Page and ScrollKe both count from 1, not 0.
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
            // UTC is used here and in SetData, so LastUpdate values always come from the same
            // clock.
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Keeps the passed list references rather than copying their items, so later changes to
        /// those lists show through this session. JmlInsert, JmlUpdate and JmlIgnored are left as
        /// they were.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }
}
