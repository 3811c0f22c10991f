/*
 * Loads build scene 3 in the background unless training, keeping it ready but inactive. It
 * activates the scene seven seconds after the game has ended, the player is dead and the
 * "gameCompleted" preference is 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EndLoader : MonoBehaviour
{
    [SerializeField] private bool isTraining = false;

    void Start () {
        if (!isTraining) {
            StartCoroutine(LoadEndAsync(3));
        }
    }
    IEnumerator LoadEndAsync (int sceneIndex) {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
        operation.allowSceneActivation = false;

        while (!operation.isDone) {
            yield return null;
            if (GameManager.gameManager.isEnd == true && !PlayerController.isAlive && PlayerPrefs.GetInt("gameCompleted") == 0) {
                yield return new WaitForSeconds(7);
                operation.allowSceneActivation = true;
            }
        }
    }

}
