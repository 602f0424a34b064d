/*
 * Holds a portal user's name, email, password, company and audit fields; the example fills it to
 * register, then logs in with its EmailId and password.
 */
namespace PRIDETIX.Co.In.PresentationLayer
{
    using System;

    /// <summary>
    /// This Class holds a portal user's account values
    /// </summary>
    public class UserDOM
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailId { get; set; }
        public string password { get; set; }
        public string CurrentPwd { get; set; }
        public string CompanyName { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Modifiedby { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
