/*
 * Code-behind for a comments panel. Both the button handler and AddCommentCommand run AddComment.
 * It builds a comment dated now and owned by the view model's current user, inserts it at the top
 * of the Comments list, and then empties the text box and its backing field.
 */
using System;
using System.Reactive;
using System.Windows.Controls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.Controls
{
    public partial class CommentsControl : UserControl
    {
        public ReactiveCommand<Unit, Unit> AddCommentCommand { get; private set; }

        public string NewCommentText
        {
            get { return _NewCommentText; }
            set { _NewCommentText = value; }
        }
        private string _NewCommentText = "";

        public CommentsControl()
        {
            InitializeComponent();

            AddCommentCommand = ReactiveCommand.Create(AddComment);
        }

        /// <summary>
        /// The DataContext is cast on every access, so it must be an ICommentsViewModel by the time
        /// a comment is added.
        /// </summary>
        private ICommentsViewModel ViewModel { get { return (ICommentsViewModel)DataContext; } }

        private void AddComment()
        {
            var comment = new G2NDiscountCommentDto()
            {
                Date = DateTime.Now,
                Owner = ViewModel.CurrentUser,
                Text = NewCommentText,
            };
            ViewModel.Comments.Insert(0, comment);
            NewCommentText = "";
            teNewComment.Text = "";
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddComment();
        }
    }
}
