/*
 * Runs a scripted tutorial as a chain of coroutines. Start launches FirstQuest, and each quest
 * starts the next as its last step, through FifthQuest. The first three quests spawn mobs and wait
 * until every spawned instance is destroyed; the fourth and fifth only show timed hint panels.
 * FifthQuest also starts TimeToMorning, which drains the moon icon and then shows lastPanel. The
 * buttons on lastPanel call NextScene, NotClearForPlayer, Yes and No. All quests share
 * missionObj's Animator flags, so each quest clears the missionDone flag left by the one before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Training : MonoBehaviour
{
    [Header("Common")]
    [SerializeField] GameObject missionObj;
    [SerializeField] Text missionText;
    [SerializeField] GameObject missionToggle;
    /// <summary>
    /// Animator with leftCred and rightCred flags, raised while the first and the second quest mobs
    /// are alive.
    /// </summary>
    [SerializeField] GameObject pointer;
    [Header("FirstQuest")]
    [SerializeField] GameObject mob;
    [Header("SecondQuest")]
    [SerializeField] GameObject hugeMob;
    [Header("FourthQuest")]
    [SerializeField] GameObject arrowPanel;
    [SerializeField] GameObject arrowPanel2;
    [SerializeField] GameObject arrowPanel3;
    [SerializeField] GameObject health;

    [Header("FifthQuest")]
    [SerializeField] GameObject moonPanel;
    [SerializeField] GameObject moonPanel2;
    [SerializeField] GameObject moonPanel3;
    [SerializeField] GameObject sunIcon;
    [SerializeField] Image moonIcon;
    [SerializeField] GameObject moonLight;

    /// <summary>
    /// Shown by TimeToMorning once the moon has emptied; lastPanel follows one second later.
    /// </summary>
    [SerializeField] GameObject checkmark;

    [SerializeField] GameObject lastPanel;
    [SerializeField] GameObject acceptPanel;

    private void Start()
    { 
        StartCoroutine(FirstQuest());
    }

    private IEnumerator FirstQuest()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a player who never set eng_lang gets
        // the Russian text.
        if (PlayerPrefs.GetInt("eng_lang") == 0)
        {
            missionText.text = "Убей Монстра!";
        }
        else
        {
            missionText.text = "Kill Monster!";
        }
        // Five seconds pass before the first mission appears. The leftCred pointer goes up with
        // the panel and comes down once the mob is gone.
        yield return new WaitForSeconds(5);
        pointer.GetComponent<Animator>().SetBool("leftCred", true);
        missionObj.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        AudioManager.audioManager.PlaySound("newQuest");
        var clone = Instantiate(mob, new Vector3(-5f, 6f, 40f), Quaternion.identity);
        // Unity's overloaded null test turns true once the spawned object is destroyed, so this
        // loop yields once per frame until the mob is killed.
        while (clone != null)
        {
            yield return null;
        }
        pointer.GetComponent<Animator>().SetBool("leftCred", false);
        missionToggle.SetActive(true);
        AudioManager.audioManager.PlaySound("questDone");
        AudioManager.audioManager.PlaySound("pop");
        // The 1.1 s pause lets the done mark and sounds play before missionDone starts the panel's
        // exit animation.
        yield return new WaitForSeconds(1.1f);
        missionObj.GetComponent<Animator>().SetBool("missionDone", true);
        StartCoroutine(SecondQuest());
    }

    private IEnumerator SecondQuest()
    {
        yield return new WaitForSeconds(1);
        missionToggle.SetActive(false);
        // missionDone must be cleared here because the previous quest left it true. newMission is
        // raised below and dropped a little over a second later, once its animation has started.
        missionObj.GetComponent<Animator>().SetBool("missionDone", false);
        if (PlayerPrefs.GetInt("eng_lang") == 0)
        {
            missionText.text = "Убей Большого Монстра!";
        }
        else
        {
            missionText.text = "Kill Huge Monster!";
        }
        missionObj.GetComponent<Animator>().SetBool("newMission", true);
        yield return new WaitForSeconds(0.1f);
        AudioManager.audioManager.PlaySound("newQuest");
        yield return new WaitForSeconds(1);
        pointer.GetComponent<Animator>().SetBool("rightCred", true);
        missionObj.GetComponent<Animator>().SetBool("newMission", false);
        var clone = Instantiate(hugeMob, new Vector3(5.6f, 4.5f, 40f), Quaternion.identity);
        while (clone != null)
        {
            yield return null;
        }
        pointer.GetComponent<Animator>().SetBool("rightCred", false);
        missionToggle.SetActive(true);
        AudioManager.audioManager.PlaySound("pop");
        AudioManager.audioManager.PlaySound("questDone");
        yield return new WaitForSeconds(1.1f);
        missionObj.GetComponent<Animator>().SetBool("missionDone", true);
        StartCoroutine(ThirdQuest());
    }

    private IEnumerator ThirdQuest()
    {
        yield return new WaitForSeconds(1);
        missionToggle.SetActive(false);
        missionObj.GetComponent<Animator>().SetBool("missionDone", false);
        if (PlayerPrefs.GetInt("eng_lang") == 0)
        {
            missionText.text = "Убей трёх монстров";
        }
        else
        {
            missionText.text = "Kill these 3 monsters";
        }
        missionObj.GetComponent<Animator>().SetBool("newMission", true);
        yield return new WaitForSeconds(0.1f);
        AudioManager.audioManager.PlaySound("newQuest");
        yield return new WaitForSeconds(1);
        missionObj.GetComponent<Animator>().SetBool("newMission", false);
        var clone = Instantiate(mob, new Vector3(-6f, 3f, 40f), Quaternion.identity);
        var clone2 = Instantiate(hugeMob, new Vector3(0f, 6.5f, 40f), Quaternion.identity);
        var clone3 = Instantiate(mob, new Vector3(7f, 3f, 40f), Quaternion.identity);

        // The three waits run in turn, but a loop whose instance is already destroyed passes at
        // once. The quest therefore ends when all three are gone, whatever the kill order.
        while (clone != null)
        {
            yield return null;
        }
        while (clone2 != null)
        {
            yield return null;
        }
        while (clone3 != null)
        {
            yield return null;
        }
        missionToggle.SetActive(true);
        AudioManager.audioManager.PlaySound("questDone");
        AudioManager.audioManager.PlaySound("pop");
        yield return new WaitForSeconds(1.1f);
        missionObj.GetComponent<Animator>().SetBool("missionDone", true);
        StartCoroutine(FourthQuest());
    }

    private IEnumerator FourthQuest()
    {
        yield return new WaitForSeconds(1);
        missionToggle.SetActive(false);
        missionObj.GetComponent<Animator>().SetBool("missionDone", false);
        // health is turned on here and left on. Each arrow panel stays 1.5 s, then plays its
        // disappear animation for 1 s before it is disabled, about 7.5 s in all.
        health.SetActive(true);
        
        arrowPanel.SetActive(true);
        AudioManager.audioManager.PlaySound("pop");
        yield return new WaitForSeconds(1.5f);
        arrowPanel.GetComponent<Animator>().SetBool("desappear", true);
        
        yield return new WaitForSeconds(1);
        arrowPanel.SetActive(false);
        arrowPanel2.SetActive(true);
        AudioManager.audioManager.PlaySound("pop");
        yield return new WaitForSeconds(1.5f);
        arrowPanel2.GetComponent<Animator>().SetBool("desappear", true);
        yield return new WaitForSeconds(1);
        arrowPanel2.SetActive(false);
        arrowPanel3.SetActive(true);
        AudioManager.audioManager.PlaySound("pop");
        yield return new WaitForSeconds(1.5f);
        arrowPanel3.GetComponent<Animator>().SetBool("desappear", true);
        yield return new WaitForSeconds(1);
        arrowPanel3.SetActive(false); 
        StartCoroutine(FifthQuest());
        
    }

    private IEnumerator FifthQuest()
    {
        sunIcon.SetActive(true);
        moonIcon.gameObject.SetActive(true);
        moonLight.SetActive(true);
        moonPanel.SetActive(true);
        AudioManager.audioManager.PlaySound("pop");
        // TimeToMorning runs alongside this coroutine and outlives it. The moon panels take 3 +
        // 0.4 + 3 + 0.4 + 3 + 0.35 = 10.15 s, while the moon needs about 11.5 s to empty.
        StartCoroutine(TimeToMorning());
        yield return new WaitForSeconds(3);
        moonPanel.GetComponent<Animator>().SetBool("desappear", true);
        yield return new WaitForSeconds(0.4f);
        moonPanel.SetActive(false);
        // The panels show in the order moonPanel, moonPanel3, moonPanel2.
        moonPanel3.SetActive(true);
        AudioManager.audioManager.PlaySound("pop");
        yield return new WaitForSeconds(3);
        moonPanel3.GetComponent<Animator>().SetBool("desappear", true);
        yield return new WaitForSeconds(0.4f);
        moonPanel3.SetActive(false);
        moonPanel2.SetActive(true);
        AudioManager.audioManager.PlaySound("pop");
        yield return new WaitForSeconds(3);
        moonPanel2.GetComponent<Animator>().SetBool("desappear", true);
        yield return new WaitForSeconds(0.35f);
        moonPanel2.SetActive(false);
    }

    private IEnumerator TimeToMorning()
    {
        // time is the per-tick step and grows each tick; temp_amount is the fill written to the
        // icon.
        float time = 0f;
        float temp_amount = 1f;
        // The whole growing step is subtracted each tick, so after n ticks temp_amount is 1 −
        // 0.00015·n(n+1)/2. That is 0.98325 after 114 ticks, and the 115th tick drives it below
        // zero. Image.fillAmount clamps to 0..1, so the exact != 0 test ends the loop after about
        // 11.5 s.
        while (moonIcon.fillAmount != 0f)
        {
            yield return new WaitForSeconds(0.1f);
            time += 0.00015f;
            temp_amount -= time;
            moonIcon.fillAmount = temp_amount;
        }
        yield return new WaitForSeconds(1f);
        checkmark.SetActive(true);
        AudioManager.audioManager.PlaySound("questDone");
        AudioManager.audioManager.PlaySound("pop");
        yield return new WaitForSeconds(1f);
        lastPanel.SetActive(true);
    }

    /// <summary>
    /// Saves dontShowTraining = 1 and flushes it with Save before loading AmongNight. It also
    /// unlocks the trained-kid achievement through PlayGames.instance.
    /// </summary>
    public void NextScene()
    {
        PlayGames.instance.UnlockAchievement(BeastsResources.achievement_trained_kid);
        AudioManager.audioManager.PlaySound("menuClick");
        PlayerPrefs.SetInt("dontShowTraining", 1);
        PlayerPrefs.Save();
        SceneManager.LoadScene("AmongNight");
    }

    /// <summary>
    /// Swaps lastPanel for acceptPanel, the confirmation that Yes and No answer.
    /// </summary>
    public void NotClearForPlayer()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        lastPanel.SetActive(false);
        acceptPanel.SetActive(true);
    }

    /// <summary>
    /// Reloads the Training scene, so Start runs again and the tutorial restarts from FirstQuest.
    /// </summary>
    public void Yes()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        SceneManager.LoadScene("Training");
    }

    /// <summary>
    /// Undoes NotClearForPlayer by hiding acceptPanel and showing lastPanel again.
    /// </summary>
    public void No()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        acceptPanel.SetActive(false);
        lastPanel.SetActive(true);
    }
}
