/*
 * A data record holding one user's login name and password, numeric id, names, image string,
 * student id and confirmation flag, with a nested list of further People.
 */
using System.Collections.Generic;

namespace Velbeno
{
    public class People
    {
       
        public string username { get; set; }
        public string password { get; set; }
        public int userid { get; set; }
        public string Lname { get; set; }
        public string Fname { get; set; }
        public string Image { get; set; }
        public string Stud_Id { get; set; }
        public int IsConfirm { get; set; }
        public List<People> Peoples{ get; set;}
    }
}
