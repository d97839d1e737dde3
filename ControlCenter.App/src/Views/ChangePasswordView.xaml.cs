/*
 * Lets the signed-in user change their password. The constructor fills a summary line from App's
 * current user, role and organization. The button handler checks the three password boxes locally
 * before posting to the change-password endpoint, and every outcome ends as a message in
 * StatusText.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ControlCenter.App.Models;

namespace ControlCenter.App.Views;

public partial class ChangePasswordView : UserControl
{
    public ChangePasswordView()
    {
        InitializeComponent();
        // Only the exact role string "Admin" gets the administrator label; any other value, null
        // included, shows the member label.
        string roleLabel = App.CurrentRole == "Admin" ? "관리자" : "회원";
        AccountSummaryText.Text = $"{App.CurrentUsername} ({roleLabel}) · {App.CurrentOrganizationName}";
    }

    private async void ChangePasswordButton_Click(object sender, RoutedEventArgs e)
    {
        string currentPassword = CurrentPasswordBox.Password;
        string newPassword = NewPasswordBox.Password;
        string confirmPassword = NewPasswordConfirmBox.Password;

        if (string.IsNullOrWhiteSpace(currentPassword) || string.IsNullOrWhiteSpace(newPassword))
        {
            StatusText.Text = "현재 비밀번호와 새 비밀번호를 모두 입력하세요.";
            return;
        }

        // The confirm box is never checked for blank on its own; it only has to equal the new
        // password exactly, using ordinal string comparison.
        if (newPassword != confirmPassword)
        {
            StatusText.Text = "새 비밀번호가 일치하지 않습니다.";
            return;
        }

        try
        {
            var result = await App.Api.PostAsync<object, ChangePasswordResult>(
                "/api/auth/change-password",
                new { CurrentPassword = currentPassword, NewPassword = newPassword });
            StatusText.Text = result?.Message ?? "비밀번호 변경에 실패했습니다.";

            // The boxes are cleared only on success, so a rejected attempt keeps the typed values.
            // A success with a blank token skips SetAuthToken.
            if (result?.Success == true)
            {
                if (!string.IsNullOrWhiteSpace(result.Token))
                {
                    App.Api.SetAuthToken(result.Token);
                }
                CurrentPasswordBox.Clear();
                NewPasswordBox.Clear();
                NewPasswordConfirmBox.Clear();
            }
        }
        catch (Exception ex)
        {
            StatusText.Text = "비밀번호 변경 실패: " + ex.Message;
        }
    }
}
