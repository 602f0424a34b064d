/*
 * Drives each AddPageDAL method with newly made pages, categories and subcategories, then reads
 * them back through the DAL's own list methods to check what was stored. Every AddPageDom carries
 * an Action string that picks what the call does, so one object is often reused by changing Action
 * between calls, as with Insert, Update and Page. SavePage and MovesBothWays share the insert and
 * the move-and-check steps. Data supplies GUID names, the Id lists and the table of Ids sent for a
 * move, and shared lists are filtered down to each test's own Ids.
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
    /// Each job of AddPageDAL, through the SQL Server stand-in
    /// </summary>
    public class AddPageDALTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so this DAL object is never shared
        /// between tests.
        /// </summary>
        private readonly AddPageDAL dal = new AddPageDAL();

        /// <summary>
        /// Inserts a page with a unique name and the given order values, returning what
        /// SavePageInfo gives for Insert, which the tests use as the page's Id.
        /// </summary>
        private int SavePage(int orderById, int subOrderById) => dal.SavePageInfo(new AddPageDom
        {
            PageName = Data.NewName(), PageTitle = "About us", Contents = "<p>About</p>", OrderById = orderById, SubOrderById = subOrderById, Action = "Insert",
        });

        [Fact]
        public void SavesAPageThenUpdatesIt()
        {
            AddPageDom page = new AddPageDom { PageName = Data.NewName(), PageTitle = "News", Contents = new string('x', 9000), Action = "Insert" };
            // Insert returns the new Id, kept on PID so the later Update and Page calls address
            // the same row.
            page.PID = dal.SavePageInfo(page);
            Assert.True(page.PID > 0);
            page.PageTitle = "Latest news";
            page.Action = "Update";
            // Update returns the rows changed: 1 for this PID, and 0 once PID is -1, since no row
            // matches.
            Assert.Equal(1, dal.SavePageInfo(page));
            page.Action = "Page";
            // With Action Page, bindMenu returns just this page's row, and all 9000 characters of
            // Contents must come back unchanged.
            DataRow row = Assert.Single(dal.bindMenu(page).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal("Latest news", row["PageTitle"]);
            Assert.Equal(page.Contents, row["Contents"]);
            page.Action = "Update";
            page.PID = -1;
            Assert.Equal(0, dal.SavePageInfo(page));
        }

        [Fact]
        public void AFailingProcedureReachesThePortal()
        {
            // A 300-character name is expected to make the procedure fail, which must surface as
            // SqlException rather than a zero result.
            Assert.Throws<SqlException>(() => dal.SavePageInfo(new AddPageDom { PageName = new string('x', 300), Action = "Insert" }));
        }

        [Fact]
        public void ListsPageTitles()
        {
            int id = SavePage(1, 1);
            // The title list holds every page, so this page's row is picked out by its Id with
            // DataTable.Select.
            DataRow row = dal.bindDDLPageTitle(new AddPageDom { Action = "Title" }).Tables[0].Select("Id = " + id).Single();
            Assert.Equal("About us", row["PageTitle"]);
        }

        [Fact]
        public void ListsTheMenuInOrder()
        {
            // Pages saved as (900,2), (900,1), (899,5) must come back third, second, first, so the
            // menu is expected to sort by OrderById then SubOrderById; Where drops every other
            // page's Id.
            int[] ids = { SavePage(900, 2), SavePage(900, 1), SavePage(899, 5) };
            Assert.Equal(new[] { ids[2], ids[1], ids[0] }, Data.Ids(dal.bindMenu(new AddPageDom { Action = "Menu" })).Where(ids.Contains));
        }

        [Fact]
        public void ListsTheGridThenDeletesFromIt()
        {
            // Select with a PID lists only that page, and without one lists all pages, this one
            // included.
            AddPageDom page = new AddPageDom { PID = SavePage(1, 1), Action = "Select" };
            Assert.Equal(new[] { page.PID }, Data.Ids(dal.bindGrid(page)));
            Assert.Contains(page.PID, Data.Ids(dal.bindGrid(new AddPageDom { Action = "Select" })));
            page.Action = "Delete";
            // Delete returns the rows removed: 1 the first time, 0 once the page is gone.
            Assert.Equal(1, dal.DeleteGrid(page));
            Assert.Equal(0, dal.DeleteGrid(page));
            page.Action = "Select";
            Assert.Empty(dal.bindGrid(page).Tables[0].Rows);
        }

        /// <summary>
        /// A new category and its subcategory go from the left lists to the right ones with Add, and back with Remove.
        /// </summary>
        private void MovesBothWays(AddPageDom dom, Func<AddPageDom, DataSet>[] lists, Func<AddPageDom, int> add, Func<AddPageDom, int> remove)
        {
            // The Category and SubCategory actions of SavePageInfo return the new Id, and the
            // subcategory is tied to the category just made.
            dom.CategoryId = dal.SavePageInfo(new AddPageDom { Category = Data.NewName(), Action = "Category" });
            int subCategory = dal.SavePageInfo(new AddPageDom { SubCategory = Data.NewName(), CategoryId = dom.CategoryId, Action = "SubCategory" });
            int[] ids = { dom.CategoryId, dom.CategoryId, subCategory, subCategory };
            // The i-th list gives its letter from LRLR when it contains ids[i], else '-', so L-L-
            // means both items sit in the left lists and -R-R in the right ones.
            Func<string> sides = () => string.Concat(lists.Select((list, i) => Data.Ids(list(dom)).Contains(ids[i]) ? "LRLR"[i] : '-'));
            Assert.Equal("L-L-", sides());
            // Both Ids go in one Id column, and Add and Remove must each return 2, one per row.
            dom.dtCategory = Data.Table(new[] { "Id" }, new object[] { dom.CategoryId }, new object[] { subCategory });
            dom.Action = "Add";
            Assert.Equal(2, add(dom));
            Assert.Equal("-R-R", sides());
            dom.Action = "Remove";
            Assert.Equal(2, remove(dom));
            Assert.Equal("L-L-", sides());
        }

        [Fact]
        public void MovesSidebarCategoriesToAPageAndBack()
        {
            // The sidebar move is tied to a page, so PID is set; SaveCategoryPage adds and
            // AddRemoveCategoryPage removes.
            MovesBothWays(new AddPageDom { PID = SavePage(1, 1) },
                new Func<AddPageDom, DataSet>[] { dal.BindSidebarCategory_Left, dal.BindSidebarCategory_Right, dal.BindSidebarSubCategory_Left, dal.BindSidebarSubCategory_Right },
                dal.SaveCategoryPage, dal.AddRemoveCategoryPage);
        }

        [Fact]
        public void MovesFooterCategoriesInAndOut()
        {
            // Footer categories need no page, and one method does both Add and Remove, chosen by
            // Action.
            MovesBothWays(new AddPageDom(),
                new Func<AddPageDom, DataSet>[] { dal.BindFooterCategory_Left, dal.BindFooterCategory_Right, dal.BindFooterSubCategory_Left, dal.BindFooterSubCategory_Right },
                dal.AddRemoveFooterCategoryPage, dal.AddRemoveFooterCategoryPage);
        }
    }
}
