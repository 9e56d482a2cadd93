/*
 * Menu actions that switch scenes by name, with level loading gated by the saved progress. Start
 * takes the lifeManager, keepLevelScript and dataManager singletons, so each of them must have run
 * Awake first and every action must run after Start. loadLevel compares the requested level with
 * sharedData.maxlevel and then either stores it in keepLevelScript and opens the play scene or
 * shows the locked panel. The other actions open a scene, some of them after updating lives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class levelManager : MonoBehaviour
{
     //VARIABLE
    //SCRIPT
    
    lifeManager scriptLifeManager;
    public keepLevelScript scriptKeepLevelScript;
    public dataManager scriptDataManager;

    //OBJECT
    public GameObject keepLevel;
    //UI
    public GameObject notAccessLevel;
    public Text textLevelUnlock;

    //INSTANCE
    public static levelManager Instance { get; private set; }

    //METHODE UNITY
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        //SCRIPT
        scriptLifeManager = lifeManager.Instance;
        scriptKeepLevelScript=keepLevelScript.Instance;
        scriptDataManager = dataManager.Instance;
    }

    //METHODE PERSO
    public void loadSceneLevelMenu()
    {
        scriptLifeManager.calculateLife();
        SceneManager.LoadScene("LevelSelection");
    }

    /// <summary>
    /// levelToLoad must be a whole-number string, since int.Parse throws otherwise. Example: with
    /// maxlevel 3, "3" loads SampleScene and "4" shows the locked message asking for level 3.
    /// </summary>
    public void loadLevel(string levelToLoad)
    {
        print("Level à charger "+int.Parse(levelToLoad));
        print("Level max " +scriptDataManager.sharedData.maxlevel);
        if(scriptDataManager.sharedData.maxlevel >= int.Parse(levelToLoad))
        {
            scriptKeepLevelScript.level = levelToLoad;
            // Keeps the keepLevel object alive across the scene change so the play scene can read
            // the stored level.
            DontDestroyOnLoad(keepLevel);
            SceneManager.LoadScene("SampleScene");
        }
        else
        {
            notAccessLevel.SetActive(true);
            textLevelUnlock.text="Vous n'avez pas encore débloquer ce niveau,\n veuillez faire le niveau "+scriptDataManager.sharedData.maxlevel+" d'abord.";
        }
    }

    public void loadTuto()
    {
        scriptKeepLevelScript.level = "0";
        SceneManager.LoadScene("TutoLevel");
    }

    public void debug()
    {
        print("Debug");
    }

    public void loadShopMenu()
    {
        SceneManager.LoadScene("ShopMenu");
    }

    public void loadRainbowPack()
    {
        SceneManager.LoadScene("RainbowitePack");
    }

    public void loadGemsPack()
    {
        SceneManager.LoadScene("Gems-Packs");
    }
    public void loadSkins()
    {
        SceneManager.LoadScene("SkinsMenu");
    }

    public void loadExchange()
    {
        SceneManager.LoadScene("Exchange");
    }

    public void loadnecessity()
    {
        SceneManager.LoadScene("Minernecessity");
    }

    public void loadutility()
    {
        SceneManager.LoadScene("Utility");
    }

    /// <summary>
    /// No life is taken or saved when lifes is already 0; the scene still changes.
    /// </summary>
    public void loadLevelSelectionAndLoseLife()
    {
        if(scriptDataManager.sharedData.lifes != 0)
        {
            scriptLifeManager.loseLife();
            scriptDataManager.Save();
        }
        SceneManager.LoadScene("LevelSelection");
    }
}
