/*
 * Describes one uploaded document by id, names and user id; the audit fields are typed object, so
 * any value, null included, fits.
 */
using System;

namespace Velbeno
{
    public class GetDownloadMed_Merit
    {
        public int DocumentID { get; set; }
        public string DocumentName { get; set; }
        public string FileName { get; set; }
        public Object CreatedBy { get; set; }
        public Object CreatedDate { get; set; }
        public Object ModifiedBy { get; set; }
        public Object ModifiedDate { get; set; }
        public int UserID { get; set; }
    }
}
