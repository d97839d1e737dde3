/*
 * Immutable chat line: sender label, text, and whether the user wrote it.
 */
namespace ControlCenter.App.Views;

public record ChatMessage(string Sender, string Text, bool IsUser);
