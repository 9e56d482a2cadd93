/*
 * Runs a level countdown taken from objectiveManager.time, shows it as minutes and seconds, and on
 * reaching zero shows the lose image and takes one life. It counts only after StartTimer, while
 * lives remain, while the settings menu is hidden and while the objective is not won.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class timerScript : MonoBehaviour
{
    //VARIABLE
    public float timeRemaining;
    float originalTime;

    //UI
    public Text textTimer;
    public GameObject imageLose;
    public GameObject settingsMenu;

    //SCRIPT
    dataManager scriptDataManager;
    lifeManager scriptLifeManager;
    objectiveManager scriptObjectiveManager;

    //INSTANCE
    public static timerScript Instance { get; private set; }

    [HideInInspector] public bool IsLevelStarted;

    //METHODE UNITY
    void Start()
    {
        //SCRIPT
        scriptObjectiveManager = objectiveManager.Instance;
        scriptDataManager = dataManager.Instance;
        scriptLifeManager = lifeManager.Instance;

        timeRemaining = scriptObjectiveManager.time;
        originalTime = timeRemaining;
        // Example: 125.4 rounds to 125, giving "2 : 5"; seconds are not padded to two digits.
        textTimer.text = Math.Floor(Math.Round(timeRemaining)/60) + " : " + Math.Round(timeRemaining)%60;
        IsLevelStarted = false;
    }

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
       
        if(scriptDataManager.sharedData.lifes!=0&&!settingsMenu.activeSelf)
        {
            if (IsLevelStarted)
            {
                if (timeRemaining > 0)
                {
                    if(scriptObjectiveManager.isWin == false)
                    {
                        timeRemaining -= Time.deltaTime;
                    }
                    textTimer.text = Math.Floor(Math.Round(timeRemaining)/60) + " : " + Math.Round(timeRemaining)%60;
                }
                else if (!imageLose.activeSelf)
                {
                    // imageLose being active marks the loss as handled, so the life is taken and
                    // saved once; resetTimer hides it and restores originalTime, leaving
                    // IsLevelStarted unchanged.
                    timeRemaining = 0;
                    textTimer.text = "0 : 0";
                    imageLose.SetActive(true);
                    scriptLifeManager.loseLife();
                    scriptDataManager.Save();
                }
            }
        }
    }

    public void resetTimer()
    {
        imageLose.SetActive(false);
        timeRemaining = originalTime;
    }
    
    public void StartTimer()
    {
        IsLevelStarted = true;
    }
}
