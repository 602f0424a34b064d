/*
 * Registers a new user through ILoginDAL and logs in with the same email and password, then saves
 * one page through IAddPageDAL and lists the menu. After each step it prints the rows the call
 * returns.
 */
namespace PRIDETIX.Co.In.Example
{
    using System;
    using System.Data;
    using PRIDETIX.Co.In.DAL;
    using PRIDETIX.Co.In.PresentationLayer;

    /// <summary>
    /// Uses the library as the portal does: registers a user and logs in,
    /// then saves a page and lists the menu
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ILoginDAL login = new LoginDAL();
            // Adding DateTime.Now.Ticks to the email gives each run its own address.
            UserDOM user = new UserDOM
            {
                FirstName = "Asha", LastName = "Rao", EmailId = "asha" + DateTime.Now.Ticks + "@example.com", password = "Secret1", CompanyName = "Acme",
                CreatedBy = "example", CreatedDate = DateTime.Now, Modifiedby = "example", ModifiedDate = DateTime.Now,
            };
            Console.WriteLine("Registered user " + login.SaveRegistration(user) + "; logged in as:");
            Print(login.LoginAccount(user.EmailId, user.password));

            IAddPageDAL pages = new AddPageDAL();
            AddPageDom page = new AddPageDom { PageName = "about-us", PageTitle = "About us", Contents = "<p>Who we are</p>", Url = "/about-us", OrderById = 1, Action = "Insert" };
            Console.WriteLine("Saved page " + pages.SavePageInfo(page) + "; the menu:");
            Print(pages.bindMenu(new AddPageDom { Action = "Menu" }));
        }

        private static void Print(DataSet ds)
        {
            // Only the first table is printed, and a DataSet with no tables makes this index
            // throw.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Each column's value is joined with " | ", and a DBNull shows as an empty string.
                Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
            }
        }
    }
}
