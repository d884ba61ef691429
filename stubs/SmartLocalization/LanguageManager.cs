// Stand-in for the SmartLocalization library: LanguageManager reads the game's texts from
// Resources/Localization/Language.CODE.txt next to the build, as key=value lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SmartLocalization {

	public class SmartCultureInfo {
		public string languageCode;
	}

	public class LanguageManager {
		public static LanguageManager Instance = new LanguageManager();
		Dictionary<string,string> texts = new Dictionary<string,string>();

		LanguageManager() { ChangeLanguage("en"); }

		static string FileOf(string code) {
			return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Language." + code + ".txt");
		}

		public bool IsLanguageSupported(string code) { return code != "" && File.Exists(FileOf(code)); }

		// An unsupported code changes nothing.
		public void ChangeLanguage(string code) {
			if (!IsLanguageSupported(code)) { return; }
			texts.Clear();
			foreach (string l in File.ReadAllLines(FileOf(code))) {
				int i = l.IndexOf('=');
				if (i > 0) { texts[l.Substring(0, i)] = l.Substring(i + 1); }
			}
		}

		public string GetTextValue(string key) { return texts.TryGetValue(key, out string s) ? s : null; }

		public SmartCultureInfo GetSupportedSystemLanguage() {
			return new SmartCultureInfo { languageCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName };
		}
	}
}
