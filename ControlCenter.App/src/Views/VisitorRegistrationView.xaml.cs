/*
 * Registers visitors directly, lists them, and lets an Admin anonymize a selected visitor's
 * personal data. Registration and anonymization each reload the list through RefreshListAsync on
 * success, and that method catches its own errors so they show in StatusText.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ControlCenter.Domain.Entities;

namespace ControlCenter.App.Views;

public partial class VisitorRegistrationView : UserControl
{
    public VisitorRegistrationView()
    {
        InitializeComponent();
        // Visibility is decided once at construction from App.CurrentRole; only the exact string
        // Admin shows the button.
        AnonymizeButton.Visibility = App.CurrentRole == "Admin" ? Visibility.Visible : Visibility.Collapsed;
        Loaded += async (_, _) => await RefreshListAsync();
    }

    private async void AnonymizeButton_Click(object sender, RoutedEventArgs e)
    {
        if (VisitorsListView.SelectedItem is not Visitor visitor)
        {
            StatusText.Text = "목록에서 익명화할 방문자를 선택하세요.";
            return;
        }

        try
        {
            // The visitor is identified by Id in the path, e.g. Id 7 sends PATCH
            // /api/visitors/7/anonymize.
            var response = await App.Api.PatchAsync($"/api/visitors/{visitor.Id}/anonymize");
            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = $"익명화 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }
            StatusText.Text = "개인정보를 익명화했습니다(출입기록 자체는 그대로 남습니다).";
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = $"익명화 실패: {ex.Message}";
        }
    }

    private async void RegisterButton_Click(object sender, RoutedEventArgs e)
    {
        // Only an empty or all-whitespace name is rejected; all four fields are sent exactly as
        // typed, without trimming.
        if (string.IsNullOrWhiteSpace(NameBox.Text))
        {
            StatusText.Text = "이름은 필수입니다.";
            return;
        }

        try
        {
            var response = await App.Api.PostAsync("/api/visitors", new
            {
                Name = NameBox.Text,
                Organization = OrganizationBox.Text,
                Purpose = PurposeBox.Text,
                Contact = ContactBox.Text,
            });
            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = $"등록 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }

            StatusText.Text = "등록되었습니다.";
            NameBox.Clear();
            OrganizationBox.Clear();
            PurposeBox.Clear();
            ContactBox.Clear();
            // RefreshListAsync reports its own failures, so a list failure does not show as a
            // registration failure.
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = $"등록 실패: {ex.Message}";
        }
    }

    private async Task RefreshListAsync()
    {
        try
        {
            // Any exception, including a failed request, leaves the previous ItemsSource in place.
            VisitorsListView.ItemsSource = await App.Api.GetAsync<System.Collections.Generic.List<Visitor>>("/api/visitors");
        }
        catch (Exception ex)
        {
            StatusText.Text = $"목록 조회 실패: {ex.Message}";
        }
    }
}
