/*
 * Loads the current level's targets from a text resource, shows them, and declares a win once the
 * collected ore counts meet every target. Awake takes the level name from keepLevelScript, parses
 * the objective file and fills the target labels. Start then shows the objective overlay, or in
 * the tutorial starts the timer directly. Other code raises the ore counts and calls the write
 * methods and checkIfWin. A win banks the counts, scaled by multiplierRessources, into saved data
 * and may unlock the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Globalization;
public class objectiveManager : MonoBehaviour
{
    [HideInInspector] public string[] arrayObjective;
    [HideInInspector] public string actualLevel;
    levelManager scriptLevelManager;
    dataManager scriptDataManager;
    breadManager scriptBreadManager;
    keepLevelScript scriptKeepLevelscript;
    timerScript scriptTimerManager;

    [HideInInspector] public float time;

    [HideInInspector] public int goldNeeded;
    [HideInInspector] public int rubyNeeded;
    [HideInInspector] public int emeraldNeeded;
    [HideInInspector] public int diamondNeeded;

    public Text goldNeededText;
    public Text rubyNeededText;
    public Text emeraldNeededText;
    public Text diamondNeededText;

    public Text goldText;
    public Text rubyText;
    public Text emeraldText;
    public Text diamondText;
    public Text rainbowText;

    public GameObject winPanel;

    [HideInInspector] public int gold;
    [HideInInspector] public int ruby;
    [HideInInspector] public int emerald;
    [HideInInspector] public int diamond;
    [HideInInspector] public int rainbowite;

    [HideInInspector] public bool isWin;

    /// <summary>
    /// Factor applied to each ore count when it is banked on a win; set to 1 in Awake.
    /// </summary>
    [HideInInspector] public int multiplierRessources;

    public Text ressourceTextEarned;
    public GameObject background;

    public Text levelNumber;
    public Text oresToCollect;
    public Text timerToDoLevel;

    

    public static objectiveManager Instance
    {
        get;
        private set;
    }
    void Awake()
    {
        Instance=this;
        multiplierRessources=1;
        arrayObjective= new string[6];
        isWin=false;
        // These lookups run in Awake, so those managers must have set Instance before this point;
        // actualLevel is read from keepLevelScript straight away.
        scriptLevelManager=levelManager.Instance;
        scriptDataManager=dataManager.Instance;
        scriptBreadManager=breadManager.Instance;
        scriptKeepLevelscript=keepLevelScript.Instance;
        scriptTimerManager=timerScript.Instance;

        actualLevel=scriptKeepLevelscript.level;
        readObjective();
        
        writeObjective();
    }
    void Start()
    {
        
        // The tutorial skips the overlay and sets IsLevelStarted at once.
        if(SceneManager.GetActiveScene().name!="TutoLevel")
        {
            print("Test 1");
            fillObjectiveOverlay();
        }
        else
        {
            print("Test 2");
            scriptTimerManager.IsLevelStarted=true;
        }
            
       
    }

    public void readObjective()
    {
        // Reads the resource LD/<level>_obj and splits it on '|' and newlines into time, gold,
        // ruby, emerald, diamond and a background index. For example, "90|3|2|0|1|2" gives 90 s, 3
        // gold, 2 ruby, 0 emerald, 1 diamond and minebase. A missing asset or fewer than six
        // fields throws.
        string[] arrayTextObjective = (Resources.Load("LD/"+actualLevel+"_obj") as TextAsset).text.Split( new char[] {'|', '\n'} );
        // Time is parsed with the invariant culture, so a '.' decimal reads the same under any
        // locale; the counts use int.Parse with the current culture.
        time=float.Parse(arrayTextObjective[0], CultureInfo.InvariantCulture.NumberFormat);
        goldNeeded=int.Parse(arrayTextObjective[1]);
        rubyNeeded=int.Parse(arrayTextObjective[2]);
        emeraldNeeded=int.Parse(arrayTextObjective[3]);
        diamondNeeded=int.Parse(arrayTextObjective[4]);
        // Indexes 0 to 3 pick a background sprite; any other value keeps the sprite already
        // assigned.
        switch(int.Parse(arrayTextObjective[5]))
        {
            default:
                break;
            case 0:
                background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Background/mine_cristaux");
            break;
            
            case 1:
                background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Background/mine_vegev2");
            break;

            case 2:
                background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Background/minebase");
            break;
            
            case 3:
                background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Background/minelave");
            break;
        }
    }

    /// <summary>
    /// These labels show only the target part, such as "/ 3", beside the live counts written by the
    /// methods below.
    /// </summary>
    public void writeObjective()
    {
        goldNeededText.text="/ "+goldNeeded.ToString();
        rubyNeededText.text="/ "+rubyNeeded.ToString();
        emeraldNeededText.text="/ "+emeraldNeeded.ToString();
        diamondNeededText.text="/ "+diamondNeeded.ToString();
    }

    public void writeGold()
    {
        goldText.text=gold.ToString();
    }

    public void writeRuby()
    {
        rubyText.text=ruby.ToString();
    }
    public void writeEmerald()
    {
        emeraldText.text=emerald.ToString();
    }

    public void writeDiamond()
    {
        diamondText.text=diamond.ToString();
    }

    public void writeRainbowite()
    {
        rainbowText.text=rainbowite.ToString();
    }

    public void checkIfWin()
    {
        // The bread flag is cleared on every call, whether or not the level is won.
        if(scriptBreadManager.isBreadTaken)
        {
            scriptBreadManager.isBreadTaken=false;
        }
        

        // A win needs all four counts at or above their targets; rainbowite has no target and is
        // only banked.
        if(gold>=goldNeeded && ruby>=rubyNeeded && emerald>=emeraldNeeded && diamond>=diamondNeeded)
        {
            scriptBreadManager.setBreadToFalse();
            winPanel.SetActive(true);
            isWin=true;
            // Example: 5 gold with multiplier 2 adds 10 to saved gold; the summary text lists the
            // four ores but not rainbowite.
            scriptDataManager.sharedData.gold+=gold * multiplierRessources;
            scriptDataManager.sharedData.ruby+=ruby * multiplierRessources;
            scriptDataManager.sharedData.emerald+=emerald * multiplierRessources;
            scriptDataManager.sharedData.diamond+=diamond * multiplierRessources;
            scriptDataManager.sharedData.rainbowite+=rainbowite * multiplierRessources;
            ressourceTextEarned.text="You earned : "+ (gold*multiplierRessources).ToString()  +" gold, "+(ruby*multiplierRessources).ToString()
            +" ruby,\n "+(emerald*multiplierRessources).ToString()+" emerald, "+(diamond*multiplierRessources).ToString()+" diamond";
            // Unlocks the next level only when this level is the highest reached, so replaying an
            // earlier level leaves maxlevel unchanged; the level name must parse as an integer.
            if(scriptDataManager.sharedData.maxlevel==int.Parse(scriptKeepLevelscript.level))
            {
                scriptDataManager.sharedData.maxlevel++;
            }


            scriptDataManager.Save();
        }
    }

    public void fillObjectiveOverlay()
    {
        levelNumber.text=scriptKeepLevelscript.level;
        oresToCollect.text=goldNeeded.ToString()+" : Gold \n"
        +rubyNeeded.ToString()+" : Ruby \n"
        +emeraldNeeded.ToString()+" : Emerald \n"
        +diamondNeeded.ToString()+" : Diamond";
        // Example: a time of 90 gives "in 1 Minutes and 30 Seconds"; 90.5 would print the seconds
        // as 30.5.
        timerToDoLevel.text= "in "+Mathf.FloorToInt(time / 60).ToString() + " Minutes and "+(time%60).ToString() + " Seconds";
    }



}
