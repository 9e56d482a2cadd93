/*
 * Regenerates lives over wall-clock time and displays them: one life for each full 15 minutes
 * elapsed, capped at 5. The elapsed time and the last check moment live in dataManager's shared
 * data and are saved after each recalculation. Outside the SampleScene and TutoLevel scenes,
 * Update recalculates every frame and shows a countdown; otherwise it opens the no-life panel when
 * lives reach 0.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class lifeManager : MonoBehaviour
{
    public Text hpCounter;
    public GameObject noLifeLeft;

    public Text timeRemainingText;
    dataManager scriptDataManager;

    public static lifeManager Instance
    {
        get;
        private set;
    }
    void Awake()                                            //Fonction qui attribue une instance permettant l'appel d'éléments
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        scriptDataManager=dataManager.Instance;
        calculateLife();
        showLife(scriptDataManager.sharedData.lifes);
    }

    // Update is called once per frame
    void Update()
    {
        if(SceneManager.GetActiveScene().name!="SampleScene" && SceneManager.GetActiveScene().name!="TutoLevel")
        {
            calculateLife();
            // Countdown to the next life is 15 minutes minus the time accumulated since the last
            // gain; at the cap it shows ~:~ instead.
            TimeSpan timeLife=new TimeSpan(0,15,0).Subtract(scriptDataManager.sharedData.timeFromPreviusLifeGained);
            if(scriptDataManager.sharedData.lifes==5)
            {
                timeRemainingText.text="~:~";
            }
            else
            {
                timeRemainingText.text=timeLife.Minutes.ToString()+":"+timeLife.Seconds.ToString();
            }

            
        }
        else if(SceneManager.GetActiveScene().name!="SampleScene" || SceneManager.GetActiveScene().name!="TutoLevel")
        {
            if(scriptDataManager.sharedData.lifes==0)
            {
                activateNoLifeLeft();
            }
        }

    }

    public void loseLife()
    {
        calculateLife();
        // calculateLife runs first so any regeneration already due is applied. At full lives the
        // accumulator is then reset, so the 15-minute countdown starts at this loss rather than
        // from earlier idle time.
        if(scriptDataManager.sharedData.lifes==5)
        {
            scriptDataManager.sharedData.timeFromPreviusLifeGained=new TimeSpan(0,0,0);
        }
        scriptDataManager.sharedData.lifes-=1;
    }

    public void showLife(int lifeAmount)
    {
        hpCounter.text=lifeAmount.ToString();
    }

    public void activateNoLifeLeft()
    {
        noLifeLeft.SetActive(true);
    }

    /// <summary>
    /// Adds the time since dateLeftApp to the accumulator and moves dateLeftApp to now, then turns
    /// each full 15 minutes beyond that into a life. Example: 3 lives, 5 min stored and 32 min
    /// since the last check give 37, then 22 (4 lives), then 7 (5 lives). The comparison is strict,
    /// so exactly 15:00 waits; at 5 lives the leftover time is dropped.
    /// </summary>
    public void calculateLife()
    {
        scriptDataManager.sharedData.timeFromPreviusLifeGained=scriptDataManager.sharedData.timeFromPreviusLifeGained.Add(DateTime.Now.Subtract(scriptDataManager.sharedData.dateLeftApp));
        scriptDataManager.sharedData.dateLeftApp=DateTime.Now;
        while(TimeSpan.Compare(scriptDataManager.sharedData.timeFromPreviusLifeGained,new TimeSpan(0,15,0))>0)
        {
            scriptDataManager.sharedData.timeFromPreviusLifeGained=scriptDataManager.sharedData.timeFromPreviusLifeGained.Subtract(new TimeSpan(0,15,0));
            if(scriptDataManager.sharedData.lifes<5)
            {
                scriptDataManager.sharedData.lifes+=1;
            }
            else
            {
                scriptDataManager.sharedData.timeFromPreviusLifeGained=new TimeSpan(0,0,0);
            }
        }
        showLife(scriptDataManager.sharedData.lifes);
        scriptDataManager.Save();
    }


}
