/*
 * Plain data holder for one follow-up record, identified by FollowUpID and tied to a student by
 * StudID; it has no behavior.
 */
using System;

namespace Velbeno.Mediclaim{
    public class GETfollowup
    {
        public int FollowUpID { get; set; }
        public string FollowUpName { get; set; }
        public double MothlyReqAmt { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string CreatedDate { get; set; }
        /// <summary>
        /// Typed as object, so it holds any value or null.
        /// </summary>
        public object ModifiedDate { get; set; }
        public int StudID { get; set; }
        public object approval { get; set; }
    }
}
