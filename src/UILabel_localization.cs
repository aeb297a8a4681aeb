/*
 * At start, puts the localized string for stringKey into this object's UILabel, using the enum's
 * integer value as the lookup key, and logs the result.
 */
using UnityEngine;

[RequireComponent (typeof(UILabel))]
public class UILabel_localization : MyMonoBehaviour {

	public LocalizationController.StringKeys stringKey;

	UILabel uiLabel;

	public override void StartMe () {

		uiLabel = gameObject.GetComponent<UILabel>();

		if (uiLabel != null) {

			Debug.Log("label: " + LocalizationController.Instance.getLocalizedString((int)stringKey));
			
			uiLabel.text = LocalizationController.Instance.getLocalizedString((int)stringKey);
		}
	}

	public override void UpdateMe () {
	}

	public override void RenderMe (float sizefactor) {
	}
}
