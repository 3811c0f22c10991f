using System.Collections;
using UnityEngine;

public class ClearAccept : MonoBehaviour
{
    public GameObject clearAcceptPanel;

    /// <summary>
    /// Called by name through SendMessage from GameManager.ClearPrefs.
    /// </summary>
    public void StartHideClearAccept(float delay)
    {
        StartCoroutine(HideClearAccept(delay));
    }

    IEnumerator HideClearAccept(float delay)
    {
        yield return new WaitForSeconds(delay);
        clearAcceptPanel.SetActive(false);
    }
}
