/*
 * Carries one content page between the portal and the data layer: its text, links, file and image
 * details, ordering numbers, category and a DataTable of categories. Action names the step to
 * take; the example sends "Insert" to save a page and "Menu" to list the menu.
 */
namespace PRIDETIX.Co.In.PresentationLayer
{
    using System.Data;

    /// <summary>
    /// This Class holds a content page's values, its categories
    /// and the Action that the stored procedure takes
    /// </summary>
    public class AddPageDom
    {
        public string PageName { get; set; }
        public string PageTitle { get; set; }
        public string PageTypeID { get; set; }
        public string PageTypeName { get; set; }
        public string Contents { get; set; }
        public string FileTitle { get; set; }
        public string SubmittedBy { get; set; }
        public string FileSize { get; set; }
        public int Downloads { get; set; }
        public string Url { get; set; }
        public string ImagePDFUrl { get; set; }
        /// <summary>
        /// OrderById, SubOrderById, PID, CategoryId and Downloads are ints, so when left unset they
        /// are 0, not null.
        /// </summary>
        public int OrderById { get; set; }
        public int SubOrderById { get; set; }
        public int PID { get; set; }
        public string ImageName { get; set; }
        public string ImageTitle { get; set; }
        public string Category { get; set; }
        public int CategoryId { get; set; }
        public string SubCategory { get; set; }
        public string Action { get; set; }
        public DataTable dtCategory { get; set; }
    }
}
