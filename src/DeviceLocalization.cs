/*
 * Matches the device system language against the localization's language assets at start and on
 * every resume, falling back to the starting language. It raises OnChangeLanguage only when a
 * resume actually changes it.
 */
using UnityEngine;

public class DeviceLocalization : MonoBehaviour {

	static public event System.Action OnChangeLanguage;
	
	void Start() {
		SetLanguage();
	}
	
	void OnApplicationPause (bool pause) {
		if(!pause) {
			if(SetLanguage() && OnChangeLanguage != null) {
				OnChangeLanguage();
			}
		}
	}
	
	static public bool SetLanguage() {
		string oldLanguage = Localization.instance.currentLanguage;
		string newLanguage = Application.systemLanguage.ToString();
		{
			bool isContain = false;
			// The enum name, such as "Japanese", must equal an asset name exactly.
			foreach (TextAsset item in Localization.instance.languages) {
				if(newLanguage == item.name) {
					isContain = true;
					break;
				}
			}
			
			if(!isContain) {
				newLanguage = Localization.instance.startingLanguage;
			}
			
			Localization.instance.currentLanguage = newLanguage;
		}
		
		return (oldLanguage != newLanguage) ? true : false;		
	}
}
