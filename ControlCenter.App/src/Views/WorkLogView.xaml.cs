/*
 * Work-log screen that fills the worker and zone pickers from the API on load and posts a new
 * entry for the selected worker and zone. After each successful post it reloads the full log list.
 * All calls go through the shared App.Api client, and errors are written to StatusText instead of
 * being thrown.
 */
using ControlCenter.App.Services;
using ControlCenter.Domain.Entities;
using System.Windows;
using System.Windows.Controls;

namespace ControlCenter.App.Views;

public partial class WorkLogView : UserControl
{
    public WorkLogView()
    {
        InitializeComponent();
        // Loads workers and zones before the list so the combo boxes fill first; a failure is shown
        // in the status text.
        Loaded += async (_, _) =>
        {
            try
            {
                WorkerComboBox.ItemsSource = await App.Api.GetAsync<List<Worker>>("/api/workers");
                ZoneComboBox.ItemsSource = await App.Api.GetAsync<List<Zone>>("/api/zones");
                await RefreshListAsync();
            }
            catch (Exception ex)
            {
                StatusText.Text = "조회 실패: " + ex.Message;
            }
        };
    }

    private async void SubmitButton_Click(object sender, RoutedEventArgs e)
    {
        // The description may be empty; only worker, zone and a non-blank work type are required.
        if (WorkerComboBox.SelectedItem is not Worker worker || ZoneComboBox.SelectedItem is not Zone zone
            || string.IsNullOrWhiteSpace(WorkTypeBox.Text))
        {
            StatusText.Text = "작업자·구역·작업 종류를 모두 입력하세요.";
            return;
        }

        try
        {
            // The timestamp is taken on the client in UTC at submit time.
            var response = await App.Api.PostAsync("/api/worklogs", new
            {
                workerId = worker.Id,
                zoneId = zone.Id,
                occurredAt = DateTime.UtcNow,
                workType = WorkTypeBox.Text,
                description = DescriptionBox.Text,
                createdBy = "ControlCenter.App"
            });
            // On a non-success status the response body is shown and the inputs are kept for
            // another try.
            if (!response.IsSuccessStatusCode)
            {
                StatusText.Text = "작성 실패: " + await response.Content.ReadAsStringAsync();
                return;
            }
            StatusText.Text = "작성되었습니다.";
            // The worker and zone selections stay as they were; only the text boxes are cleared.
            WorkTypeBox.Clear();
            DescriptionBox.Clear();
            await RefreshListAsync();
        }
        catch (Exception ex)
        {
            StatusText.Text = "작성 실패: " + ex.Message;
        }
    }

    private async Task RefreshListAsync()
    {
        // The whole list is replaced each time, and exceptions propagate to the caller's catch.
        WorkLogsListView.ItemsSource = await App.Api.GetAsync<List<WorkLog>>("/api/worklogs");
    }
}
