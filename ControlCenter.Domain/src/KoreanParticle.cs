namespace ControlCenter.Domain;

// 한글 받침 규칙에 맞춰 조사를 붙인다 — "X은(는)" 같은 괄호 표기 대신 받침에 맞는 조사를 쓴다.
public static class KoreanParticle
{
    // "X은/는", "X이/가", "X을/를", "X과/와"를 각각 받침에 따라 고른다.
    public static string Topic(string word) => word + (HasFinalConsonant(word) ? "은" : "는");
    public static string Subject(string word) => word + (HasFinalConsonant(word) ? "이" : "가");
    public static string Object(string word) => word + (HasFinalConsonant(word) ? "을" : "를");
    public static string With(string word) => word + (HasFinalConsonant(word) ? "과" : "와");

    // ㄹ 받침은 조사가 '로'다("X으로" 아님), 그 외 받침 있음은 '으로', 받침 없음은 '로'.
    public static string Direction(string word)
    {
        var last = LastMeaningfulChar(word);
        if (last is null) return word + "로";

        // Precomposed Hangul is laid out from 0xAC00 in blocks of 28, and the remainder is the
        // final-consonant index. A remainder of 0 means no final consonant.
        if (last is >= '가' and <= '힣')
        {
            var jong = (last.Value - 0xAC00) % 28;
            // Both "no final consonant" and a ㄹ final take '로'. For example, 서울 gives 서울로 and 공장
            // gives 공장으로.
            return word + (jong is 0 or 8 ? "로" : "으로"); // 8 = ㄹ
        }

        // Digits reuse the digit rule, except 1, 7 and 8 (일·칠·팔), whose ㄹ takes '로'.
        return word + (HasFinalConsonant(word) && last is not ('1' or '7' or '8') ? "으로" : "로");
    }

    public static bool HasFinalConsonant(string word)
    {
        var last = LastMeaningfulChar(word);
        if (last is null) return false;

        if (last is >= '가' and <= '힣')
            return (last.Value - 0xAC00) % 28 != 0;

        // Letters and symbols default to no final consonant, so Latin names get 는/가/를/와.
        return last switch
        {
            '0' or '1' or '3' or '6' or '7' or '8' => true, // 받침 있는 숫자
            '2' or '4' or '5' or '9' => false,              // 받침 없는 숫자
            _ => false, // 영문·기호 등 — 읽는 방식을 확실히 모를 때는 받침 없는 쪽
        };
    }

    // 따옴표·괄호·마침표 같은 표식은 건너뛰고 실제 글자 기준으로 판정한다.
    private static char? LastMeaningfulChar(string word)
    {
        for (var i = word.Length - 1; i >= 0; i--)
        {
            var ch = word[i];
            // Only these trailing marks are skipped; other punctuation such as ',' is judged as
            // the last character.
            if (ch is ' ' or '"' or '\'' or ')' or ']' or '}' or '.') continue;
            return ch;
        }
        // An empty or all-mark word is null, which callers treat as having no final consonant.
        return null;
    }
}
