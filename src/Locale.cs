/// <summary>
/// Holds locale codes as static string fields in language_REGION form; they are writable fields
/// rather than constants, so any code can reassign them.
/// </summary>
public static class Locale
{
	public static string zh_CN = "zh_CN";
	public static string zh_TW = "zh_TW";
	public static string zh_HK = "zh_HK";
	public static string en_US = "en_US";
	public static string en_UK = "en_UK";
	public static string ja_JP = "ja_JP";
	public static string fr_FR = "fr_FR";
	public static string es_ES = "es_ES";
	public static string de_DE = "de_DE";
	public static string pt_PT = "pt_PT";
	public static string ru_RU = "ru_RU";
}
