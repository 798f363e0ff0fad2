/// <summary>
/// Languages supported for string formatting.
/// </summary>
public enum stringFormatLang {
    Russian,
    English
}
