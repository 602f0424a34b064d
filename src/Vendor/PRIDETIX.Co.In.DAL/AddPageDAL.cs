/*
 * Wraps the SQL Server stored procedures that manage content pages, their sidebar and footer
 * category lists and the links between categories and pages, behind IAddPageDAL. Every method
 * creates a new DBUtilSQL and adds named parameters copied from one AddPageDom. It then either
 * returns the DataSet from GetDataSet, or runs ExecuteProcedure and returns the integer read back
 * from the @result output parameter. Every method sends the caller's Action along with its other
 * fields, so the caller picks the operation by filling the AddPageDom before the call. The only
 * state shared between calls is the pair of configuration values read in the constructor.
 */
namespace PRIDETIX.Co.In.DAL
{
    using System;
    using System.Data;
    using System.Configuration;
    using System.Data.SqlClient;
    using PRIDETIX.Co.In.Infrastructure;
    using PRIDETIX.Co.In.PresentationLayer;

    /// <summary>
    /// This Class implements Data Access Layer(DAL) calls
    /// to execute stored procedures for adding, editing or 
    /// deleting content of any content page
    /// </summary>
    public class AddPageDAL : IAddPageDAL
    {
        /// <summary>
        /// Local private variables
        /// </summary>
        string strConn = string.Empty;
        string strLogPath = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddPageDAL"/> class.
        /// </summary>
        public AddPageDAL()
        {
            // Both settings are read once, when the instance is built. The ConnectionStrings and
            // AppSettings indexers return null for a name that is not configured, so ToString
            // throws NullReferenceException here if either VendorConnectionString or LogPath is
            // missing, and no instance is created.
            strConn = System.Configuration.ConfigurationManager.ConnectionStrings["VendorConnectionString"].ToString();
            strLogPath = System.Configuration.ConfigurationManager.AppSettings["LogPath"].ToString();
        }

        /// <summary>
        /// This method calls a stored procedure to save 
        /// new content page
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the status value as Int.</returns>
        public int SavePageInfo(AddPageDom AddPageDom)
        {
            int Result = 0;

            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                // Each property is sent under the parameter name the procedure declares. The
                // SqlDbType given here decides how the value is typed for SQL Server: PageTypeId,
                // FileSize and the text fields go as VarChar, while Downloads, OrderById,
                // SubOrderById, PId and CategoryId go as Int.
                dbUtilSql.AddParameter("@PageName", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.PageName);
                dbUtilSql.AddParameter("@PageTitle", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.PageTitle);
                dbUtilSql.AddParameter("@PageTypeId", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.PageTypeID);
                dbUtilSql.AddParameter("@PageTypeName", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.PageTypeName);
                dbUtilSql.AddParameter("@Contents", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Contents);
                dbUtilSql.AddParameter("@FileTitle", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.FileTitle);
                dbUtilSql.AddParameter("@SubmittedBy", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.SubmittedBy);
                dbUtilSql.AddParameter("@FileSize", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.FileSize);
                dbUtilSql.AddParameter("@Downloads", SqlDbType.Int, ParameterDirection.Input, AddPageDom.Downloads);
                dbUtilSql.AddParameter("@url", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Url);
                dbUtilSql.AddParameter("@ImagePDFUrl", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.ImagePDFUrl);
                dbUtilSql.AddParameter("@OrderById", SqlDbType.Int, ParameterDirection.Input, AddPageDom.OrderById);
                dbUtilSql.AddParameter("@SubOrderById", SqlDbType.Int, ParameterDirection.Input, AddPageDom.SubOrderById);
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                dbUtilSql.AddParameter("@ImageName", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.ImageName);
                dbUtilSql.AddParameter("@ImageTitle", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.ImageTitle);
                dbUtilSql.AddParameter("@Category", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Category);
                dbUtilSql.AddParameter("@CategoryId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.CategoryId);
                dbUtilSql.AddParameter("@SubCategory", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.SubCategory);
                // Proc_SavePageInfo is also called by bindDDLPageTitle and bindMenu, each with a
                // smaller parameter set. All three pass Action, which is the field the caller sets
                // to tell a save apart from those reads.
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                // @result is the only output parameter added in this call, which is why its value
                // is read back from mOutputParams[0]. The 0 is only its initial value.
                dbUtilSql.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                // The method's result is the output parameter's value, so the integer
                // ExecuteProcedure returns is replaced on the next line.
                Result = dbUtilSql.ExecuteProcedure("Proc_SavePageInfo", strConn);
                Result = Convert.ToInt32(dbUtilSql.mOutputParams[0]);
            }
            catch (System.Exception error)
            {
                // This catch adds no handling of its own. An exception from adding parameters,
                // running the procedure or converting @result reaches the caller, and nothing is
                // returned.
                throw error;
            }
            return Result;
        }

        /// <summary>
        /// This method calls a stored procedure to bind
        /// data in dropdown list
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the result as DataSet.</returns>
        public DataSet bindDDLPageTitle(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            DataSet ds = new DataSet();
            try
            {
                // Only @Action is sent to Proc_SavePageInfo here, so every other field on the
                // AddPageDom is ignored by this call. The DataSet is returned exactly as
                // GetDataSet produced it.
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                ds = dbUtilSql.GetDataSet("Proc_SavePageInfo", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }

        }



        /// <summary>
        /// This method calls a stored procedure to bind
        /// data in dropdown list
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the result as DataSet.</returns>
        public DataSet bindMenu(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            DataSet ds = new DataSet();
            try
            {
                // bindMenu reads three fields, PId, PageName and Action, and sends them to the
                // same procedure SavePageInfo uses. The tables in the returned DataSet are
                // whatever that procedure selects for those values.
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                dbUtilSql.AddParameter("@PageName", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.PageName);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                ds = dbUtilSql.GetDataSet("Proc_SavePageInfo", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// This method calls a stored procedure to bind
        /// data in Grid
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the result as DataSet.</returns>
        public DataSet bindGrid(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            DataSet ds = new DataSet();
            try
            {
                // For the BindGrid procedure, the domain's PID is sent under the name @Id, while
                // the page and sidebar methods send it as @PId. DeleteGrid sends this same pair to
                // the same procedure.
                dbUtilSql.AddParameter("@Id", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                ds = dbUtilSql.GetDataSet("BindGrid", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }


        /// <summary>
        /// This method calls a stored procedure to Delete Grid Records
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the status value as Int.</returns>
        public int DeleteGrid(AddPageDom AddPageDom)
        {
            int Result = 0;

            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                dbUtilSql.AddParameter("@Id", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                // DeleteGrid differs from bindGrid by adding an @result output and running
                // ExecuteProcedure instead of GetDataSet. It returns the status integer read from
                // mOutputParams[0] rather than rows.
                dbUtilSql.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                Result = dbUtilSql.ExecuteProcedure("BindGrid", strConn);
                Result = Convert.ToInt32(dbUtilSql.mOutputParams[0]);
            }
            catch (System.Exception error)
            {
                throw error;
            }
            return Result;

        }

        /// <summary>
        /// This method calls a stored procedure to BindSidebarCategory_Left
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the result as DataSet.</returns>
        public DataSet BindSidebarCategory_Left(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            DataSet ds = new DataSet();
            try
            {
                // The sidebar reads are keyed by the page's PID. The Left and Right variants send
                // the same parameter sets but call separate procedures, so a change to one side's
                // parameters has to be matched in its own procedure.
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                ds = dbUtilSql.GetDataSet("Proc_SidebarCategory_Left", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }


        /// <summary>
        /// This method calls a stored procedure to BindSidebarSubCategory_Left
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the result as DataSet.</returns>
        public DataSet BindSidebarSubCategory_Left(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            DataSet ds = new DataSet();
            try
            {
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                // CategoryId is declared VarChar here and in the other sidebar and footer
                // sub-category reads, whereas SavePageInfo sends the same property as Int. A
                // change to that property's type affects both kinds of call.
                dbUtilSql.AddParameter("@CategoryId", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.CategoryId);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                ds = dbUtilSql.GetDataSet("Proc_SidebarSubCategory_Left", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// This method calls a stored procedure to BindSidebarCategory_Right
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the result as DataSet.</returns>
        public DataSet BindSidebarCategory_Right(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                // This has the same two parameters as BindSidebarCategory_Left, but goes to the
                // right-hand procedure; ds is declared inside the try and returned from there.
                DataSet ds = dbUtilSql.GetDataSet("Proc_SidebarCategory_Right", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// This method calls a stored procedure to BindSidebarSubCategory_Right
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the result as DataSet.</returns>
        public DataSet BindSidebarSubCategory_Right(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                // Here CategoryId, Action and PId are sent, the same set as
                // BindSidebarSubCategory_Left, only added in another order, and the call goes to
                // Proc_SidebarSubCategory_Right.
                dbUtilSql.AddParameter("@CategoryId", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.CategoryId);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                DataSet ds = dbUtilSql.GetDataSet("Proc_SidebarSubCategory_Right", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }


        /// <summary>
        /// This method calls a stored procedure to Add/ Remove CategoryPage
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the status value as Int.</returns>
        public int AddRemoveCategoryPage(AddPageDom AddPageDom)
        {
            int Result = 0;

            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                // dtCategory is sent as a table-valued parameter, so all of its rows reach the
                // procedure in one call. Its columns must line up, by position and type, with the
                // user-defined table type that @CategoryTbl_Right is declared with.
                dbUtilSql.AddParameter("@CategoryTbl_Right", SqlDbType.Structured, ParameterDirection.Input, AddPageDom.dtCategory);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                dbUtilSql.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                Result = dbUtilSql.ExecuteProcedure("PROC_SaveCategoryPage", strConn);
                // As with the other status methods, the value returned is the @result output, not
                // the return value of ExecuteProcedure.
                Result = Convert.ToInt32(dbUtilSql.mOutputParams[0]);
            }
            catch (System.Exception error)
            {
                throw error;
            }
            return Result;

        }

        /// <summary>
        /// This method calls a stored procedure to SaveCategoryPage
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the status value as Int.</returns>
        public int SaveCategoryPage(AddPageDom AddPageDom)
        {
            int Result = 0;

            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                // This sends exactly the same three inputs and @result output to
                // PROC_SaveCategoryPage as AddRemoveCategoryPage does, only added in another
                // order. The Action the caller sets is therefore the only difference between the
                // two calls.
                dbUtilSql.AddParameter("@CategoryTbl_Right", SqlDbType.Structured, ParameterDirection.Input, AddPageDom.dtCategory);
                dbUtilSql.AddParameter("@PId", SqlDbType.Int, ParameterDirection.Input, AddPageDom.PID);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                dbUtilSql.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                Result = dbUtilSql.ExecuteProcedure("PROC_SaveCategoryPage", strConn);
                Result = Convert.ToInt32(dbUtilSql.mOutputParams[0]);
            }
            catch (System.Exception error)
            {
                throw error;
            }
            return Result;
        }

        public DataSet BindFooterCategory_Left(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            DataSet ds = new DataSet();
            try
            {
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                ds = dbUtilSql.GetDataSet("Proc_FooterCategory_Left", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// Only CategoryId, sent as VarChar, and Action go to Proc_FooterSubCategory_Left; PID is
        /// not sent.
        /// </summary>
        public DataSet BindFooterSubCategory_Left(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            DataSet ds = new DataSet();
            try
            {
                dbUtilSql.AddParameter("@CategoryId", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.CategoryId);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                ds = dbUtilSql.GetDataSet("Proc_FooterSubCategory_Left", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// This is the right-hand counterpart of BindFooterCategory_Left and, like it, sends Action
        /// alone.
        /// </summary>
        public DataSet BindFooterCategory_Right(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                DataSet ds = dbUtilSql.GetDataSet("Proc_FooterCategory_Right", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }

        public DataSet BindFooterSubCategory_Right(AddPageDom AddPageDom)
        {
            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                // The same two parameters as BindFooterSubCategory_Left are sent, but to the
                // right-hand procedure.
                dbUtilSql.AddParameter("@CategoryId", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.CategoryId);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                DataSet ds = dbUtilSql.GetDataSet("Proc_FooterSubCategory_Right", strConn);
                return ds;
            }
            catch (System.Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// This method calls a stored procedure to Add/ Remove Footer CategoryPage
        /// </summary>
        /// <param name="AddPageDom">AddPageDom the Domain Class object.</param>
        /// <returns>the status value as Int.</returns>
        public int AddRemoveFooterCategoryPage(AddPageDom AddPageDom)
        {
            int Result = 0;

            DBUtilSQL dbUtilSql = new DBUtilSQL();
            try
            {
                // Like AddRemoveCategoryPage, this sends dtCategory as the table-valued
                // @CategoryTbl_Right. It calls PROC_SaveFooterCategoryPage instead and sends no
                // @PId, so the rows are not linked to a specific page by this call.
                dbUtilSql.AddParameter("@CategoryTbl_Right", SqlDbType.Structured, ParameterDirection.Input, AddPageDom.dtCategory);
                dbUtilSql.AddParameter("@Action", SqlDbType.VarChar, ParameterDirection.Input, AddPageDom.Action);
                dbUtilSql.AddParameter("@result", SqlDbType.Int, ParameterDirection.Output, 0);
                Result = dbUtilSql.ExecuteProcedure("PROC_SaveFooterCategoryPage", strConn);
                Result = Convert.ToInt32(dbUtilSql.mOutputParams[0]);
            }
            catch (System.Exception error)
            {
                throw error;
            }
            return Result;

        }
    }



}
