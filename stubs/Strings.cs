// Stand-in for the string table that the shipped build decodes at run time. That table is not
// part of these sources, so every id gives an empty string; nothing here decodes anything.
internal static class Strings
{
    public static string Decode(int id)
    {
        return string.Empty;
    }
}
