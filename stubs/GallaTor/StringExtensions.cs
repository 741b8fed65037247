// Stand-in for GallaTor.Extensions (string helpers of the GallaTor framework, which no registry serves).
using System.Globalization;
using System.Text.RegularExpressions;

namespace GallaTor.Extensions;

/// <summary>
/// Extensions de chaînes utilisées pour composer le SQL.
/// </summary>
public static partial class StringExtensions
{
    /// <summary>
    /// Met le texte sur une ligne : sauts de ligne et suites d'espaces deviennent un espace.
    /// </summary>
    public static string Flatten(this string text) => WhiteSpaces().Replace(text, " ").Trim();

    /// <summary>
    /// string.Format dans la culture courante.
    /// </summary>
    public static string FormatWith(this string format, params object?[] args) => string.Format(CultureInfo.CurrentCulture, format, args);

    /// <summary>
    /// string.Format dans la culture invariante.
    /// </summary>
    public static string ToFormatInvariant(this string format, params object?[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

    [GeneratedRegex(@"\s+")]
    private static partial Regex WhiteSpaces();
}
