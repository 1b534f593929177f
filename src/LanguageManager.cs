using UnityEngine;

/// <summary>
/// Shows each label in the chosen language, EN or KH, and keeps the choice under "Language".
/// </summary>
public class LanguageManager : MonoBehaviour
{
	public static LanguageManager instance;
	public UILabel[] labels;
	public string[] textEN;
	public string[] textKH;

	void Start ()
	{
		instance = this;
		string code = PlayerPrefs.GetString ("Language");
		SwitchLanguage (code == "" ? "EN" : code);
	}

	public void SwitchLanguage (string code)
	{
		PlayerPrefs.SetString ("Language", code);
		for (int i = 0; i < labels.Length; i++)
			labels [i].text = code == "KH" ? textKH [i] : textEN [i];
	}
}
