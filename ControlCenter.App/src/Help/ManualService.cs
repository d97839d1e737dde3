/*
 * Splits an embedded Markdown manual into titled sections once, at construction, and answers
 * free-text queries by keyword overlap. Search tokenizes the query, scores every in-memory section
 * with Score and returns the best matches. The sections stay loaded for the object's lifetime.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace ControlCenter.App.Help;

public record ManualSection(string Title, string Content);

/// <summary>
/// 임베디드 리소스 Manual.md를 ## 헤딩 기준으로 섹션 분리해 메모리에 로드하고,
/// 질의 토큰과 섹션을 매칭 점수로 비교해 관련 섹션 상위 N개를 반환한다.
/// AI/LLM 연결 없이 키워드 매칭만으로 동작한다.
/// </summary>
public class ManualService
{
    /// <summary>
    /// These whitespace and punctuation characters end a token; every other character, including
    /// Hangul, stays inside a token.
    /// </summary>
    private static readonly char[] Separators = { ' ', '\t', '\n', '\r', ',', '.', '?', '!', '(', ')', '·', '/', ':', '"', '\'' };

    private readonly List<ManualSection> _sections;

    public ManualService()
    {
        _sections = LoadSections();
    }

    public List<ManualSection> Search(string query, int topN = 2)
    {
        var tokens = Tokenize(query);
        if (tokens.Count == 0)
            return new List<ManualSection>();

        // Sections that match no token are dropped. OrderByDescending is stable, so tied sections
        // keep manual order, and a topN of zero or less yields an empty list.
        return _sections
            .Select(section => new { Section = section, Score = Score(tokens, section) })
            .Where(x => x.Score > 0)
            .OrderByDescending(x => x.Score)
            .Take(topN)
            .Select(x => x.Section)
            .ToList();
    }

    private static int Score(List<string> queryTokens, ManualSection section)
    {
        var title = section.Title.ToLowerInvariant();
        var content = section.Content.ToLowerInvariant();
        var score = 0;
        foreach (var t in queryTokens)
        {
            // Matching is by substring, and a title hit is worth five body hits. For example,
            // tokens "zone" and "log" found in both a title and its body give 5+1+5+1 = 12.
            if (title.Contains(t)) score += 5;
            if (content.Contains(t)) score += 1;
        }
        return score;
    }

    private static List<string> Tokenize(string text)
    {
        return text.Split(Separators, StringSplitOptions.RemoveEmptyEntries)
            .Select(t => t.Trim().ToLowerInvariant())
            .Where(t => t.Length >= 2)
            .Distinct()
            .ToList();
    }

    private static List<ManualSection> LoadSections()
    {
        var assembly = Assembly.GetExecutingAssembly();
        // First throws if no resource name ends with Manual.md, so the constructor fails.
        var resourceName = assembly.GetManifestResourceNames()
            .First(n => n.EndsWith("Manual.md", StringComparison.OrdinalIgnoreCase));

        using var stream = assembly.GetManifestResourceStream(resourceName)!;
        using var reader = new StreamReader(stream);
        var content = reader.ReadToEnd();

        var sections = new List<ManualSection>();
        string? currentTitle = null;
        var buffer = new StringBuilder();
        foreach (var rawLine in content.Split('\n'))
        {
            // Each "## " line closes the previous section and opens a new one. Text before the
            // first such heading is lost because currentTitle is still null.
            if (rawLine.StartsWith("## "))
            {
                if (currentTitle is not null)
                    sections.Add(new ManualSection(currentTitle, buffer.ToString().Trim()));
                currentTitle = rawLine.Substring(3).Trim();
                buffer.Clear();
            }
            else if (!rawLine.StartsWith("# "))
            {
                // 최상위 제목은 섹션 본문에서 제외
                buffer.AppendLine(rawLine);
            }
        }
        // The last section has no heading after it, so it is flushed here.
        if (currentTitle is not null)
            sections.Add(new ManualSection(currentTitle, buffer.ToString().Trim()));

        return sections;
    }
}
