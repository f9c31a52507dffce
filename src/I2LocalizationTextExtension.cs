/*
 * Extension methods that drive a UI Text through the I2 Localize and LocalizationParamsManager
 * components on the same GameObject. Each setter changes nothing and returns false when a
 * component it needs is missing. It returns true after applying the term or parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections.Generic;
using SimpleSQL;

public static class I2LocalizationTextExtension {

	public static Localize GetLocalize (this Text text) {
		return text.GetComponent<Localize> ();
	}

	public static LocalizationParamsManager GetLocalizationParamsManager (this Text text) {
		return text.GetComponent<LocalizationParamsManager> ();
	}

	public static bool SetLocalizedTerm (this Text text, string term) {
        Localize localize = text.GetLocalize();
        if (localize != null)
        {
            localize.SetTerm(term);
            return true;
        }
        return false;
	}

	public static bool SetLocalizedTerm (this Text text, string term, IDictionary<string, object> parameters) {
		Localize localize = text.GetLocalize ();
		LocalizationParamsManager paramManager = text.GetLocalizationParamsManager ();
		// Both components must be present. Every parameter value is converted with ToString, so a
		// null value throws NullReferenceException.
		if (localize != null && paramManager != null) {
			localize.SetTerm (term);
			foreach (var param in parameters) {
				paramManager.SetParameterValue (param.Key, param.Value.ToString ());
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Changes only the parameter and leaves the current term as it is.
	/// </summary>
	public static bool SetLocalizedParameter(this Text text, string parameterName, object parameterValue) {
		LocalizationParamsManager paramManager = text.GetLocalizationParamsManager();
		if (paramManager != null) {
			paramManager.SetParameterValue (parameterName, parameterValue.ToString());
			return true;
		}
		return false;
	}

    public static bool SetLocalizedTerm(this Text text, string term, string parameterName, object parameterValue)
    {
        // Wraps the single parameter in a dictionary, so it behaves exactly like the dictionary
        // overload.
        var dict = new Dictionary<string, object>();
        dict[parameterName] = parameterValue;
        return SetLocalizedTerm(text, term, dict);
    }
}
