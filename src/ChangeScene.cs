/*
 * Loads a scene by build index in the background while the loading screen's slider rises, and
 * activates the scene only once the slider reaches 1. DontDestroyOnLoad keeps this object, its
 * coroutine and _instance alive through the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    public static ChangeScene _instance;
    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangedScene(int scene)
    {
        StartCoroutine(Loading(scene));
        print("xx");
    }

    IEnumerator Loading(int scene)
    {
        float displayProgress = 0;
        float toProgress = 0;
        InterludeManager._instance.Show();
        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        // While allowSceneActivation is false, Unity holds progress at 0.9. That is why the first
        // loop stops at 0.9 and the last stretch is filled in by hand.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            toProgress = op.progress;

            while (displayProgress < toProgress)
            {
                // The slider rises by 0.01 per frame, so going from 0 to 1 takes at least about
                // 100 frames.
                displayProgress += 0.01f;
                InterludeManager._instance.SetSlider(displayProgress);

                yield return new WaitForEndOfFrame();
            }

            // Loading goes on between frames, so the loop waits a frame before reading progress again.
            yield return new WaitForEndOfFrame();
        }
        
        toProgress = 1;

        while (displayProgress < toProgress)
        {
            displayProgress += 0.01f;
            InterludeManager._instance.SetSlider(displayProgress);

            yield return new WaitForEndOfFrame();
        }
        InterludeManager._instance.Hide();
        print("Ok");
        op.allowSceneActivation = true;
    }

}
