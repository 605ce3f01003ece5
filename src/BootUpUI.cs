/*
 * Waits one frame after startup. It then switches to a 1280x720 windowed resolution and loads the
 * main scene asynchronously at low background-loading priority. Once that load has finished, it
 * unloads the loading scene by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootUpUI : MonoBehaviour
{
    private bool firstFrame;
    private bool loading;
    public string mainSceneName;
    public string loadingSceneName;

    // Start is called before the first frame update
    void Start()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
    }

    // Update is called once per frame
    void Update()
    {
        // The first Update only sets firstFrame, so loading starts on the second frame. After
        // that, loading keeps this branch from running again, and the else branch only re-sets a
        // flag that is already true.
        if (firstFrame && !loading)
        {
            Screen.SetResolution(1280, 720, false);
            StartCoroutine(LoadAsyncScene());
            loading = true;
        }
        else
        {
            firstFrame = true;
        }
        
    }

    IEnumerator LoadAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(mainSceneName);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        SceneManager.UnloadSceneAsync(loadingSceneName);
    }
}
