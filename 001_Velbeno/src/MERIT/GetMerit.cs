/*
 * Carries one merit-list applicant record: name and family details, contact and address fields,
 * identity and bank account numbers, school, standard and result, gender, and a user id.
 */
using System;

namespace Velbeno.MERIT
{
    public class GetMerit
    {
        public int MeritListID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string MotherName { get; set; }
        public string EmailId { get; set; }
        public string MobileNo { get; set; }
        public DateTime DOB { get; set; }
        public string Address { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Kept as text, so a leading zero survives.
        /// </summary>
        public string Pincode { get; set; }
        public string JamatName { get; set; }
        public string AdharCardNo { get; set; }
        public string TelNo { get; set; }
        public string BankName { get; set; }
        public string BankCity { get; set; }
        public string BranchName { get; set; }
        /// <summary>
        /// Kept as text, so leading zeros and long digit runs are not lost to integer limits.
        /// </summary>
        public string AccountNo { get; set; }
        public string IFSC { get; set; }
        public string BankAccountName { get; set; }
        public string SchoolName { get; set; }
        public string SchoolAddress { get; set; }
        public string Standard { get; set; }
        /// <summary>
        /// A decimal keeps marks such as 87.5 exact, without binary rounding.
        /// </summary>
        public decimal Percentage { get; set; }
        public string Gender { get; set; }
        public int UserID { get; set; }
    }
}
