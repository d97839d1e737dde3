/*
 * Shows a community board. The post list loads when the control appears, clicking a card fetches
 * that post's detail and comments, and two input areas create posts and comments through the API.
 * _selectedPostId links the detail pane to comment submission, so a comment can only be sent after
 * some post's detail has loaded. After each successful write, the affected views are fetched again
 * instead of being updated locally.
 */
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ControlCenter.App.Models;

namespace ControlCenter.App.Views;

public partial class CommunityView : UserControl
{
    /// <summary>
    /// Null until a detail load succeeds; afterwards it holds the id of the post whose detail was
    /// last shown.
    /// </summary>
    private int? _selectedPostId;

    public CommunityView()
    {
        InitializeComponent();
        Loaded += async (_, _) => await RefreshPostsAsync();
    }

    private void NewPostToggleButton_Click(object sender, RoutedEventArgs e)
    {
        NewPostPanel.Visibility = NewPostPanel.Visibility == Visibility.Visible
            ? Visibility.Collapsed
            : Visibility.Visible;
    }

    private async void SubmitPostButton_Click(object sender, RoutedEventArgs e)
    {
        string title = NewPostTitleBox.Text.Trim();
        string content = NewPostContentBox.Text.Trim();
        if (string.IsNullOrWhiteSpace(title) || string.IsNullOrWhiteSpace(content))
        {
            NewPostStatusText.Text = "제목과 내용을 입력하세요.";
            return;
        }

        try
        {
            var response = await App.Api.PostAsync("/api/communityposts", new { Title = title, Content = content });
            // A non-success status shows the response body, and the form keeps its text so the
            // user can retry.
            if (!response.IsSuccessStatusCode)
            {
                NewPostStatusText.Text = "게시 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }

            NewPostTitleBox.Clear();
            NewPostContentBox.Clear();
            NewPostStatusText.Text = string.Empty;
            NewPostPanel.Visibility = Visibility.Collapsed;
            await RefreshPostsAsync();
        }
        catch (Exception ex)
        {
            NewPostStatusText.Text = "게시 실패: " + ex.Message;
        }
    }

    private async void PostCard_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Cards carry the post id in Tag; an element whose Tag is not an int is ignored.
        if (sender is FrameworkElement element && element.Tag is int postId)
        {
            await ShowPostDetailAsync(postId);
        }
    }

    private async Task RefreshPostsAsync()
    {
        // Any exception is swallowed, so a failed refresh leaves the previously bound list in
        // place.
        try
        {
            var posts = await App.Api.GetAsync<List<CommunityPostSummary>>("/api/communityposts");
            PostsItemsControl.ItemsSource = posts;
        }
        catch
        {
        }
    }

    private async Task ShowPostDetailAsync(int postId)
    {
        // The id is stored only once the detail is shown, so comments go to the post on screen.
        try
        {
            var detail = await App.Api.GetAsync<CommunityPostDetail>($"/api/communityposts/{postId}");
            // A null detail returns early, leaving the earlier post and _selectedPostId untouched.
            if (detail == null)
            {
                return;
            }

            _selectedPostId = postId;
            DetailAuthorText.Text = detail.AuthorDisplayName;
            // Converted to local time and shown with a 24-hour clock, for example 14:05 rather
            // than 2:05 PM.
            DetailDateText.Text = detail.CreatedAt.ToLocalTime().ToString("yyyy-MM-dd HH:mm");
            DetailTitleText.Text = detail.Title;
            DetailContentText.Text = detail.Content;
            CommentsItemsControl.ItemsSource = detail.Comments;

            CommentStatusText.Text = string.Empty;
            NoSelectionText.Visibility = Visibility.Collapsed;
            DetailScrollViewer.Visibility = Visibility.Visible;
        }
        catch (Exception ex)
        {
            CommentStatusText.Text = "조회 실패: " + ex.Message;
        }
    }

    private void NewCommentBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            SubmitComment();
        }
    }

    private void SubmitCommentButton_Click(object sender, RoutedEventArgs e)
    {
        SubmitComment();
    }

    private async void SubmitComment()
    {
        // Without a loaded post there is nowhere to send the comment, so the call does nothing.
        if (_selectedPostId is not int postId)
        {
            return;
        }

        string content = NewCommentBox.Text.Trim();
        if (string.IsNullOrWhiteSpace(content))
        {
            return;
        }

        try
        {
            var response = await App.Api.PostAsync($"/api/communityposts/{postId}/comments", new { Content = content });
            if (!response.IsSuccessStatusCode)
            {
                CommentStatusText.Text = "댓글 작성 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }

            NewCommentBox.Clear();
            // The detail is reloaded first so the new comment appears, and then the post list is
            // refreshed as well.
            await ShowPostDetailAsync(postId);
            await RefreshPostsAsync();
        }
        catch (Exception ex)
        {
            CommentStatusText.Text = "댓글 작성 실패: " + ex.Message;
        }
    }
}
