public static class Utility
{
    /// <summary>
    /// True only for text that fits an int, so "3000000000" or "1.5" return false.
    /// </summary>
    public static bool isNumeric(string Text)
    {
        int Num;
        return int.TryParse(Text, out Num);
    }
}

//Enum with different search types
public enum SearchType
{
    SIMPLE,
    GALLERY,
    ADVANCED
}
