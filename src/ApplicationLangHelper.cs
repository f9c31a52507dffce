/*
 * Resolves the device's system language once into a short language code that callers read through
 * SystemLanguageCode. The static constructor runs CheckAndSetUserLanguage before the class is
 * first used, and the switch there writes gameLang through SetLang. SetLang is private and is
 * called only from that switch, so the value does not change after that first run.
 */
using UnityEngine;

public class ApplicationLangHelper
{
    /// <summary>
    /// Fallback code for Unknown and for any SystemLanguage value not listed in the switch.
    /// </summary>
    static readonly string defaultLang = "en";

    private static string gameLang;

    /// <summary>
    /// Runs once, before the first static member access, so SystemLanguageCode is never read before
    /// the switch has set gameLang.
    /// </summary>
    static ApplicationLangHelper()
    {
        CheckAndSetUserLanguage();
    }

    public static string SystemLanguageCode
    {
        get
        {
            return gameLang;
        }
    }

    private static void SetLang(string lang)
    {
        gameLang = lang;
    }

    /// <summary>
    /// Maps Application.systemLanguage to a code and reports whether a non-empty code was stored;
    /// the static constructor ignores this return value.
    /// </summary>
    private static bool CheckAndSetUserLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans: SetLang("af"); break;           //南非使用的的官方语言
            case SystemLanguage.Arabic: SetLang("ar"); break;              //阿拉伯语
            case SystemLanguage.Basque: SetLang("eu"); break;              //巴斯克语言
            case SystemLanguage.Belarusian: SetLang("be"); break;          //白俄罗斯语
            case SystemLanguage.Bulgarian: SetLang("bg"); break;           //保加利亚语
            case SystemLanguage.Catalan: SetLang("ca"); break;             //加泰罗尼亚语
            // Generic Chinese gives plain zh, while ChineseSimplified and ChineseTraditional give
            // zh_Hans and zh_Hant, with an underscore as separator.
            case SystemLanguage.Chinese: SetLang("zh"); break;
            case SystemLanguage.Czech: SetLang("cs"); break;               //捷克语
            case SystemLanguage.Danish: SetLang("da"); break;              //丹麦语
            case SystemLanguage.Dutch: SetLang("nl"); break;               //荷兰语
            case SystemLanguage.English: SetLang("en"); break;
            case SystemLanguage.Estonian: SetLang("et"); break;            //爱沙尼亚语
            case SystemLanguage.Faroese: SetLang("fo"); break;             //法罗语
            case SystemLanguage.Finnish: SetLang("fi"); break;             //芬兰语
            case SystemLanguage.French: SetLang("fr"); break;
            case SystemLanguage.German: SetLang("de"); break;
            case SystemLanguage.Greek: SetLang("el"); break;
            case SystemLanguage.Hebrew: SetLang("he"); break;              //希伯来语
            case SystemLanguage.Hungarian: SetLang("hu"); break;
            case SystemLanguage.Icelandic: SetLang("is"); break;           //冰岛语
            case SystemLanguage.Indonesian: SetLang("id"); break;           // 印度尼西亚语
            case SystemLanguage.Italian: SetLang("it"); break;
            case SystemLanguage.Japanese: SetLang("ja"); break;
            case SystemLanguage.Korean: SetLang("ko"); break;
            case SystemLanguage.Latvian: SetLang("lv"); break;             //拉脱维亚语
            case SystemLanguage.Lithuanian: SetLang("lt"); break;          //立陶宛语
            // Norwegian is mapped to nn.
            case SystemLanguage.Norwegian: SetLang("nn"); break;           //挪威语
            case SystemLanguage.Polish: SetLang("pl"); break;
            case SystemLanguage.Portuguese: SetLang("pt"); break;
            case SystemLanguage.Romanian: SetLang("ro"); break;            //罗马尼亚语
            case SystemLanguage.Russian: SetLang("ru"); break;
            case SystemLanguage.SerboCroatian: SetLang("sr"); break;       //塞尔维亚语
            case SystemLanguage.Slovak: SetLang("sk"); break;              //斯洛伐克语
            case SystemLanguage.Slovenian: SetLang("sl"); break;           // 斯洛文尼亚语
            case SystemLanguage.Spanish: SetLang("es"); break;
            case SystemLanguage.Swedish: SetLang("sv"); break;
            case SystemLanguage.Thai: SetLang("th"); break;
            case SystemLanguage.Turkish: SetLang("tr"); break;             //土耳其语
            case SystemLanguage.Ukrainian: SetLang("uk"); break;           //乌克兰语
            case SystemLanguage.Vietnamese: SetLang("vi"); break;          // 越南语
            case SystemLanguage.ChineseSimplified: SetLang("zh_Hans"); break;
            case SystemLanguage.ChineseTraditional: SetLang("zh_Hant"); break;
            // Unknown and every enum value not listed above fall back to defaultLang, giving en.
            case SystemLanguage.Unknown: SetLang(defaultLang); break;
            default: SetLang(defaultLang); break;
        }

        // Each branch stores a code of at least two letters, so in every case shown this returns
        // true.
        if (gameLang.Length > 0)
        {
            return true;
        }
        return false;
    }
}
