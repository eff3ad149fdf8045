// Stand-in for I2 Localization (Inter Illusion): I2.Loc terms, sources and the manager.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// One term and its text in each language of its source.
    /// </summary>
    [Serializable]
    public class TermData
    {
        public string Term;

        public string[] Languages = new string[0];
    }

    /// <summary>
    /// One language of a source.
    /// </summary>
    [Serializable]
    public class LanguageData
    {
        public string Name;

        public string Code;
    }

    /// <summary>
    /// A table of terms translated into its languages; loaded with LocalizationManager.AddSource.
    /// </summary>
    [Serializable]
    public class LanguageSourceData
    {
        public List<TermData> mTerms = new List<TermData>();

        public List<LanguageData> mLanguages = new List<LanguageData>();

        public void AddLanguage(string languageName, string languageCode)
        {
            if (GetLanguageIndex(languageName) >= 0)
            {
                return;
            }
            mLanguages.Add(new LanguageData { Name = languageName, Code = languageCode });
            foreach (TermData term in mTerms)
            {
                Array.Resize(ref term.Languages, mLanguages.Count);
            }
        }

        public int GetLanguageIndex(string language)
        {
            return mLanguages.FindIndex(l => l.Name == language);
        }

        public TermData GetTermData(string term)
        {
            return mTerms.Find(t => t.Term == term);
        }

        /// <summary>The term's data, added with empty translations when new.</summary>
        public TermData AddTerm(string term)
        {
            TermData data = GetTermData(term);
            if (data == null)
            {
                data = new TermData { Term = term, Languages = new string[mLanguages.Count] };
                mTerms.Add(data);
            }
            return data;
        }

        /// <summary>The term's text in the language (the first one when null or empty).</summary>
        public bool TryGetTranslation(string term, out string translation, string overrideLanguage = null)
        {
            translation = null;
            TermData data = GetTermData(term);
            if (data == null || mLanguages.Count == 0)
            {
                return false;
            }
            int index = string.IsNullOrEmpty(overrideLanguage) ? 0 : GetLanguageIndex(overrideLanguage);
            if (index < 0 || index >= data.Languages.Length || string.IsNullOrEmpty(data.Languages[index]))
            {
                return false;
            }
            translation = data.Languages[index];
            return true;
        }
    }

    /// <summary>
    /// The loaded sources and the current language; a term resolves from the first source that
    /// has it, and to itself when none does.
    /// </summary>
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        /// <summary>Raised when the texts change: a language chosen or a source added.</summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        public static List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        private static string currentLanguage = string.Empty;

        /// <summary>The language the terms resolve in; empty means each source's first language.</summary>
        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                if (currentLanguage != value)
                {
                    currentLanguage = value ?? string.Empty;
                    LocalizeAll();
                }
            }
        }

        public static void AddSource(LanguageSourceData source)
        {
            if (source != null && !Sources.Contains(source))
            {
                Sources.Add(source);
                LocalizeAll();
            }
        }

        public static bool TryGetTranslation(string Term, out string Translation, string overrideLanguage = null)
        {
            string language = string.IsNullOrEmpty(overrideLanguage) ? currentLanguage : overrideLanguage;
            foreach (LanguageSourceData source in Sources)
            {
                if (source.TryGetTranslation(Term, out Translation, language))
                {
                    return true;
                }
            }
            Translation = null;
            return false;
        }

        public static string GetTranslation(string Term, string overrideLanguage = null)
        {
            string translation;
            return TryGetTranslation(Term, out translation, overrideLanguage) ? translation : Term;
        }

        /// <summary>Tells every listener to show its texts again.</summary>
        public static void LocalizeAll()
        {
            if (OnLocalizeEvent != null)
            {
                OnLocalizeEvent();
            }
        }
    }

    /// <summary>
    /// Looks terms up from scripts.
    /// </summary>
    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term);
        }
    }

    /// <summary>
    /// Shows a string field as a pick list of terms in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TermsPopup : PropertyAttribute
    {
        public TermsPopup(string filter = "")
        {
            Filter = filter;
        }

        public string Filter { get; private set; }
    }
}
