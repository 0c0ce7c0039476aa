/*
 * Reply holding a list of script results, each success or failure, plus total execution time of
 * all scripts.
 */
using System;
using System.Collections.Generic;
using CloudContracts.King5Commands;

namespace King.Gateway.CloudContracts.King5Commands
{
    public class PlaceStoredProcedureReplies : ReplyBase<PlaceStoredProcedureStatistics>
    {
        /// <summary>
        /// Leaves Results null; the int overload starts it as an empty list.
        /// </summary>
        public PlaceStoredProcedureReplies() { }

        public PlaceStoredProcedureReplies(int numberOfResults)
        {
            Results = new List<NamedScriptResult>();
        }

        public List<NamedScriptResult> Results { get; set; }
        public TimeSpan ExecutionTimeOfAllScripts { get; set; }
    }
}
