/*
 * Declares the contract AddPageDAL fulfils: reads that return a DataSet for page titles, menus,
 * grids and sidebar and footer category lists, and writes that return an int status for saving
 * pages and category links and deleting grid rows. Each member takes a single AddPageDom carrying
 * both the field values and the Action to pass on.
 */
using PRIDETIX.Co.In.Infrastructure;
using PRIDETIX.Co.In.PresentationLayer;
using System.Data;
namespace PRIDETIX.Co.In.DAL
{
    public interface IAddPageDAL
    {
        DataSet bindDDLPageTitle(AddPageDom AddPageDom);
        DataSet bindMenu(AddPageDom AddPageDom);
        DataSet bindGrid(AddPageDom AddPageDom);
        DataSet BindSidebarCategory_Left(AddPageDom AddPageDom);
        DataSet BindSidebarSubCategory_Left(AddPageDom AddPageDom);
        int SavePageInfo(AddPageDom AddPageDom);
        int SaveCategoryPage(AddPageDom AddPageDom);
        int DeleteGrid(AddPageDom AddPageDom);
        int AddRemoveCategoryPage(AddPageDom AddPageDom);
        DataSet BindSidebarCategory_Right(AddPageDom AddPageDom);
        DataSet BindSidebarSubCategory_Right(AddPageDom AddPageDom);
        DataSet BindFooterCategory_Left(AddPageDom AddPageDom);
        DataSet BindFooterSubCategory_Left(AddPageDom AddPageDom);
        int AddRemoveFooterCategoryPage(AddPageDom AddPageDom);
        DataSet BindFooterCategory_Right(AddPageDom AddPageDom);
        DataSet BindFooterSubCategory_Right(AddPageDom AddPageDom);
    }
}
