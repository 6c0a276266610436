/*
 * Plain data holder for one claim record: doctor and hospital contacts, disease and patient
 * details, and help fields, tied to a student by StudID; it has no behavior.
 */
namespace Velbeno.Mediclaim
{
   public class medcliam
    {
        public int MediclaimID { get; set; }
        public string DoctorName { get; set; }
        public string HospitalName { get; set; }
        public string TelephoneNo { get; set; }
        public string MobileNo { get; set; }
        public string FaxNo { get; set; }
        public string EmailID { get; set; }
        public string Address { get; set; }
        public string Disease_Name { get; set; }
        public string CreatedDate { get; set; }
        /// <summary>
        /// ModifiedDate and approval are typed as object and accept any value or null, while
        /// CreatedDate and PatientAge are strings.
        /// </summary>
        public object ModifiedDate { get; set; }
        public int StudID { get; set; }
        public object approval { get; set; }
        public string PatientName { get; set; }
        public string PatientAge { get; set; }
        public string IsHelp { get; set; }
        public string HelpYes { get; set; }
        public string helpORG { get; set; }
        public string helpRECV { get; set; }
    }
}
