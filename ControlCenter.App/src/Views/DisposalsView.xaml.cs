/*
 * Manages disposal records through App.Api: on load it fills the zone, creator and approver boxes
 * from the server and lists existing records. Create posts a new record built from the form,
 * approve patches the selected record with the chosen approver, and upload sends a picture or
 * video file as evidence for the selected record. Verify asks the server to check the record chain
 * and colours the verdict. Each successful write re-fetches the whole list through
 * RefreshListAsync. Load and create report to StatusText; approve, upload and verify share
 * ActionStatusText.
 */
using System.Globalization;
using System.Net.Http.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ControlCenter.Domain.Entities;
using Microsoft.Win32;

namespace ControlCenter.App.Views;

public partial class DisposalsView : UserControl
{
    /// <summary>
    /// Body for POST /api/disposals; the create handler always fills Source with the app's own
    /// name.
    /// </summary>
    private record CreateRequest(int ZoneId, int CreatorId, string Description, double Quantity, string Unit, string? Source);
    /// <summary>
    /// Body for the approve PATCH, carrying only the approver's worker id.
    /// </summary>
    private record ApproveRequest(int ApproverId);

    public DisposalsView()
    {
        InitializeComponent();
        // There is no once-only guard here, so every Loaded event re-fetches workers and zones and
        // re-binds all the lists.
        Loaded += async (_, _) =>
        {
            // Workers are fetched once and the same list feeds both the creator and approver
            // boxes. A failed fetch is shown in the status text.
            try
            {
                // The boxes are bound only after both fetches succeed, so a failed zone fetch
                // leaves the worker boxes empty too.
                var workers = await App.Api.GetAsync<List<Worker>>("/api/workers");
                ZoneComboBox.ItemsSource = await App.Api.GetAsync<List<Zone>>("/api/zones");
                CreatorComboBox.ItemsSource = workers;
                ApproverComboBox.ItemsSource = workers;
                // RefreshListAsync has no catch of its own, so a list failure lands in the catch
                // below.
                await RefreshListAsync();
            }
            catch (Exception ex)
            {
                StatusText.Text = "조회 실패: " + ex.Message;
            }
        };
    }

    private async void CreateButton_Click(object sender, RoutedEventArgs e)
    {
        // All three are checked before the quantity; a whitespace-only description is rejected.
        if (ZoneComboBox.SelectedItem is not Zone zone || CreatorComboBox.SelectedItem is not Worker creator
            || string.IsNullOrWhiteSpace(DescriptionBox.Text))
        {
            StatusText.Text = "구역·작성자·폐기 내용을 모두 입력하세요.";
            return;
        }
        // The invariant culture makes '.' the decimal point whatever the system locale, so "2.5"
        // gives 2.5; zero and negative values pass this check and are left to the server.
        if (!double.TryParse(QuantityBox.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out var quantity))
        {
            StatusText.Text = "수량은 숫자여야 합니다.";
            return;
        }
        try
        {
            // UnitBox.Text is sent as typed, even when empty.
            var response = await App.Api.PostAsync("/api/disposals",
                new CreateRequest(zone.Id, creator.Id, DescriptionBox.Text, quantity,
                    UnitBox.Text, "ControlCenter.App"));
            if (!response.IsSuccessStatusCode)
            {
                // The form is left untouched on a rejected request, so the user can correct it and
                // retry.
                StatusText.Text = "작성 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }
            StatusText.Text = "폐기 기록이 작성되었습니다.";
            // Only description and quantity are cleared; zone, creator and unit stay set for the
            // next entry.
            DescriptionBox.Clear();
            QuantityBox.Clear();
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            // This also catches a failed refresh after a successful post, so the success message
            // is replaced by a failure one even though the record was written.
            StatusText.Text = "작성 실패: " + ex.Message;
        }
    }

    private async void ApproveButton_Click(object sender, RoutedEventArgs e)
    {
        // Drops any green or red left by a verify, so this message shows in the default colour.
        ActionStatusText.ClearValue(TextBlock.ForegroundProperty);
        if (DisposalsListView.SelectedItem is not DisposalRecord selected)
        {
            ActionStatusText.Text = "먼저 목록에서 폐기 기록을 선택하세요.";
            return;
        }
        if (ApproverComboBox.SelectedItem is not Worker approver)
        {
            ActionStatusText.Text = "승인자를 선택하세요.";
            return;
        }
        try
        {
            var response = await App.Api.PatchAsync($"/api/disposals/{selected.Id}/approve",
                new ApproveRequest(approver.Id));
            if (!response.IsSuccessStatusCode)
            {
                ActionStatusText.Text = "승인 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }
            ActionStatusText.Text = $"#{selected.Id} 승인되었습니다.";
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            ActionStatusText.Text = "승인 실패: " + ex.Message;
        }
    }

    private async void UploadEvidenceButton_Click(object sender, RoutedEventArgs e)
    {
        ActionStatusText.ClearValue(TextBlock.ForegroundProperty);
        if (DisposalsListView.SelectedItem is not DisposalRecord selected)
        {
            ActionStatusText.Text = "먼저 목록에서 폐기 기록을 선택하세요.";
            return;
        }
        var dialog = new OpenFileDialog
        {
            Filter = "증빙 파일|*.png;*.jpg;*.jpeg;*.mp4;*.mov",
            Title = "폐기 증빙 사진/영상 선택"
        };
        // ShowDialog returns bool?; both false and null mean the dialog was cancelled, and the
        // handler leaves the status text unchanged.
        if (dialog.ShowDialog() != true)
        {
            return;
        }
        try
        {
            var response = await App.Api.UploadFileAsync($"/api/disposals/{selected.Id}/evidence", dialog.FileName);
            if (!response.IsSuccessStatusCode)
            {
                ActionStatusText.Text = "증빙 업로드 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }
            ActionStatusText.Text = $"#{selected.Id} 증빙이 업로드되었습니다.";
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            ActionStatusText.Text = "증빙 업로드 실패: " + ex.Message;
        }
    }

    private async void VerifyButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Unlike approve and upload, this handler does not check for a selected record; the
            // server checks the whole chain.
            var result = await App.Api.GetAsync<ChainVerifyResponse>("/api/disposals/verify");
            if (result is null)
            {
                // A null result does not set the colour, so the text keeps whatever foreground an
                // earlier verify left.
                ActionStatusText.Text = "결과 없음";
                return;
            }
            ActionStatusText.Text = result.IsValid
                ? $"✔ 검증됨 ({result.RecordCount}건)"
                : $"✘ 변조 의심! ({result.RecordCount}건 중 불일치 발견)";
            // Only this handler sets the foreground colour; approve and upload clear it before they
            // write to the same text.
            ActionStatusText.Foreground = result.IsValid ? Brushes.Green : Brushes.Red;
        }
        catch (Exception ex)
        {
            // OrangeRed marks a failed call, distinct from the red of a tamper verdict.
            ActionStatusText.Text = "검증 실패: " + ex.Message;
            ActionStatusText.Foreground = Brushes.OrangeRed;
        }
    }

    private async Task RefreshListAsync()
    {
        // The whole list is replaced, not merged.
        DisposalsListView.ItemsSource = await App.Api.GetAsync<List<DisposalRecord>>("/api/disposals");
    }
}
