/*
 * Holds one school record for a student and financial year: school contact details, fee amount and
 * payment type, standard, percentage, audit fields and a list of further records of the same type.
 */
using System.Collections.Generic;

namespace Velbeno
{
    public class Std
    {
        public string Stud_Id { get; set; }
        public string Financial_Year { get; set; }
        public string School_Name { get; set; }
        public string School_Telno { get; set; }
        public string School_Add { get; set; }
        public string School_Email { get; set; }
        public string School_Type { get; set; }
        public double School_Fees { get; set; }
        public string School_Fees_Pay_Type { get; set; }
        public string Standard_Id { get; set; }
        public string Percentage { get; set; }
        public string Created_date { get; set; }
        public int? Created_by { get; set; }
        /// <summary>
        /// Typed as object, so any value or null fits here, and readers must cast before using it
        /// as a date.
        /// </summary>
        public object Modified_date { get; set; }
        public object Modified_by { get; set; }
        public int SchoolID { get; set; }
        public string GRNO { get; set; }
        public string OtherStandard { get; set; }
        /// <summary>
        /// Each entry is itself a Std, so one record can carry nested school records.
        /// </summary>
        public List<Std> ScStds { get; set; }
    }

}
