// Stand-in for I2 Localization (I2.Loc): English terms read from Localization/English.txt beside the game
// (lines "Term=Translation", "{[NAME]}" parameter slots), written into the Text on the Localize's object.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        /// <summary>The translation of Term, or null when the terms file has no such term.</summary>
        public static string GetTranslation(string Term)
        {
            if (terms == null)
            {
                terms = new Dictionary<string, string>();
                var path = Path.Combine(AppContext.BaseDirectory, "Localization", "English.txt");
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) terms[line.Substring(0, i).Trim()] = line.Substring(i + 1);
                    }
            }
            string s;
            return Term != null && terms.TryGetValue(Term, out s) ? s : null;
        }
    }

    /// <summary>Shows its Term's translation in the Text on its object (the term itself when it has none).</summary>
    public class Localize : MonoBehaviour
    {
        public string Term;

        public void SetTerm(string primary)
        {
            Term = primary;
            OnLocalize();
        }

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(Term)) OnLocalize();
        }

        public void OnLocalize()
        {
            var s = LocalizationManager.GetTranslation(Term) ?? Term;
            var p = GetComponent<LocalizationParamsManager>();
            if (p != null) s = p.Fill(s);
            var text = GetComponent<Text>();
            if (text != null) text.text = s;
        }
    }

    /// <summary>Values for the "{[NAME]}" slots of the translation shown by the Localize beside it.</summary>
    public class LocalizationParamsManager : MonoBehaviour
    {
        [NonSerialized] Dictionary<string, string> values = new Dictionary<string, string>();

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            values[ParamName] = ParamValue;
            var l = GetComponent<Localize>();
            if (localize && l != null && !string.IsNullOrEmpty(l.Term)) l.OnLocalize();
        }

        internal string Fill(string s)
        {
            foreach (var kv in values) s = s.Replace("{[" + kv.Key + "]}", kv.Value);
            return s;
        }
    }
}
