using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Preloads scene 1 additively behind the splash and switches to it once loadActive is set.
/// </summary>
public class splashScreen : MonoBehaviour
{
    const int sceneMax = 1;
    List<AsyncOperation> allScenes = new List<AsyncOperation>();
    bool doneLoadingScenes;

    public bool loadActive;

    public RectTransform loadingWheel;
    float rot;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(loadAllScene());
    }

    // Update is called once per frame
    void Update()
    {
        if(loadActive && doneLoadingScenes) {
            OnFinishedLoadingAllScene();
        }
    }

    private IEnumerator loadAllScene() {
        // Scenes load with activation held back, and progress stops at 0.9 until activation is
        // allowed, so 0.9 counts as loaded.
        for(int i = 1; i <= sceneMax; i++) {
            AsyncOperation scene = SceneManager.LoadSceneAsync(i, LoadSceneMode.Additive);
            scene.allowSceneActivation = false;
            allScenes.Add(scene);
            while(scene.progress < .9F) {
                Debug.Log("Loading scene #:" + i + " [][] Progress: " + scene.progress);
                yield return null;
            }
        }   
        doneLoadingScenes = true; 
    }

    private void enableScene(int index) {
        // allScenes is indexed by list position and loading starts at build index 1, so the scene
        // is index + 1 (index 0 is the splash itself).
        allScenes[index].allowSceneActivation = true;
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(index + 1));
    }

    private void OnFinishedLoadingAllScene() {
        enableScene(0);
        gameObject.SetActive(false);
    }
}
