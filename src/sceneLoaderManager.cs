/*
 * Returns to level selection and recalculates lives; Unity finishes a LoadScene call on a later
 * frame, so calculateLife still runs in the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneLoaderManager : MonoBehaviour
{
    //VARIABLE
    //SCRIPT
    lifeManager scriptLifeManager;
    //INSTANCE
    public static sceneLoaderManager Instance { get; private set; }
    //METHODE UNITY
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        //SCRIPT
        scriptLifeManager = lifeManager.Instance;
    }

    //METHODE PERSO
    public void loadSceneLevelMenu()
    {
        SceneManager.LoadScene("LevelSelection");
        scriptLifeManager.calculateLife();
    }
}
