/*
 * Sends a support inquiry with a name, contact and message to the server and reports the outcome
 * in StatusText.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ControlCenter.App.Views;

public partial class SupportView : UserControl
{
    public SupportView() => InitializeComponent();

    private async void SubmitButton_Click(object sender, RoutedEventArgs e)
    {
        var name = NameBox.Text.Trim();
        var contact = ContactBox.Text.Trim();
        // MessageBox here is the named text box, which hides the System.Windows.MessageBox type
        // inside this class.
        var message = MessageBox.Text.Trim();

        // Name and message are required; contact may be empty and is then sent as an empty string.
        if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(message))
        {
            StatusText.Text = "이름과 문의 내용을 입력하세요.";
            return;
        }

        try
        {
            var response = await App.Api.PostAsync(
                "/api/supportinquiries",
                new { Name = name, Contact = contact, Message = message });

            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = $"문의 제출 실패: {await response.Content.ReadAsStringAsync()}";
                return;
            }
            StatusText.Text = "문의가 접수되었습니다. 관리자가 확인 후 답변드리겠습니다.";
            // Only the message is cleared, so name and contact stay filled.
            MessageBox.Clear();
        }
        catch (Exception ex)
        {
            StatusText.Text = $"문의 제출 실패: {ex.Message}";
        }
    }
}
