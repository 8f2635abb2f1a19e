using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The controller notification panel. It stays for stayTimer seconds, then the panel and its text
/// fade out and hide. ShowNotificationPanel shows it again by setting stayTimer, white colour and
/// enabled.
/// </summary>
public class PanelFadeAndDie : MonoBehaviour
{
    public float stayTimer;
    public Text panelText;
    public Image thisPanel;

    void Update()
    {
        if (stayTimer > 0f)
        {
            stayTimer -= Time.deltaTime;

            // The fade starts once, on the frame the stay runs out, and takes half a second.
            if (stayTimer <= 0f)
            {
                thisPanel.CrossFadeColor(Color.clear, 0.5f, false, true);
                panelText.CrossFadeColor(Color.clear, 0.5f, false, true);
            }
        }
        else if (thisPanel.enabled && thisPanel.canvasRenderer.GetColor() == Color.clear)
        {
            thisPanel.enabled = false;
            panelText.enabled = false;
        }
    }
}
