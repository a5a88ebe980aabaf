/*
 * Maps text keys to English strings. Get never fails on an unknown key: it returns the key itself,
 * so a missing entry shows its key on screen. Keys are case-sensitive, so "OK" does not find "ok".
 */
using System.Collections.Generic;

public static class Localization
{
	static Dictionary<string, string> english = new Dictionary<string, string>
	{
		{"gold", "Gold"},
		{"score", "Score"},
		{"speed", "Speed"},
		{"accel", "Accel"},
		{"turbo", "Turbo"},
		{"handle", "Handle"},
		{"buy", "Buy"},
		{"ok", "OK"},
		{"no", "No"},
		{"notEnoughGold", "Not enough gold"},
		{"notEnoughGoldDesc", "You need more gold. Buy some in the shop?"},
		{"notEnoughDia", "Not enough diamonds"},
		{"notEnoughDiaDesc", "You need more diamonds. Buy some in the shop?"},
		{"login", "Sign in"},
		{"loginDesc", "Sign in to Google Play to see achievements and leaderboards."},
		{"season", "Season"},
		{"seasonNotAvailable", "Clear the previous season to open this one."},
	};

	// The English text of key, or the key itself when it has none.
	public static string Get(string key)
	{
		string text;
		// A null key returns null without reaching TryGetValue, which throws on a null key.
		return key != null && english.TryGetValue(key, out text) ? text : key;
	}
}
