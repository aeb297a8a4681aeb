/*
 * Holds one pitstop tray's highlight, part anchor and model. Retract, called by PitstopParts when
 * the tray's part is used, hides the highlight and slides the model by retractAmount over 5
 * seconds.
 */
using UnityEngine;

public class PitstopTray : MonoBehaviour {

    public GameObject highlight;
    public GameObject partPosition;
    public GameObject trayModel;
    public Vector3 retractAmount;

    public void Retract() {
        highlight.SetActive(false);
        iTween.MoveBy(trayModel, retractAmount, 5.0f );
    }
}
