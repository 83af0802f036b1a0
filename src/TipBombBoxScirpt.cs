using UnityEngine;

/// <summary>
/// The alert tip box: shows one tip panel (eat, sleep, clean or beauty) at a time.
/// </summary>
public class TipBombBoxScirpt : MonoBehaviour {
    public static TipBombBoxScirpt instace;

    public GameObject PanelEat;
    public GameObject PanelSleep;
    public GameObject PanelClean;
    public GameObject PanelBeau;

    /// <summary>
    /// The panel of the last tip asked for.
    /// </summary>
    GameObject m_lastPanel;

    void Awake () {
        instace = this;
    }

    public void PanelShowEat(bool force) {
        ShowPanel(PanelEat, force);
    }

    public void PanelShowSleep(bool force) {
        ShowPanel(PanelSleep, force);
    }

    public void PanelShowClean(bool force) {
        ShowPanel(PanelClean, force);
    }

    public void PanelShowBeau(bool force) {
        ShowPanel(PanelBeau, force);
    }

    /// <summary>
    /// Without force, asking again for the last tip changes nothing, so a tip closed by its button
    /// stays closed while UIStatusController keeps asking for it every frame.
    /// </summary>
    void ShowPanel(GameObject panel, bool force) {
        if (!force && panel == m_lastPanel) {
            return;
        }
        m_lastPanel = panel;
        PanelEat.SetActive(panel == PanelEat);
        PanelSleep.SetActive(panel == PanelSleep);
        PanelClean.SetActive(panel == PanelClean);
        PanelBeau.SetActive(panel == PanelBeau);
    }
}
