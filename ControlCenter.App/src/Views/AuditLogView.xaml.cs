/*
 * Shows the work log and access record lists fetched from the API, and has the server verify each
 * list's chain on request. Each list has its own verify button, and the outcome goes to that
 * list's result text block.
 */
using System.Windows;
using System.Windows.Controls;
using ControlCenter.Domain.Entities;

namespace ControlCenter.App.Views;

public partial class AuditLogView : UserControl
{
    public AuditLogView()
    {
        InitializeComponent();
        // Loaded fires each time the control enters a visual tree, so both lists refetch on every
        // re-show. A failed fetch is shown in that list's verify result text.
        Loaded += async (_, _) =>
        {
            // Awaited in order, so access records load only after work logs finish. Each refresh
            // catches its own errors, so a failed first fetch still lets the second run.
            await RefreshWorkLogsAsync();
            await RefreshAccessRecordsAsync();
        };
    }

    private async void VerifyWorkLogsButton_Click(object sender, RoutedEventArgs e)
    {
        await VerifyAsync("/api/worklogs/verify", WorkLogVerifyResultText);
    }

    private async void VerifyAccessRecordsButton_Click(object sender, RoutedEventArgs e)
    {
        await VerifyAsync("/api/accessrecords/verify", AccessRecordVerifyResultText);
    }

    /// <summary>
    /// Both buttons share this method: the path picks which chain to verify, and resultText
    /// receives the outcome.
    /// </summary>
    private static async Task VerifyAsync(string path, TextBlock resultText)
    {
        try
        {
            var result = await App.Api.GetAsync<ChainVerifyResponse>(path);
            // A null response sets only the text, so the colour from a previous check stays.
            if (result == null) { resultText.Text = "결과 없음"; return; }
            resultText.Text = result.IsValid
                ? $"✔ 검증됨 ({result.RecordCount}건)"
                : $"✘ 변조 의심! ({result.RecordCount}건 중 불일치 발견)";
            // Orange-red in the catch below marks a failed call, so it stays distinct from red for
            // a failed check.
            resultText.Foreground = result.IsValid
                ? System.Windows.Media.Brushes.Green
                : System.Windows.Media.Brushes.Red;
        }
        catch (Exception ex)
        {
            resultText.Text = "검증 실패: " + ex.Message;
            resultText.Foreground = System.Windows.Media.Brushes.OrangeRed;
        }
    }

    private async Task RefreshWorkLogsAsync()
    {
        try
        {
            // A null response sets ItemsSource to null, which leaves the list empty.
            WorkLogsListView.ItemsSource =
                await App.Api.GetAsync<List<WorkLog>>("/api/worklogs");
        }
        catch (Exception ex) { WorkLogVerifyResultText.Text = "조회 실패: " + ex.Message; }
    }

    private async Task RefreshAccessRecordsAsync()
    {
        try
        {
            AccessRecordsListView.ItemsSource =
                await App.Api.GetAsync<List<AccessRecord>>("/api/accessrecords");
        }
        catch (Exception ex) { AccessRecordVerifyResultText.Text = "조회 실패: " + ex.Message; }
    }
}
