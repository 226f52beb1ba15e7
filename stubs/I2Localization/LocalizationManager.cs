// Stand-in for I2 Localization's LocalizationManager: looks terms up in the language table shipped as Resources/I2Languages.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string currentLanguage;
		const string LanguageKey = "LocalizationManager.CurrentLanguage";

		static void Load()
		{
			if (terms != null) return;
			terms = new Dictionary<string, string[]>();
			List<List<string>> rows = ParseCsv(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv")));
			languages = rows[0].GetRange(1, rows[0].Count - 1);
			for (int i = 1; i < rows.Count; i++)
			{
				if (rows[i][0] != "") terms[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
			}
			currentLanguage = Array.Find(new[] { PlayerPrefs.GetString(LanguageKey), Application.systemLanguage.ToString() }, languages.Contains) ?? languages[0];
		}

		// rows of fields; a field in quotes may hold commas, line breaks and doubled quotes
		static List<List<string>> ParseCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"') field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
					else quoted = false;
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
				else if (c == '\n')
				{
					row.Add(field.ToString()); field.Clear();
					rows.Add(row); row = new List<string>();
				}
				else if (c != '\r') field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
			return rows;
		}

		public static string CurrentLanguage
		{
			get { Load(); return currentLanguage; }
			set
			{
				Load();
				if (languages.Contains(value)) PlayerPrefs.SetString(LanguageKey, currentLanguage = value);
			}
		}

		public static List<string> GetAllLanguages(bool SkipDisabled = true)
		{
			// SkipDisabled is ignored here, so every language in the table is listed.
			Load();
			return new List<string>(languages);
		}

		// null when the term is unknown; falls back to the first language when the current one has no text
		public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
		{
			// Only Term and overrideLanguage change the result in this stub; unlike I2
			// Localization, no RTL fix or parameters are applied.
			Load();
			if (Term == null || !terms.TryGetValue(Term, out string[] texts)) return null;
			int index = languages.IndexOf(overrideLanguage != null && languages.Contains(overrideLanguage) ? overrideLanguage : currentLanguage);
			string text = index < texts.Length ? texts[index] : "";
			return text != "" ? text : texts[0];
		}
	}
}
