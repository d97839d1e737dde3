/*
 * Lets a visitor submit an access application with consent, and lets the user approve or reject
 * listed applications. ApplyButton_Click posts an ApplyVisitorRequest and SetStatusAsync patches
 * the selected visitor, and each success reloads the list from /api/visitors through RefreshAsync.
 * RefreshAsync has no catch of its own, so every caller, the Loaded handler included, wraps it and
 * writes failures to StatusText.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ControlCenter.Domain.Entities;

namespace ControlCenter.App.Views;

/// <summary>
/// A visitor's own self-service application for facility access, with its own minimal personal-
/// information consent flow.
/// </summary>
public partial class VisitorApplicationView : UserControl
{
    public VisitorApplicationView()
    {
        InitializeComponent();
        Loaded += async (_, _) =>
        {
            try
            {
                await RefreshAsync();
            }
            catch (Exception ex)
            {
                StatusText.Text = $"목록 조회 실패: {ex.Message}";
            }
        };
    }

    private async void ApplyButton_Click(object sender, RoutedEventArgs e)
    {
        var name = NameBox.Text.Trim();
        var contact = ContactBox.Text.Trim();
        // Gender is null when nothing is selected or the selected item's content is not a string.
        var gender = (GenderComboBox.SelectedItem as ComboBoxItem)?.Content as string;

        if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(contact))
        {
            StatusText.Text = "이름과 연락처를 입력하세요.";
            return;
        }
        // IsChecked is a nullable bool, so an indeterminate checkbox counts as no consent.
        if (ConsentCheckBox.IsChecked != true)
        {
            StatusText.Text = "개인정보 수집·이용 동의가 필요합니다.";
            return;
        }

        try
        {
            // IsLocalResident is always sent as true; organization and purpose may be empty.
            var response = await App.Api.PostAsync("/api/visitors/apply",
                new ApplyVisitorRequest(name, contact, gender, IsLocalResident: true,
                    Organization: OrganizationBox.Text.Trim(), Purpose: PurposeBox.Text.Trim()));

            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = $"신청 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }

            StatusText.Text = "신청되었습니다. 관리자 승인 후 출입기록 대상에 포함됩니다.";
            NameBox.Clear();
            ContactBox.Clear();
            OrganizationBox.Clear();
            PurposeBox.Clear();
            // The gender selection is not reset, so it carries over to the next application.
            ConsentCheckBox.IsChecked = false;
            // Errors while reloading also land in the catch below.
            await RefreshAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = $"신청 실패: {ex.Message}";
        }
    }

    private async void ApproveButton_Click(object sender, RoutedEventArgs e) => await SetStatusAsync("approve");

    private async void RejectButton_Click(object sender, RoutedEventArgs e) => await SetStatusAsync("reject");

    /// <summary>
    /// The action becomes the last path segment, e.g. visitor Id 42 with approve sends PATCH
    /// /api/visitors/42/approve; request errors are caught here, so the async void wrappers above
    /// do not see them.
    /// </summary>
    private async Task SetStatusAsync(string action)
    {
        if (ApplicationsListView.SelectedItem is not Visitor visitor)
        {
            StatusText.Text = "목록에서 처리할 신청을 선택하세요.";
            return;
        }

        try
        {
            var response = await App.Api.PatchAsync($"/api/visitors/{visitor.Id}/{action}");
            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = $"처리 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }
            // The name comes from the item selected before the list is reloaded.
            StatusText.Text = $"{visitor.Name}님의 신청을 처리했습니다.";
            await RefreshAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = $"처리 실패: {ex.Message}";
        }
    }

    private async Task RefreshAsync()
    {
        ApplicationsListView.ItemsSource = await App.Api.GetAsync<System.Collections.Generic.List<Visitor>>("/api/visitors");
    }
}
