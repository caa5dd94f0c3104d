/*
 * Wires the attached Button's click to the virtual OnClicked on enable and caches the child Text
 * so subclasses can set the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour
{
    Button b;
    Text t;

    void OnEnable()
    {
        b = GetComponent<Button>();
        b.onClick.AddListener(OnClicked);

        t = GetComponentInChildren<Text>();
    }

    void OnDisable()
    {
        b.onClick.RemoveAllListeners();
    }

    public virtual void OnClicked()
    {

    }

    public void SetText(string s)
    {
        t.text = s;
    }

}
