/*
 * Translates a term through I2 Localization. When no translation text comes back, it logs a
 * warning and returns the term itself.
 */
using UnityEngine;
using I2.Loc;

public static class I2LocalizationStringExtension {
    public static string GetLocalizedString(this string str) {
        string localized = LocalizationManager.GetTranslation(str);
        if (string.IsNullOrEmpty(localized))
        {
            Debug.LogWarningFormat("GetLocalizedString:({0}) Is Null Or Empty", str);
            return str;
        }
        return localized;
    }
}
