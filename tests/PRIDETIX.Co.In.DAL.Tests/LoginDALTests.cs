/*
 * Exercises LoginDAL's registration, login, password and vendor methods, each test starting from a
 * fresh e-mail. Saving methods are judged first by the number they return, an Id or a row count
 * for success and 0 for a duplicate or an unknown key, then by reading the row back through
 * LoginAccount, UpdateAccount, ForgetAccount or ResetActive. Vendor saves return only a count, so
 * what they stored is read with Data.Read by VendorEmailId. SaveVendorDetail must run before
 * SaveRegistrationDetails, which returns 0 for an e-mail not yet saved.
 */
namespace PRIDETIX.Co.In.DAL.Tests
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using PRIDETIX.Co.In.PresentationLayer;
    using Xunit;

    /// <summary>
    /// Each job of LoginDAL, through the SQL Server stand-in
    /// </summary>
    public class LoginDALTests
    {
        private readonly LoginDAL dal = new LoginDAL();

        /// <summary>
        /// Each call gives a new e-mail, so the first SaveRegistration in a test meets no earlier
        /// row with it.
        /// </summary>
        private static UserDOM NewUser(string password) => new UserDOM
        {
            FirstName = "Asha", LastName = "Rao", EmailId = Data.NewEmail(), password = password, CompanyName = "Acme",
            CreatedBy = "test", CreatedDate = DateTime.Now, Modifiedby = "test", ModifiedDate = DateTime.Now,
        };

        /// <summary>
        /// The two StateName rows let the update check show that the old states are replaced, not
        /// added to.
        /// </summary>
        private static VendorDetailDOM NewVendor() => new VendorDetailDOM
        {
            VendorName = "Acme", VendorEmailId = Data.NewEmail(), RegisteredAddressCity = "Pune",
            dtLocationPresence = Data.Table(new[] { "StateName" }, new object[] { "Goa" }, new object[] { "Kerala" }),
        };

        [Fact]
        public void RegistersAndLogsIn()
        {
            UserDOM user = NewUser("Secret1");
            // SaveRegistration returns the new Id, and the same e-mail a second time yields 0.
            int id = dal.SaveRegistration(user);
            Assert.True(id > 0);
            Assert.Equal(0, dal.SaveRegistration(user));
            // The right password gives a single row carrying the Id and company; a wrong one gives
            // no rows.
            DataRow row = Assert.Single(dal.LoginAccount(user.EmailId, "Secret1").Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(id, row["Id"]);
            Assert.Equal("Acme", row["CompanyName"]);
            Assert.Empty(dal.LoginAccount(user.EmailId, "Secret2").Tables[0].Rows);
            // A 300-character e-mail is expected to surface as SqlException.
            user.EmailId = new string('x', 300);
            Assert.Throws<SqlException>(() => dal.SaveRegistration(user));
        }

        [Fact]
        public void UpdatesAnAccountAndReadsItBack()
        {
            UserDOM user = NewUser("pw");
            int id = dal.SaveRegistration(user);
            user.FirstName = "Meera";
            user.EmailId = Data.NewEmail();
            // Returns 1 for the Id just made and 0 for -1; UpdateAccount then finds the row by its
            // new e-mail.
            Assert.Equal(1, dal.UpdateRegistration(user, id));
            Assert.Equal("Meera", dal.UpdateAccount(user.EmailId).Tables[0].Rows[0]["FirstName"]);
            Assert.Equal(0, dal.UpdateRegistration(user, -1));
        }

        [Fact]
        public void ChangesThePasswordOnlyWithTheCurrentOne()
        {
            UserDOM user = NewUser("old");
            int id = dal.SaveRegistration(user);
            // A wrong CurrentPwd gives 0; the right one gives 1, after which the new password logs
            // in.
            user.CurrentPwd = "wrong";
            user.password = "new";
            Assert.Equal(0, dal.changePassword(user, id));
            user.CurrentPwd = "old";
            Assert.Equal(1, dal.changePassword(user, id));
            Assert.Single(dal.LoginAccount(user.EmailId, "new").Tables[0].Rows);
        }

        [Fact]
        public void ForgotPasswordFindsTheUserAndResetsIt()
        {
            UserDOM user = NewUser("old");
            int id = dal.SaveRegistration(user);
            // ForgetAccount finds the user by e-mail and returns no rows for an unknown one;
            // ResetActive takes the Id as a string.
            Assert.Equal(id, dal.ForgetAccount(user.EmailId).Tables[0].Rows[0]["Id"]);
            Assert.Empty(dal.ForgetAccount(Data.NewEmail()).Tables[0].Rows);
            Assert.Equal(user.EmailId, dal.ResetActive(id.ToString(), "Active").Tables[0].Rows[0]["EmailId"]);
            user.password = "reset";
            Assert.Equal(1, dal.ResetPassword(user, id.ToString(), "Reset"));
            Assert.Single(dal.LoginAccount(user.EmailId, "reset").Tables[0].Rows);
        }

        [Fact]
        public void SavesVendorDetailsThenUpdatesThem()
        {
            VendorDetailDOM vendor = NewVendor();
            // With IsForUpdate unset, the insert returns 1 and repeating it for the same e-mail
            // returns 0; setting IsForUpdate to 1 turns the call into an update.
            Assert.Equal(1, dal.SaveVendorDetail(vendor));
            Assert.Equal(0, dal.SaveVendorDetail(vendor));
            vendor.IsForUpdate = 1;
            vendor.dtLocationPresence = Data.Table(new[] { "StateName" }, new object[] { "Punjab" });
            Assert.Equal(1, dal.SaveVendorDetail(vendor));
            // Only Punjab remains after the update.
            Assert.Equal(new[] { "Punjab" }, Data.Read("SELECT StateName FROM VendorState WHERE VendorEmailId = @email", vendor.VendorEmailId));
            vendor.VendorEmailId = Data.NewEmail();
            // An update for an e-mail never saved returns 0.
            Assert.Equal(0, dal.SaveVendorDetail(vendor));
        }

        [Fact]
        public void SavesRegistrationDetailsOfAKnownVendor()
        {
            VendorDetailDOM vendor = NewVendor();
            dal.SaveVendorDetail(vendor);
            vendor.HsnNo = 8471;
            vendor.IncorporateDate = new DateTime(2010, 4, 1);
            vendor.dtCertificateDetails = Data.Table(new[] { "CertificateName", "CertificateNo" }, new object[] { "ISO 9001", "Q-1" });
            vendor.dtCustomerReferences = Data.Table(new[] { "CustomerName", "ContactNo" }, new object[] { "Tata", "98450" });
            Assert.Equal(1, dal.SaveRegistrationDetails(vendor));
            // One joined row shows the HSN number, incorporation date, certificate and customer
            // reference were all stored under the vendor's e-mail, with the date read back as
            // yyyy-MM-dd.
            Assert.Equal(new[] { "8471 2010-04-01 ISO 9001 Q-1 Tata 98450" }, Data.Read("SELECT CONCAT_WS(' ', v.HsnNo, v.IncorporateDate, c.CertificateName,"
                + " c.CertificateNo, r.CustomerName, r.ContactNo) FROM Vendor v JOIN VendorCertificate c USING (VendorEmailId)"
                + " JOIN VendorCustomerReference r USING (VendorEmailId) WHERE VendorEmailId = @email", vendor.VendorEmailId));
            vendor.VendorEmailId = Data.NewEmail();
            Assert.Equal(0, dal.SaveRegistrationDetails(vendor));
        }
    }
}
