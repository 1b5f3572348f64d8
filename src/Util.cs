/// <summary>
/// Static helpers that read fields from short strings. The first character marks a hard ('h') or
/// soft ('s') switch, the second marks open ('o') or closed ('c'), and the last character is
/// returned as a cell number.
/// </summary>
public class Util {
    /// <summary>
    /// Returns the last character as a string when there are at least two characters, so "h5" gives
    /// "5". Shorter input gives an empty string.
    /// </summary>
    public static string GetCellNumber(string source)
    {
        if (source.Length < 2)
        {
            return string.Empty;
        }

        return string.Empty + source[source.Length - 1];
    }

    public static bool IsHardSwitch(string source)
    {
        if (source == null || source.Equals(string.Empty))
        {
            return false;
        }

        return source[0].Equals('h');
    }

    public static bool IsSoftSwitch(string source)
    {
        if (source == null || source.Equals(string.Empty))
        {
            return false;
        }

        return source[0].Equals('s');
    }

    /// <summary>
    /// A three-character source counts as open only with 'o' at index 1, so "so2" is open. A
    /// two-character hard or soft source such as "h4" counts as both open and closed, because
    /// IsCloseSwitch applies the same two-character rule.
    /// </summary>
    public static bool IsOpenSwitch(string source)
    {
        if (source.Length == 3 && source[1] == 'o')
        {
            return true;
        }
        if (source.Length == 2)
        {
            if (IsHardSwitch(source) || IsSoftSwitch(source))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsCloseSwitch(string source)
    {
        if (source.Length == 3 && source[1] == 'c')
        {
            return true;
        }
        if (source.Length == 2)
        {
            if (IsHardSwitch(source) || IsSoftSwitch(source))
            {
                return true;
            }
        }

        return false;
    }
}
