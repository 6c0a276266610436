using SQLite;
using System;

namespace XamarinForms.SQLite
{
    public class MEDfollowup  
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int flag { get; set; }
        public int FollowUpID { get; set; }
        public string StudID { get; set; }
        public string FollowUpName { get; set; }
        public double MothlyReqAmt { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}
