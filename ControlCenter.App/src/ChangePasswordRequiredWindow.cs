/*
 * Shows a modal dialog that forces a password change. It checks the inputs locally before posting
 * the current and new password to the change-password endpoint. The caller reads PasswordChanged
 * after the dialog closes. The flag is set true only after a successful response, and logging out
 * leaves it false.
 */
using System.Windows;

namespace ControlCenter.App;

using ControlCenter.App.Models;

public partial class ChangePasswordRequiredWindow : Window
{
    public bool PasswordChanged { get; private set; }

    public ChangePasswordRequiredWindow()
    {
        InitializeComponent();
    }

    private void LogoutButton_Click(object sender, RoutedEventArgs e)
    {
        PasswordChanged = false;
        Close();
    }

    private async void ChangeButton_Click(object sender, RoutedEventArgs e)
    {
        string currentPassword = CurrentPasswordBox.Password;
        string newPassword = NewPasswordBox.Password;
        string confirm = NewPasswordConfirmBox.Password;
        // Whitespace-only passwords are rejected. The confirmation box needs no separate check
        // because it must equal the non-blank new password.
        if (string.IsNullOrWhiteSpace(currentPassword) || string.IsNullOrWhiteSpace(newPassword))
        {
            StatusText.Text = "현재 비밀번호와 새 비밀번호를 모두 입력하세요.";
            return;
        }
        if (newPassword != confirm)
        {
            StatusText.Text = "새 비밀번호가 일치하지 않습니다.";
            return;
        }

        try
        {
            var res = await App.Api.PostAsync<object, ChangePasswordResult>(
                "/api/auth/change-password",
                new { currentPassword, newPassword });

            // A null result, or a Success of false or null, counts as failure, and a server
            // message is preferred over the generic text.
            if (res?.Success != true)
            {
                StatusText.Text = res?.Message ?? "비밀번호 변경에 실패했습니다.";
                return;
            }

            // The stored token is replaced only when the server returns a non-blank one. Otherwise
            // the login token stays in use.
            if (!string.IsNullOrWhiteSpace(res.Token))
                App.Api.SetAuthToken(res.Token);

            PasswordChanged = true;
            Close();
        }
        catch (Exception ex)
        {
            // On an exception the dialog stays open with the error shown, so the user can retry.
            StatusText.Text = "비밀번호 변경 실패: " + ex.Message;
        }
    }
}
