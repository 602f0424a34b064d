-- The content pages, categories and stored procedures that AddPageDAL calls (MariaDB).
CREATE TABLE Page (
    Id INT AUTO_INCREMENT PRIMARY KEY, PageName VARCHAR(200), PageTitle VARCHAR(200), PageTypeId VARCHAR(50), PageTypeName VARCHAR(100),
    Contents LONGTEXT, FileTitle VARCHAR(200), SubmittedBy VARCHAR(100), FileSize VARCHAR(50), Downloads INT, url VARCHAR(500),
    ImagePDFUrl VARCHAR(500), OrderById INT, SubOrderById INT, ImageName VARCHAR(200), ImageTitle VARCHAR(200));

-- A category has no ParentId; a subcategory's ParentId is its category's Id.
CREATE TABLE Category (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(200), ParentId INT);
CREATE TABLE SidebarCategory (PId INT, CategoryId INT, PRIMARY KEY (PId, CategoryId));
CREATE TABLE FooterCategory (CategoryId INT PRIMARY KEY);

DELIMITER //

-- Action 'Insert', 'Update', 'Category', 'SubCategory' save; 'Title', 'Menu', 'Page' list.
CREATE PROCEDURE Proc_SavePageInfo(PageName VARCHAR(200), PageTitle VARCHAR(200), PageTypeId VARCHAR(50), PageTypeName VARCHAR(100),
    Contents LONGTEXT, FileTitle VARCHAR(200), SubmittedBy VARCHAR(100), FileSize VARCHAR(50), Downloads INT, url VARCHAR(500),
    ImagePDFUrl VARCHAR(500), OrderById INT, SubOrderById INT, PId INT, ImageName VARCHAR(200), ImageTitle VARCHAR(200),
    Category VARCHAR(200), CategoryId INT, SubCategory VARCHAR(200), Action VARCHAR(20), OUT result INT)
BEGIN
    IF Action = 'Insert' THEN
        INSERT INTO Page (PageName, PageTitle, PageTypeId, PageTypeName, Contents, FileTitle, SubmittedBy, FileSize, Downloads, url,
            ImagePDFUrl, OrderById, SubOrderById, ImageName, ImageTitle)
        VALUES (PageName, PageTitle, PageTypeId, PageTypeName, Contents, FileTitle, SubmittedBy, FileSize, Downloads, url,
            ImagePDFUrl, OrderById, SubOrderById, ImageName, ImageTitle);
        SET result = LAST_INSERT_ID();
    ELSEIF Action = 'Update' THEN
        SELECT COUNT(*) INTO result FROM Page p WHERE p.Id = PId;
        UPDATE Page p SET p.PageName = PageName, p.PageTitle = PageTitle, p.PageTypeId = PageTypeId, p.PageTypeName = PageTypeName,
            p.Contents = Contents, p.FileTitle = FileTitle, p.SubmittedBy = SubmittedBy, p.FileSize = FileSize, p.Downloads = Downloads,
            p.url = url, p.ImagePDFUrl = ImagePDFUrl, p.OrderById = OrderById, p.SubOrderById = SubOrderById, p.ImageName = ImageName,
            p.ImageTitle = ImageTitle
        WHERE p.Id = PId;
    ELSEIF Action = 'Category' THEN
        INSERT INTO Category (Name) VALUES (Category);
        SET result = LAST_INSERT_ID();
    ELSEIF Action = 'SubCategory' THEN
        INSERT INTO Category (Name, ParentId) VALUES (SubCategory, CategoryId);
        SET result = LAST_INSERT_ID();
    ELSEIF Action = 'Title' THEN
        SELECT p.Id, p.PageTitle FROM Page p ORDER BY p.PageTitle;
    ELSEIF Action = 'Menu' THEN
        SELECT p.Id, p.PageName, p.PageTitle, p.url, p.OrderById, p.SubOrderById FROM Page p ORDER BY p.OrderById, p.SubOrderById, p.Id;
    ELSEIF Action = 'Page' THEN
        SELECT p.Id, p.PageName, p.PageTitle, p.Contents FROM Page p WHERE p.PageName = PageName;
    END IF;
END //

-- Action 'Select' lists page Id (every page for Id 0); 'Delete' deletes it.
CREATE PROCEDURE BindGrid(Id INT, Action VARCHAR(20), OUT result INT)
BEGIN
    IF Action = 'Delete' THEN
        SELECT COUNT(*) INTO result FROM Page p WHERE p.Id = Id;
        DELETE FROM SidebarCategory WHERE PId = Id;
        DELETE FROM Page WHERE Page.Id = Id;
    ELSE
        SELECT p.Id, p.PageName, p.PageTitle, p.PageTypeName, p.SubmittedBy, p.OrderById, p.SubOrderById FROM Page p
        WHERE Id = 0 OR p.Id = Id ORDER BY p.Id;
    END IF;
END //

CREATE PROCEDURE Proc_SidebarCategory_Left(PId INT, Action VARCHAR(20))
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId IS NULL
    AND c.Id NOT IN (SELECT s.CategoryId FROM SidebarCategory s WHERE s.PId = PId) ORDER BY c.Id;
END //

CREATE PROCEDURE Proc_SidebarCategory_Right(PId INT, Action VARCHAR(20))
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId IS NULL
    AND c.Id IN (SELECT s.CategoryId FROM SidebarCategory s WHERE s.PId = PId) ORDER BY c.Id;
END //

CREATE PROCEDURE Proc_SidebarSubCategory_Left(PId INT, CategoryId INT, Action VARCHAR(20))
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId = CategoryId
    AND c.Id NOT IN (SELECT s.CategoryId FROM SidebarCategory s WHERE s.PId = PId) ORDER BY c.Id;
END //

CREATE PROCEDURE Proc_SidebarSubCategory_Right(CategoryId INT, Action VARCHAR(20), PId INT)
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId = CategoryId
    AND c.Id IN (SELECT s.CategoryId FROM SidebarCategory s WHERE s.PId = PId) ORDER BY c.Id;
END //

-- Action 'Add' puts the categories of CategoryTbl_Right (column: Id) on page PId's sidebar; 'Remove' takes them off.
CREATE PROCEDURE PROC_SaveCategoryPage(CategoryTbl_Right LONGTEXT, PId INT, Action VARCHAR(20), OUT result INT)
BEGIN
    IF Action = 'Add' THEN
        INSERT IGNORE INTO SidebarCategory (PId, CategoryId)
        SELECT PId, t.Id FROM JSON_TABLE(CategoryTbl_Right, '$[*]' COLUMNS (Id INT PATH '$[0]')) t;
        SET result = ROW_COUNT();
    ELSEIF Action = 'Remove' THEN
        DELETE s FROM SidebarCategory s JOIN JSON_TABLE(CategoryTbl_Right, '$[*]' COLUMNS (Id INT PATH '$[0]')) t ON s.CategoryId = t.Id
        WHERE s.PId = PId;
        SET result = ROW_COUNT();
    END IF;
END //

CREATE PROCEDURE Proc_FooterCategory_Left(Action VARCHAR(20))
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId IS NULL AND c.Id NOT IN (SELECT f.CategoryId FROM FooterCategory f) ORDER BY c.Id;
END //

CREATE PROCEDURE Proc_FooterCategory_Right(Action VARCHAR(20))
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId IS NULL AND c.Id IN (SELECT f.CategoryId FROM FooterCategory f) ORDER BY c.Id;
END //

CREATE PROCEDURE Proc_FooterSubCategory_Left(CategoryId INT, Action VARCHAR(20))
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId = CategoryId
    AND c.Id NOT IN (SELECT f.CategoryId FROM FooterCategory f) ORDER BY c.Id;
END //

CREATE PROCEDURE Proc_FooterSubCategory_Right(CategoryId INT, Action VARCHAR(20))
BEGIN
    SELECT c.Id, c.Name FROM Category c WHERE c.ParentId = CategoryId
    AND c.Id IN (SELECT f.CategoryId FROM FooterCategory f) ORDER BY c.Id;
END //

-- Action 'Add' puts the categories of CategoryTbl_Right (column: Id) in the footer; 'Remove' takes them out.
CREATE PROCEDURE PROC_SaveFooterCategoryPage(CategoryTbl_Right LONGTEXT, Action VARCHAR(20), OUT result INT)
BEGIN
    IF Action = 'Add' THEN
        INSERT IGNORE INTO FooterCategory (CategoryId)
        SELECT t.Id FROM JSON_TABLE(CategoryTbl_Right, '$[*]' COLUMNS (Id INT PATH '$[0]')) t;
        SET result = ROW_COUNT();
    ELSEIF Action = 'Remove' THEN
        DELETE f FROM FooterCategory f JOIN JSON_TABLE(CategoryTbl_Right, '$[*]' COLUMNS (Id INT PATH '$[0]')) t ON f.CategoryId = t.Id;
        SET result = ROW_COUNT();
    END IF;
END //

DELIMITER ;
