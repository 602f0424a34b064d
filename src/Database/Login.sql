-- The users, vendors and stored procedures that LoginDAL calls (MariaDB).
CREATE TABLE Registration (
    Id INT AUTO_INCREMENT PRIMARY KEY, FirstName VARCHAR(100), LastName VARCHAR(100), EmailId VARCHAR(200) UNIQUE,
    IsEmailVerify INT, Password VARCHAR(200), CompanyName VARCHAR(200), CreatedBy VARCHAR(100), CreatedDate DATETIME,
    UpdatedBy VARCHAR(100), UpdatedDate DATETIME, IsActive INT);

CREATE TABLE Vendor (
    VendorEmailId VARCHAR(200) PRIMARY KEY, VendorName VARCHAR(200), VendorEntity VARCHAR(100),
    RegisteredAddress1 VARCHAR(200), RegisteredAddress2 VARCHAR(200), RegisteredAddress3 VARCHAR(200), RegisteredAddressCountry VARCHAR(100),
    RegisteredAddressState VARCHAR(100), RegisteredAddressCity VARCHAR(100), RegisteredAddressPinCode VARCHAR(20),
    PhysicalAddress1 VARCHAR(200), PhysicalAddress2 VARCHAR(200), PhysicalAddress3 VARCHAR(200), PhysicalAddressCountry VARCHAR(100),
    PhysicalAddressState VARCHAR(100), PhysicalAddressCity VARCHAR(100), PhysicalAddressPinCode VARCHAR(20),
    VendorMobileNo VARCHAR(20), VendorLandlineNo VARCHAR(20), VendorNewRequestEmailId VARCHAR(200), VendorCompWebSiteURL VARCHAR(200),
    DunsNo VARCHAR(50), BusinessClassification VARCHAR(100), PanNo VARCHAR(50), GstNo VARCHAR(50), HsnNo DOUBLE, IncorporateDate DATE,
    WctNo VARCHAR(50), RegistrationNo VARCHAR(50), PfNo VARCHAR(50), AnyOtherMSME VARCHAR(100), TurnOver18 DOUBLE, TurnOver17 DOUBLE, TurnOver16 DOUBLE);

CREATE TABLE VendorState (VendorEmailId VARCHAR(200), StateName VARCHAR(100));
CREATE TABLE VendorCertificate (VendorEmailId VARCHAR(200), CertificateName VARCHAR(200), CertificateNo VARCHAR(100));
CREATE TABLE VendorCustomerReference (VendorEmailId VARCHAR(200), CustomerName VARCHAR(200), ContactNo VARCHAR(50));

DELIMITER //

CREATE PROCEDURE InsertRegistration(FirstName VARCHAR(100), LastName VARCHAR(100), EmailId VARCHAR(200), IsEmailVerify INT, Password VARCHAR(200),
    CompanyName VARCHAR(200), CreatedBy VARCHAR(100), CreatedDate DATETIME, UpdatedBy VARCHAR(100), UpdatedDate DATETIME, IsActive INT, OUT result INT)
BEGIN
    IF EXISTS (SELECT 1 FROM Registration r WHERE r.EmailId = EmailId) THEN
        SET result = 0;
    ELSE
        INSERT INTO Registration (FirstName, LastName, EmailId, IsEmailVerify, Password, CompanyName, CreatedBy, CreatedDate, UpdatedBy, UpdatedDate, IsActive)
        VALUES (FirstName, LastName, EmailId, IsEmailVerify, Password, CompanyName, CreatedBy, CreatedDate, UpdatedBy, UpdatedDate, IsActive);
        SET result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE PROC_LOGIN(EmailId VARCHAR(200), Password VARCHAR(200))
BEGIN
    SELECT r.Id, r.FirstName, r.LastName, r.EmailId, r.CompanyName FROM Registration r
    WHERE r.EmailId = EmailId AND r.Password = Password AND r.IsActive = 1;
END //

CREATE PROCEDURE PROC_UpdateAccount(EmailId VARCHAR(200))
BEGIN
    SELECT r.Id, r.FirstName, r.LastName, r.EmailId, r.CompanyName FROM Registration r WHERE r.EmailId = EmailId;
END //

CREATE PROCEDURE PROC_UPDATEDETAILS(RegistrationId VARCHAR(20), FirstName VARCHAR(100), LastName VARCHAR(100), EmailId VARCHAR(200),
    Password VARCHAR(200), UpdatedBy VARCHAR(100), UpdatedDate DATETIME, OUT result INT)
BEGIN
    SELECT COUNT(*) INTO result FROM Registration r WHERE r.Id = RegistrationId;
    UPDATE Registration r SET r.FirstName = FirstName, r.LastName = LastName, r.EmailId = EmailId, r.Password = Password,
        r.UpdatedBy = UpdatedBy, r.UpdatedDate = UpdatedDate WHERE r.Id = RegistrationId;
END //

CREATE PROCEDURE PROC_ChangePassword(RegistrationId VARCHAR(20), CurrentPassword VARCHAR(200), NewPassword VARCHAR(200),
    UpdatedBy VARCHAR(100), UpdatedDate DATETIME, OUT result INT)
BEGIN
    SELECT COUNT(*) INTO result FROM Registration r WHERE r.Id = RegistrationId AND r.Password = CurrentPassword;
    UPDATE Registration r SET r.Password = NewPassword, r.UpdatedBy = UpdatedBy, r.UpdatedDate = UpdatedDate
    WHERE r.Id = RegistrationId AND result = 1;
END //

CREATE PROCEDURE PROC_ForgetPassword(EmailId VARCHAR(200))
BEGIN
    SELECT r.Id, r.FirstName, r.EmailId FROM Registration r WHERE r.EmailId = EmailId;
END //

-- Action 'Active': the user of Id while the account is active; 'Reset': stores Password for Id.
CREATE PROCEDURE PROC_ResetPassword(Password VARCHAR(200), Id VARCHAR(20), Action VARCHAR(20), OUT result INT)
BEGIN
    IF Action = 'Active' THEN
        SELECT r.Id, r.FirstName, r.EmailId FROM Registration r WHERE r.Id = Id AND r.IsActive = 1;
    ELSEIF Action = 'Reset' THEN
        SELECT COUNT(*) INTO result FROM Registration r WHERE r.Id = Id;
        UPDATE Registration r SET r.Password = Password WHERE r.Id = Id;
    END IF;
END //

CREATE PROCEDURE Proc_SaveVendorDetail(VendorName VARCHAR(200), VendorEntity VARCHAR(100), RegisteredAddress1 VARCHAR(200),
    RegisteredAddress2 VARCHAR(200), RegisteredAddress3 VARCHAR(200), RegisteredAddressCountry VARCHAR(100), RegisteredAddressState VARCHAR(100),
    RegisteredAddressCity VARCHAR(100), RegisteredAddressPinCode VARCHAR(20), PhysicalAddress1 VARCHAR(200), PhysicalAddress2 VARCHAR(200),
    PhysicalAddress3 VARCHAR(200), PhysicalAddressCountry VARCHAR(100), PhysicalAddressState VARCHAR(100), PhysicalAddressCity VARCHAR(100),
    PhysicalAddressPinCode VARCHAR(20), VendorMobileNo VARCHAR(20), VendorLandlineNo VARCHAR(20), VendorEmailId VARCHAR(200),
    VendorNewRequestEmailId VARCHAR(200), VendorCompWebSiteURL VARCHAR(200), StateTbl_Right LONGTEXT, IsForUpdate INT, OUT result INT)
BEGIN
    SELECT COUNT(*) INTO result FROM Vendor v WHERE v.VendorEmailId = VendorEmailId;
    IF IsForUpdate = 0 THEN
        SET result = 1 - result;
        INSERT INTO Vendor (VendorEmailId, VendorName, VendorEntity, RegisteredAddress1, RegisteredAddress2, RegisteredAddress3,
            RegisteredAddressCountry, RegisteredAddressState, RegisteredAddressCity, RegisteredAddressPinCode, PhysicalAddress1, PhysicalAddress2,
            PhysicalAddress3, PhysicalAddressCountry, PhysicalAddressState, PhysicalAddressCity, PhysicalAddressPinCode, VendorMobileNo,
            VendorLandlineNo, VendorNewRequestEmailId, VendorCompWebSiteURL)
        SELECT VendorEmailId, VendorName, VendorEntity, RegisteredAddress1, RegisteredAddress2, RegisteredAddress3,
            RegisteredAddressCountry, RegisteredAddressState, RegisteredAddressCity, RegisteredAddressPinCode, PhysicalAddress1, PhysicalAddress2,
            PhysicalAddress3, PhysicalAddressCountry, PhysicalAddressState, PhysicalAddressCity, PhysicalAddressPinCode, VendorMobileNo,
            VendorLandlineNo, VendorNewRequestEmailId, VendorCompWebSiteURL FROM DUAL WHERE result = 1;
    ELSE
        UPDATE Vendor v SET v.VendorName = VendorName, v.VendorEntity = VendorEntity, v.RegisteredAddress1 = RegisteredAddress1,
            v.RegisteredAddress2 = RegisteredAddress2, v.RegisteredAddress3 = RegisteredAddress3, v.RegisteredAddressCountry = RegisteredAddressCountry,
            v.RegisteredAddressState = RegisteredAddressState, v.RegisteredAddressCity = RegisteredAddressCity,
            v.RegisteredAddressPinCode = RegisteredAddressPinCode, v.PhysicalAddress1 = PhysicalAddress1, v.PhysicalAddress2 = PhysicalAddress2,
            v.PhysicalAddress3 = PhysicalAddress3, v.PhysicalAddressCountry = PhysicalAddressCountry, v.PhysicalAddressState = PhysicalAddressState,
            v.PhysicalAddressCity = PhysicalAddressCity, v.PhysicalAddressPinCode = PhysicalAddressPinCode, v.VendorMobileNo = VendorMobileNo,
            v.VendorLandlineNo = VendorLandlineNo, v.VendorNewRequestEmailId = VendorNewRequestEmailId, v.VendorCompWebSiteURL = VendorCompWebSiteURL
        WHERE v.VendorEmailId = VendorEmailId;
    END IF;
    IF result = 1 THEN
        DELETE FROM VendorState WHERE VendorState.VendorEmailId = VendorEmailId;
        INSERT INTO VendorState (VendorEmailId, StateName)
        SELECT VendorEmailId, s.StateName FROM JSON_TABLE(StateTbl_Right, '$[*]' COLUMNS (StateName VARCHAR(100) PATH '$[0]')) s;
    END IF;
END //

CREATE PROCEDURE Proc_SaveNewRegistrationDetail(DunsNo VARCHAR(50), BusinessClassification VARCHAR(100), PanNo VARCHAR(50), GstNo VARCHAR(50),
    HsnNo DOUBLE, IncorporateDate DATE, WctNo VARCHAR(50), RegistrationNo VARCHAR(50), PfNo VARCHAR(50), AnyOtherMSME VARCHAR(100),
    TurnOver18 DOUBLE, TurnOver17 DOUBLE, TurnOver16 DOUBLE, Vendor_EmailId VARCHAR(200), tbl_CertificateDetails LONGTEXT,
    tbl_CustomerReferences LONGTEXT, OUT result INT)
BEGIN
    SELECT COUNT(*) INTO result FROM Vendor v WHERE v.VendorEmailId = Vendor_EmailId;
    IF result = 1 THEN
        UPDATE Vendor v SET v.DunsNo = DunsNo, v.BusinessClassification = BusinessClassification, v.PanNo = PanNo, v.GstNo = GstNo,
            v.HsnNo = HsnNo, v.IncorporateDate = IncorporateDate, v.WctNo = WctNo, v.RegistrationNo = RegistrationNo, v.PfNo = PfNo,
            v.AnyOtherMSME = AnyOtherMSME, v.TurnOver18 = TurnOver18, v.TurnOver17 = TurnOver17, v.TurnOver16 = TurnOver16
        WHERE v.VendorEmailId = Vendor_EmailId;
        DELETE FROM VendorCertificate WHERE VendorEmailId = Vendor_EmailId;
        INSERT INTO VendorCertificate (VendorEmailId, CertificateName, CertificateNo)
        SELECT Vendor_EmailId, c.CertificateName, c.CertificateNo FROM JSON_TABLE(tbl_CertificateDetails, '$[*]'
            COLUMNS (CertificateName VARCHAR(200) PATH '$[0]', CertificateNo VARCHAR(100) PATH '$[1]')) c;
        DELETE FROM VendorCustomerReference WHERE VendorEmailId = Vendor_EmailId;
        INSERT INTO VendorCustomerReference (VendorEmailId, CustomerName, ContactNo)
        SELECT Vendor_EmailId, c.CustomerName, c.ContactNo FROM JSON_TABLE(tbl_CustomerReferences, '$[*]'
            COLUMNS (CustomerName VARCHAR(200) PATH '$[0]', ContactNo VARCHAR(50) PATH '$[1]')) c;
    END IF;
END //

DELIMITER ;
