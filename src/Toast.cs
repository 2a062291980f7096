using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message on its panel and hides it after the given time.
/// </summary>
public class Toast : MonoBehaviour {

    public static Toast instance;

    public GameObject panel;
    public Text messageText;

    void Awake ()
    {
        instance = this;
    }

    public void ShowMessage(string message, float seconds)
    {
        messageText.text = message;
        panel.SetActive(true);
        Timer.Schedule(this, seconds, () => {
            panel.SetActive(false);
        });
    }
}
