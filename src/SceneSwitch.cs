/*
 * Loads the start scene additively at startup, then swaps it for the shared UI scene plus one city
 * scene once ActiveScene is set to 3 or 4; LoadStartScene reverses the swap. ActiveScene is a
 * static value polled in Update, and 1 means the start scene is showing. Each coroutine yields one
 * frame between steps, because an additive LoadScene finishes only on the next frame, so a scene
 * is in place before SetActiveScene looks it up by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitch : MonoBehaviour
{
    /// <summary>
    /// Written by SceneSwitchButton (3 or 4) and reset to 1 here, and read by LoadStart to pick
    /// which city scene to unload.
    /// </summary>
    public static int ActiveScene;
    
    bool startSceneActive;

    void Start()
    {
        SceneManager.LoadScene("VirtualGreenPlanner_Start", LoadSceneMode.Additive);
        ActiveScene = 1;

        startSceneActive = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared before the coroutine starts, so a request that stays at 3 or 4
        // launches only one load instead of a new one each frame.
        if (startSceneActive)
        {
            if (ActiveScene == 3)
            {
                startSceneActive = false;
                Debug.Log("Load Helsinki");
                StartCoroutine(LoadHelsinki());
            }
            else if (ActiveScene == 4)
            {
                startSceneActive = false;
                Debug.Log("Load Tallinn");
                StartCoroutine(LoadTallinn());                
            }
        }       
    }


    public void LoadStartScene()
    {
        StartCoroutine(LoadStart());
    }

    public void Quit()
    {
        Application.Quit(); 
    }

    IEnumerator LoadStart()
    {
        SceneManager.LoadScene("VirtualGreenPlanner_Start", LoadSceneMode.Additive);

        yield return null;

        // ActiveScene still holds the city value at this point; it is reset to 1 only at the end
        // of the coroutine.
        if (ActiveScene == 3)
        {
            SceneManager.UnloadSceneAsync("VirtualGreenPlanner_Helsinki", UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        else if (ActiveScene == 4)
        {
            SceneManager.UnloadSceneAsync("VirtualGreenPlanner_Tallinn", UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }

        yield return null;

        SceneManager.UnloadSceneAsync("VirtualGreenPlanner_UI");

        yield return null;

        // Runs after the unloads so the assets of the removed scenes are no longer referenced and
        // can be freed.
        Resources.UnloadUnusedAssets();

        yield return null;

        SceneManager.SetActiveScene(SceneManager.GetSceneByName("VirtualGreenPlanner_Start"));

        // Re-arms Update so the next button press can load a city again.
        startSceneActive = true;
        ActiveScene = 1;
    }

    IEnumerator LoadHelsinki()
    {
        // The UI scene is loaded before the city scene; both stay loaded until LoadStart removes
        // them.
        SceneManager.LoadScene("VirtualGreenPlanner_UI", LoadSceneMode.Additive);

        yield return null;

        SceneManager.LoadScene("VirtualGreenPlanner_Helsinki", LoadSceneMode.Additive);

        yield return null;

        SceneManager.UnloadSceneAsync("VirtualGreenPlanner_Start");

        yield return null;

        Resources.UnloadUnusedAssets();

        yield return null;

        SceneManager.SetActiveScene(SceneManager.GetSceneByName("VirtualGreenPlanner_Helsinki"));
    }

    IEnumerator LoadTallinn()
    {
        SceneManager.LoadScene("VirtualGreenPlanner_UI", LoadSceneMode.Additive);

        yield return null;

        SceneManager.LoadScene("VirtualGreenPlanner_Tallinn", LoadSceneMode.Additive);

        yield return null;

        SceneManager.UnloadSceneAsync("VirtualGreenPlanner_Start");

        yield return null;

        Resources.UnloadUnusedAssets();

        yield return null;

        SceneManager.SetActiveScene(SceneManager.GetSceneByName("VirtualGreenPlanner_Tallinn"));
    }
}
