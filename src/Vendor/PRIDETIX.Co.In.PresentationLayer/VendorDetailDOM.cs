/*
 * Carries one vendor's profile: name and entity, a registered and a physical address, contact
 * numbers and emails, tax and registration numbers and three turnover figures. DataTables hold the
 * places it is present, its certificates and its customer references. All fields are settable
 * properties with no checks, so value types left unset keep their defaults: 0 for the numbers and
 * turnovers, DateTime.MinValue for IncorporateDate.
 */
namespace PRIDETIX.Co.In.PresentationLayer
{
    using System;
    using System.Data;

    /// <summary>
    /// This Class holds a vendor's details, its registration details
    /// and the tables of its states, certificates and customer references
    /// </summary>
    public class VendorDetailDOM
    {
        public string VendorName { get; set; }
        public string VendorEntity { get; set; }
        public string RegisteredAddress1 { get; set; }
        public string RegisteredAddress2 { get; set; }
        public string RegisteredAddress3 { get; set; }
        public string RegisteredAddressCountry { get; set; }
        public string RegisteredAddressState { get; set; }
        public string RegisteredAddressCity { get; set; }
        public string RegisteredAddressPinCode { get; set; }
        public string PhysicaldAddress1 { get; set; }
        public string PhysicaldAddress2 { get; set; }
        public string PhysicaldAddress3 { get; set; }
        public string PhysicaldAddressCountry { get; set; }
        public string PhysicaldAddressState { get; set; }
        public string PhysicaldAddressCity { get; set; }
        public string PhysicalAddressPinCode { get; set; }
        public string VendorMobileNo { get; set; }
        public string VendorLandlineNo { get; set; }
        public string VendorEmailId { get; set; }
        public string VendorNewRequestEmailId { get; set; }
        public string VendorCompWebSiteURL { get; set; }
        public DataTable dtLocationPresence { get; set; }
        /// <summary>
        /// IsForUpdate is an int, not a bool, and is 0 when unset.
        /// </summary>
        public int IsForUpdate { get; set; }
        public string DunsNo { get; set; }
        public string BusinessClassification { get; set; }
        public string PanNo { get; set; }
        public string GstNo { get; set; }
        /// <summary>
        /// Unlike the other registration numbers here, which are strings, HsnNo is a double, so it
        /// keeps no leading zeros: "0401" is held as 401.
        /// </summary>
        public double HsnNo { get; set; }
        public DateTime IncorporateDate { get; set; }
        public string WctNo { get; set; }
        public string RegistrationNo { get; set; }
        public string PfNo { get; set; }
        public string AnyOtherMSME { get; set; }
        public double TurnOver18 { get; set; }
        public double TurnOver17 { get; set; }
        public double TurnOver16 { get; set; }
        public DataTable dtCertificateDetails { get; set; }
        public DataTable dtCustomerReferences { get; set; }
    }
}
