/*
 * Holds a student's personal and address details as settable strings with no validation or logic.
 * Date of birth, PIN code and yes/no answers are strings too, so their format depends on whoever
 * fills them.
 */
using System.Collections.Generic;

namespace Velbeno
{
    public class GetPersonal
    {
        public string Lname { get; set; }
        public string Fname { get; set; }
        public string Mname { get; set; }
        public string Mother_Name { get; set; }
        public string AadharNo { get; set; }
        public string MobNo { get; set; }
        public string emailId { get; set; }
        public string gender { get; set; }
        public string telno { get; set; }
        public string address { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string area { get; set; }
        public string pincode { get; set; }
        public string singleparent { get; set; }
        /// <summary>
        /// Nothing here ties this value to singleparent, and likewise is_handi_yes is not tied to
        /// is_handi.
        /// </summary>
        public string singleparent_yes { get; set; }
        public string is_handi { get; set; }
        public string is_handi_yes { get; set; }
        public string RentedResidence { get; set; }
        public string Landmark { get; set; }
        public string DOB { get; set; }
        public string DistrictName { get; set; }
        public string Jamat { get; set; }
        public List<GetPersonal> GetPersonals { get; set; }
    }
}
