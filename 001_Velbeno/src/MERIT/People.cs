/*
 * Plain data holder for one person's login fields, numeric id, name parts, image, mobile number
 * and document name; it has no behaviour.
 */
using System.Collections.Generic;

namespace Velbeno.MERIT
{
    public class People
    {
        public string username { get; set; }
        public string password { get; set; }
        public int userid { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Image { get; set; }
        public string MiddleName { get; set; }
        public string MobileNo { get; set; }
        public string JamatName { get; set; }
        public string DocumentName { get; set; }
        /// <summary>
        /// A list of the same type, so one instance can carry a collection of other entries.
        /// </summary>
        public List<People> Peopless { get; set; }
    }
}
