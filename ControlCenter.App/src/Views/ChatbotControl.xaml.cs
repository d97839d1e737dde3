/*
 * Runs a small help chat. Typed questions are matched against a ManualService, and the matching
 * sections are appended as bot replies to an observable list bound to the messages panel. If
 * ManualService cannot be built, the control still works but answers every question with an
 * unavailable notice.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ControlCenter.App.Help;

namespace ControlCenter.App.Views;

public partial class ChatbotControl : UserControl
{
    private readonly ObservableCollection<ChatMessage> _messages = new();
    /// <summary>
    /// Stays null when the ManualService constructor throws; Ask checks this on every question and
    /// never retries construction.
    /// </summary>
    private readonly ManualService? _manual;

    public ChatbotControl()
    {
        InitializeComponent();
        MessagesItemsControl.ItemsSource = _messages;

        try
        {
            _manual = new ManualService();
            _messages.Add(new ChatMessage("챗봇", "안녕하세요! 사용법이 궁금하면 무엇이든 물어보세요. 예: \"폐기 어떻게 해요?\", \"회사 코드가 뭔가요?\"", false));
        }
        catch (Exception ex)
        {
            _messages.Add(new ChatMessage("챗봇", $"챗봇을 일시적으로 사용할 수 없습니다({ex.Message}). 왼쪽 문의 양식으로 직접 문의를 남겨주세요.", false));
        }
    }

    private void QuestionBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            Ask();
        }
    }

    private void SendButton_Click(object sender, RoutedEventArgs e)
    {
        Ask();
    }

    private void Ask()
    {
        // Input is trimmed, so blank questions, such as Enter on an empty box, add nothing and
        // leave the box as it was.
        string question = QuestionBox.Text.Trim();
        if (string.IsNullOrWhiteSpace(question))
        {
            return;
        }

        _messages.Add(new ChatMessage("나", question, true));
        QuestionBox.Clear();

        if (_manual == null)
        {
            _messages.Add(new ChatMessage("챗봇", "챗봇을 일시적으로 사용할 수 없습니다. 왼쪽 문의 양식으로 직접 문의를 남겨주세요.", false));
        }
        else
        {
            // Each returned section becomes its own reply, labelled with the section title; 2 is
            // passed as the second argument.
            var sections = _manual.Search(question, 2);
            if (sections.Count == 0)
            {
                _messages.Add(new ChatMessage("챗봇",
                    "죄송해요, 관련된 항목을 찾지 못했어요. 다른 단어로 다시 물어보시거나, 왼쪽 문의 양식으로 직접 문의를 남겨주세요.", false));
            }
            else
            {
                foreach (var section in sections)
                {
                    _messages.Add(new ChatMessage($"챗봇 · {section.Title}", section.Content, false));
                }
            }
        }

        // Background priority runs the scroll after the new items are laid out, so ScrollToEnd
        // reaches them.
        Dispatcher.InvokeAsync(() => MessagesScrollViewer.ScrollToEnd(), System.Windows.Threading.DispatcherPriority.Background);
    }
}
