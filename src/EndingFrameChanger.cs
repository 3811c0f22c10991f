/*
 * Plays an ending slideshow. Each frame types its message one character at a time with a tick
 * sound, then reveals its next button, which calls StartNextFrame with a frame index. Start marks
 * the game as completed in PlayerPrefs and types frame 0 slowly (2 s delay, 1 s per character);
 * later frames use 0.05 s and 0.07 s. Frame 6 is the finale: it hides the particles, shakes its
 * image with rumble and roar sounds, drops the text box and hands over to ShowLogo.
 */
using DigitalRuby.RainMaker;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndingFrameChanger : MonoBehaviour
{
    /// <summary>
    /// One slide of the ending. Both language texts are stored, and FrameAction picks one when the
    /// frame starts.
    /// </summary>
    [System.Serializable]
    public class EndingFrame
    {
        [SerializeField] public GameObject fullPanel;
        [SerializeField] public GameObject TextBox;
        [SerializeField] public Image mainImage;
        [SerializeField] public Text mainText;
        [SerializeField] public Button nextFrameButton;
        [SerializeField] public string rusMessageText;
        [SerializeField] public string engMessageText;
    }

    public EndingFrame[] endingFrame;
    public GameObject background;
    public GameObject logo;
    public GameObject particles;

    private void Awake()
    {
        endingFrame[0].TextBox.GetComponent<Animator>().SetBool("fadeOut", true);
    }

    private void Start()
    {

        StartCoroutine(FrameAction(0, 2, 1));
        PlayerPrefs.SetInt("gameCompleted", 1);
        PlayerPrefs.Save();
    }

    IEnumerator FrameAction(int index, float firstDelay, float charDelay)
    {
        string messageText;
        // GetInt returns 0 for a missing key, so rusMessageText is shown unless eng_lang has been
        // set to something other than 0.
        if (PlayerPrefs.GetInt("eng_lang") == 0)
        {
            messageText = endingFrame[index].rusMessageText;
        }
        else
        {
            messageText = endingFrame[index].engMessageText;
        }
        // Index 6 takes the finale branch, so the array must reach index 6 for the logo to ever
        // appear.
        if (index != 6)
        {
            // The button stays hidden until the whole message has been typed. With charDelay 0.07,
            // a 20-character message takes about 1.4 s after the first delay.
            endingFrame[index].nextFrameButton.gameObject.SetActive(false);
            yield return new WaitForSeconds(firstDelay);
            string currText = string.Empty;
            // The loop ends when the typed text is as long as the message; an empty message skips
            // straight to showing the button.
            for (int i = 0; currText.Length < messageText.Length; i++)
            {
                if (i >= messageText.Length)  { }
                else
                {
                    currText += messageText[i];
                    endingFrame[index].mainText.text = currText;
                    AudioManager.audioManager.PlaySound("tick");
                    yield return new WaitForSeconds(charDelay);
                }
            }
            endingFrame[index].nextFrameButton.gameObject.SetActive(true);
            endingFrame[index].nextFrameButton.GetComponent<Animator>().SetBool("fadeOut", true);
        }
        else
        {
            particles.SetActive(false);
            endingFrame[index].nextFrameButton.gameObject.SetActive(false);
            yield return new WaitForSeconds(firstDelay);
            string currText = string.Empty;
            for (int i = 0; currText.Length < messageText.Length; i++)
            {
                if (i >= messageText.Length) { }
                else
                {
                    currText += messageText[i];
                    endingFrame[index].mainText.text = currText;
                    AudioManager.audioManager.PlaySound("tick");
                    yield return new WaitForSeconds(charDelay);
                }
            }
            endingFrame[index].mainImage.GetComponent<Animator>().SetBool("shake", true);
            AudioManager.audioManager.PlaySound("groundRumbling");
            yield return new WaitForSeconds(1);
            AudioManager.audioManager.PlaySound("wormRoar");
            yield return new WaitForSeconds(1);
            endingFrame[index].TextBox.SetActive(false);
            StartCoroutine(ShowLogo());
        }
    }

    /// <summary>
    /// Advances to the given frame with short delays. Earlier frames' typing coroutines are not
    /// stopped here.
    /// </summary>
    public void StartNextFrame(int index)
    {
        AudioManager.audioManager.PlaySound("shortClick");
        StartCoroutine(FrameAction(index, 0.05f, 0.07f));
    }

    /// <summary>
    /// Waits 8.5 s after the finale, unlocks the completion achievement, then shows the background
    /// and, one second later, the logo.
    /// </summary>
    IEnumerator ShowLogo()
    {
        yield return new WaitForSeconds(8.5f);
        PlayGames.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_GAME_COMPLETED");
        background.SetActive(true);
        yield return new WaitForSeconds(1);
        logo.SetActive(true);
    }
}
