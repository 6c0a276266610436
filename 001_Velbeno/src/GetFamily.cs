/*
 * Holds a student's family details as plain settable properties with no logic: parents' contact
 * data, household counts, income and housing costs. Counts are ints and money amounts are doubles,
 * and the self-typed list lets one object carry several family records.
 */
using System.Collections.Generic;

namespace Velbeno
{
    public class GetFamily
    {
        public string Mname { get; set; }
        public string Father_Occ { get; set; }
        public string Father_Add { get; set; }
        public string Father_Mob { get; set; }
        public string Father_Email { get; set; }
        public string Mother_Name { get; set; }
        public string Mother_occ { get; set; }
        public string Mother_Add { get; set; }
        public string Mother_Mob { get; set; }
        public string Mother_Email { get; set; }
        public int No_of_Eaerning_Person { get; set; }
        public int No_of_Non_Earning_Person { get; set; }
        /// <summary>
        /// Set independently; nothing here derives it from the earning and non-earning counts.
        /// </summary>
        public int total { get; set; }
        public int Qual_10th { get; set; }
        public int No_of_Person_Curr_Persuing_Edu { get; set; }
        public double Annual_income { get; set; }
        public string House_Own { get; set; }
        public double Rent_Per_Month { get; set; }
        public double Elect_BillAmt { get; set; }
        public List<GetFamily> GetFamilies { get; set; }
    }
}
