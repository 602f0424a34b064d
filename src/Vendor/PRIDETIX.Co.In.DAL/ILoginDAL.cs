/*
 * Declares the data-access contract for user accounts and vendor details: lookups and login return
 * a DataSet, while saves, updates and password changes return an int.
 */
using PRIDETIX.Co.In.PresentationLayer;
using System.Data;
namespace PRIDETIX.Co.In.DAL
{
    public interface ILoginDAL
    {
        int SaveRegistration(UserDOM userDom);
        DataSet UpdateAccount(string userId);
        DataSet LoginAccount(string userId, string password);
        DataSet ForgetAccount(string userId);
        DataSet ResetActive(string Id, string action);
        int UpdateRegistration(UserDOM userDom, int id);
        int SaveVendorDetail(VendorDetailDOM vendorDetailiDom);
        int changePassword(UserDOM userDOM, int id);
        /// <summary>
        /// Takes the id as a string along with an action, unlike changePassword, which takes an int
        /// id.
        /// </summary>
        int ResetPassword(UserDOM userDOM, string id, string action);
        int SaveRegistrationDetails(VendorDetailDOM vendorDtlDOM);
    }
}
