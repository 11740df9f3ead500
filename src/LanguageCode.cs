/// <summary>
/// The language codes; Language.CurrentLanguage always returns EN.
/// </summary>
public enum LanguageCode
{
	EN,
	CS
}
