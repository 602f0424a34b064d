/*
 * Runs the stored procedures behind login, password change and reset, account lookups by e-mail,
 * user registration and vendor detail saves. Each method creates its own DBUtilSQL and adds named
 * input parameters from a UserDOM, a VendorDetailDOM or plain strings. It then either returns
 * GetDataSet's DataSet, or runs ExecuteProcedure and returns the integer read from the single
 * @result output parameter. The connection string and log path read in the constructor are the
 * only state shared between calls. Exceptions from any step propagate to the caller.
 */
using System;
using PRIDETIX.Co.In.Infrastructure;
using PRIDETIX.Co.In.PresentationLayer;
using System.Data;
using System.Configuration;
namespace PRIDETIX.Co.In.DAL
{
    public class LoginDAL : ILoginDAL
    {
        private string strConn = string.Empty;
        private string strLogPath = string.Empty;

        public LoginDAL()
        {
            // Both values are read once per instance. A missing VendorConnectionString or LogPath
            // entry gives null from the indexer, so ToString throws NullReferenceException and
            // construction fails.
            strConn = ConfigurationManager.ConnectionStrings["VendorConnectionString"].ToString();
            strLogPath = ConfigurationManager.AppSettings["LogPath"].ToString();
        }
        #region ILoginDAL Members
        public int changePassword(UserDOM userDOM, int id)
        {
            int returnResult = 0;
            DBUtilSQL objDBUtil = new DBUtilSQL();
            try
            {
                // The int id is declared VarChar for @RegistrationId. CurrentPwd and password go
                // as separate parameters, so the procedure receives the old and new values
                // together, along with the update audit fields, in one call.
                objDBUtil.AddParameter("@RegistrationId", SqlDbType.VarChar, ParameterDirection.Input, id);
                objDBUtil.AddParameter("@CurrentPassword", SqlDbType.VarChar, ParameterDirection.Input, userDOM.CurrentPwd);
                objDBUtil.AddParameter("@NewPassword", SqlDbType.VarChar, ParameterDirection.Input, userDOM.password);
                objDBUtil.AddParameter("@UpdatedBy", SqlDbType.VarChar, ParameterDirection.Input, userDOM.Modifiedby);
                objDBUtil.AddParameter("@UpdatedDate", SqlDbType.DateTime, ParameterDirection.Input, userDOM.ModifiedDate);
                objDBUtil.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                returnResult = objDBUtil.ExecuteProcedure("PROC_ChangePassword", strConn);
                // @result is the only output parameter, so mOutputParams[0] holds its value, and
                // that value replaces the integer ExecuteProcedure returned.
                returnResult = Convert.ToInt32(objDBUtil.mOutputParams[0]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnResult;
        }

        public int ResetPassword(UserDOM userDOM,string id, string action)
        {
            int returnResult = 0;
            DBUtilSQL objDBUtil = new DBUtilSQL();
            try
            {
                objDBUtil.AddParameter("@Password", SqlDbType.VarChar, ParameterDirection.Input, userDOM.password);
                objDBUtil.AddParameter("@Id", SqlDbType.VarChar, ParameterDirection.Input, id);
                objDBUtil.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, action);
                objDBUtil.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                returnResult = objDBUtil.ExecuteProcedure("PROC_ResetPassword", strConn);
                returnResult = Convert.ToInt32(objDBUtil.mOutputParams[0]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnResult;
        }
        /// <summary>
        /// The e-mail id and password are passed to PROC_LOGIN exactly as the caller gives them,
        /// and the DataSet is returned unchanged. Whether the login succeeded is decided by the
        /// caller from the tables it gets back.
        /// </summary>
        public DataSet LoginAccount(string userId, string password)
        {
            DBUtilSQL objDBUtil = new DBUtilSQL();
            DataSet loginDS = new DataSet();
            try
            {
                //Sends SP parameters
                objDBUtil.AddParameter("@EmailId", SqlDbType.VarChar, ParameterDirection.Input, userId);
                objDBUtil.AddParameter("@Password", SqlDbType.VarChar, ParameterDirection.Input, password);
                //make SP call  to get login DataSet
                loginDS = objDBUtil.GetDataSet("PROC_LOGIN", strConn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return loginDS;
        }

        public DataSet UpdateAccount(string userId)
        {
            DBUtilSQL objDBUtil = new DBUtilSQL();
            DataSet UpdatedDS = new DataSet();
            try
            {
                //Sends SP parameters
                objDBUtil.AddParameter("@EmailId", SqlDbType.VarChar, ParameterDirection.Input, userId);
                UpdatedDS = objDBUtil.GetDataSet("PROC_UpdateAccount", strConn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return UpdatedDS;
        }
        public DataSet ForgetAccount(string userId)
        {
            DBUtilSQL objDBUtil = new DBUtilSQL();
            DataSet ForgetDS = new DataSet();
            try
            {
                //Sends SP parameters
                objDBUtil.AddParameter("@EmailId", SqlDbType.VarChar, ParameterDirection.Input, userId);
                // As in UpdateAccount, only the e-mail id is sent, and whatever rows
                // PROC_ForgetPassword returns are handed back unchanged.
                ForgetDS = objDBUtil.GetDataSet("PROC_ForgetPassword", strConn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ForgetDS;
        }
        public DataSet ResetActive(string Id, string action)
        {
            DBUtilSQL objDBUtil = new DBUtilSQL();
            DataSet ResetDS = new DataSet();
            try
            {
                //Sends SP parameters
                objDBUtil.AddParameter("@Id", SqlDbType.VarChar, ParameterDirection.Input, Id);
                objDBUtil.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, action);
                // This is the same procedure ResetPassword calls, but without @Password or an
                // output parameter, so the result is rows rather than a status.
                ResetDS = objDBUtil.GetDataSet("PROC_ResetPassword", strConn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ResetDS;
        }

        public int SaveRegistration(UserDOM userDom)
        {
            int returnResult = 0;
            DBUtilSQL objDBUtil = new DBUtilSQL();
            try
            {
                objDBUtil.AddParameter("@FirstName", SqlDbType.VarChar, ParameterDirection.Input, userDom.FirstName);
                objDBUtil.AddParameter("@LastName", SqlDbType.VarChar, ParameterDirection.Input, userDom.LastName);
                objDBUtil.AddParameter("@EmailId", SqlDbType.VarChar, ParameterDirection.Input, userDom.EmailId);
                // @IsEmailVerify and @IsActive are always sent as 1, so every registration saved
                // through this method is passed in as verified and active whatever the UserDOM
                // holds. The created and updated audit fields both come from the caller.
                objDBUtil.AddParameter("@IsEmailVerify", SqlDbType.Bit, ParameterDirection.Input, 1);
                objDBUtil.AddParameter("@Password", SqlDbType.VarChar, ParameterDirection.Input, userDom.password);
                objDBUtil.AddParameter("@CompanyName", SqlDbType.VarChar, ParameterDirection.Input, userDom.CompanyName);
                objDBUtil.AddParameter("@CreatedBy", SqlDbType.VarChar, ParameterDirection.Input, userDom.CreatedBy);
                objDBUtil.AddParameter("@CreatedDate", SqlDbType.DateTime, ParameterDirection.Input, userDom.CreatedDate);
                objDBUtil.AddParameter("@UpdatedBy", SqlDbType.VarChar, ParameterDirection.Input, userDom.Modifiedby);
                objDBUtil.AddParameter("@UpdatedDate", SqlDbType.DateTime, ParameterDirection.Input, userDom.ModifiedDate);
                objDBUtil.AddParameter("@IsActive", SqlDbType.Bit, ParameterDirection.Input, 1);
                objDBUtil.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                returnResult = objDBUtil.ExecuteProcedure("InsertRegistration", strConn);
                returnResult = Convert.ToInt32(objDBUtil.mOutputParams[0]);
            }
            catch (Exception)
            {
                throw;
            }
            return returnResult;
        }

        public int SaveRegistrationDetails(VendorDetailDOM vendorDtlDOM)
        {
            int returnResult = 0;
            DBUtilSQL objDBUtil = new DBUtilSQL();
            try
            {
                objDBUtil.AddParameter("@DunsNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.DunsNo);
                objDBUtil.AddParameter("@BusinessClassification", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.BusinessClassification);
                objDBUtil.AddParameter("@PanNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.PanNo);
                objDBUtil.AddParameter("@GstNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.GstNo);
                // HsnNo and the three TurnOver values go as Float. IncorporateDate goes as
                // SqlDbType.Date, which carries the date without a time of day.
                objDBUtil.AddParameter("@HsnNo", SqlDbType.Float, ParameterDirection.Input, vendorDtlDOM.HsnNo);
                objDBUtil.AddParameter("@IncorporateDate", SqlDbType.Date, ParameterDirection.Input, vendorDtlDOM.IncorporateDate);
                objDBUtil.AddParameter("@WctNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.WctNo);
                objDBUtil.AddParameter("@RegistrationNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.RegistrationNo);
                objDBUtil.AddParameter("@PfNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.PfNo);
                objDBUtil.AddParameter("@AnyOtherMSME", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.AnyOtherMSME);
                objDBUtil.AddParameter("@TurnOver18", SqlDbType.Float, ParameterDirection.Input, vendorDtlDOM.TurnOver18);
                objDBUtil.AddParameter("@TurnOver17", SqlDbType.Float, ParameterDirection.Input, vendorDtlDOM.TurnOver17);
                objDBUtil.AddParameter("@TurnOver16", SqlDbType.Float, ParameterDirection.Input, vendorDtlDOM.TurnOver16);
                objDBUtil.AddParameter("@Vendor_EmailId", SqlDbType.VarChar, ParameterDirection.Input, vendorDtlDOM.VendorEmailId);
                // Certificate details and customer references travel as two table-valued
                // parameters in the same call as the scalar fields. Each DataTable must match,
                // column for column, the table type the procedure declares for it.
                objDBUtil.AddParameter("@tbl_CertificateDetails", SqlDbType.Structured, ParameterDirection.Input, vendorDtlDOM.dtCertificateDetails);
                objDBUtil.AddParameter("@tbl_CustomerReferences", SqlDbType.Structured, ParameterDirection.Input, vendorDtlDOM.dtCustomerReferences);
                objDBUtil.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                returnResult = objDBUtil.ExecuteProcedure("Proc_SaveNewRegistrationDetail", strConn);
                returnResult = Convert.ToInt32(objDBUtil.mOutputParams[0]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnResult;
        }

        public int SaveVendorDetail(VendorDetailDOM vendorDetailiDom)
        {
            int returnResult = 0;
            DBUtilSQL objDBUtil = new DBUtilSQL();
            try
            {
                objDBUtil.AddParameter("@VendorName", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.VendorName);
                objDBUtil.AddParameter("@VendorEntity", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.VendorEntity);
                // Registered and physical addresses are sent as two parallel sets of seven fields
                // each. The physical ones read the PhysicaldAddress properties, except the pin
                // code, which reads PhysicalAddressPinCode.
                objDBUtil.AddParameter("@RegisteredAddress1", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.RegisteredAddress1);
                objDBUtil.AddParameter("@RegisteredAddress2", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.RegisteredAddress2);
                objDBUtil.AddParameter("@RegisteredAddress3", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.RegisteredAddress3);
                objDBUtil.AddParameter("@RegisteredAddressCountry", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.RegisteredAddressCountry);
                objDBUtil.AddParameter("@RegisteredAddressState", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.RegisteredAddressState);
                objDBUtil.AddParameter("@RegisteredAddressCity", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.RegisteredAddressCity);
                objDBUtil.AddParameter("@RegisteredAddressPinCode", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.RegisteredAddressPinCode);
                objDBUtil.AddParameter("@PhysicalAddress1", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.PhysicaldAddress1);
                objDBUtil.AddParameter("@PhysicalAddress2", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.PhysicaldAddress2);
                objDBUtil.AddParameter("@PhysicalAddress3", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.PhysicaldAddress3);
                objDBUtil.AddParameter("@PhysicalAddressCountry", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.PhysicaldAddressCountry);
                objDBUtil.AddParameter("@PhysicalAddressState", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.PhysicaldAddressState);
                objDBUtil.AddParameter("@PhysicalAddressCity", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.PhysicaldAddressCity);
                objDBUtil.AddParameter("@PhysicalAddressPinCode", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.PhysicalAddressPinCode);
                objDBUtil.AddParameter("@VendorMobileNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.VendorMobileNo);
                objDBUtil.AddParameter("@VendorLandlineNo", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.VendorLandlineNo);
                objDBUtil.AddParameter("@VendorEmailId", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.VendorEmailId);
                objDBUtil.AddParameter("@VendorNewRequestEmailId", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.VendorNewRequestEmailId);
                objDBUtil.AddParameter("@VendorCompWebSiteURL", SqlDbType.VarChar, ParameterDirection.Input, vendorDetailiDom.VendorCompWebSiteURL);
                // dtLocationPresence goes as the table-valued @StateTbl_Right. IsForUpdate is sent
                // as Int with the other fields, so the same procedure call serves whatever value
                // the caller sets there, and @result returns the status.
                objDBUtil.AddParameter("@StateTbl_Right", SqlDbType.Structured, ParameterDirection.Input, vendorDetailiDom.dtLocationPresence);
                objDBUtil.AddParameter("@IsForUpdate", SqlDbType.Int, ParameterDirection.Input, vendorDetailiDom.IsForUpdate);
                objDBUtil.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                returnResult = objDBUtil.ExecuteProcedure("Proc_SaveVendorDetail", strConn);
                returnResult = Convert.ToInt32(objDBUtil.mOutputParams[0]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnResult;
        }

        public int UpdateRegistration(UserDOM userDom, int id)
        {
            int returnResult = 0;
            DBUtilSQL objDBUtil = new DBUtilSQL();
            try
            {
                // The int id goes as VarChar for @RegistrationId. Unlike SaveRegistration, no
                // company, created, e-mail-verified or active fields are sent, only the name,
                // e-mail, password and update audit values.
                objDBUtil.AddParameter("@RegistrationId", SqlDbType.VarChar, ParameterDirection.Input, id);
                objDBUtil.AddParameter("@FirstName", SqlDbType.VarChar, ParameterDirection.Input, userDom.FirstName);
                objDBUtil.AddParameter("@LastName", SqlDbType.VarChar, ParameterDirection.Input, userDom.LastName);
                objDBUtil.AddParameter("@EmailId", SqlDbType.VarChar, ParameterDirection.Input, userDom.EmailId);
                objDBUtil.AddParameter("@Password", SqlDbType.VarChar, ParameterDirection.Input, userDom.password);
                objDBUtil.AddParameter("@UpdatedBy", SqlDbType.VarChar, ParameterDirection.Input, userDom.Modifiedby);
                objDBUtil.AddParameter("@UpdatedDate", SqlDbType.DateTime, ParameterDirection.Input, userDom.ModifiedDate);
                objDBUtil.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                returnResult = objDBUtil.ExecuteProcedure("PROC_UPDATEDETAILS", strConn);
                returnResult = Convert.ToInt32(objDBUtil.mOutputParams[0]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnResult;
        }
        #endregion
    }
}
