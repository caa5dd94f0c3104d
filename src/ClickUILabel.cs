/*
 * On click, opens whatever link the label holds under the click point.
 */
using UnityEngine;

public class ClickUILabel : MonoBehaviour {
    void OnClick () {
        UILabel lbl = GetComponent<UILabel>();
        string url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);
        if( !string.IsNullOrEmpty(url) )
            Application.OpenURL(url);
        Debug.Log("Clicked on: X" + url + "Y");
    }
}
