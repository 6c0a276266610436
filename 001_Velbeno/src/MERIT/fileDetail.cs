/*
 * Holds one upload: file bytes, file name, user id and chosen document type.
 */
using Xamarin.Forms;

namespace Velbeno.MERIT
{
    public class fileDetail
    {
        public int FileID { get; set; }
        public string FileName { get; set; }
        public byte[] databyte { get; set; }
        public string docname { get; set; }


    }
}
