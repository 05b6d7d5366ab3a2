/*
 * Wraps an issue list page as a module with a fixed 1200 by 600 dialog size and an issue icon. The
 * constructor creates the page, shows it in a new view and hosts the view with that page. Later
 * members read from or act on that same page, so callers set the institution filter, may hide its
 * field, and start searches through the module.
 */
using welvolor.dalnetix.Client.Win.Base.Shared;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using Dalnetix.Issues.Contract.Dto;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Dalnetix.Client.Win.Issues
{
    public class IssueListModule : ModulePageModule
    {
        #region Members

        private readonly IssueListPage _page;

        #endregion

        #region ctor

        public IssueListModule()
        {
            DialogSize = new System.Windows.Size(1200, 600);
            Icon = ModuleIcon.Get(ImageListFRM.Icons.Issue);
            _page = new IssueListPage(this.Owner);
            
            var contentView = new IssueListView();
            contentView.Show(_page);
            Host(contentView, _page);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Not stored here; both get and set go straight to the page.
        /// </summary>
        public Guid FilterByInstitution
        { 
            get => _page.FilterByInstitution;
            set => _page.FilterByInstitution = value;
        }
        
        public IssueDto? SelectedIssue => _page.SelectedIssue;

        public override SectionType SectionType => SectionType.Issues;

        #endregion

        #region Functions

        public override void Initialize(params object[] parameters)
        {
            _page.Initialize();
        }

        public void RunSearch()
        {
            _page.Search();
        }

        public void HideInstitutionSearchField()
        {
            _page.Institution.IsVisible = false;
        }

        #endregion
    }

    /// <summary>
    /// As a record it compares by both Id and Name.
    /// </summary>
    public sealed record IssueTypeItem(Guid Id, string Name);
}
