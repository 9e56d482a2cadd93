/*
 * Consumes one bread of a chosen tier from the shared save data to boost the current run. Each
 * tier sets the objective resource multiplier and adds to the timer's timeRemaining, then
 * refreshes the resource display. The isBreadTaken flag allows only one bread until
 * setBreadToFalse clears it. The manager references come from the other singletons in Start, so
 * the setters depend on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class breadManager : MonoBehaviour
{
    public dataManager scriptDataManager;
    public objectiveManager scriptObjectiveManager;
    public timerScript scriptTimerScript;
    printRessourcesManager scriptPrintRessourcesManager;

    /// <summary>
    /// Set by any successful setBread call and cleared only by setBreadToFalse; while it is true,
    /// every setter does nothing.
    /// </summary>
    public bool isBreadTaken;

    public static breadManager Instance { get; private set; }
    void Awake(){
        Instance = this;
    }

    void Start(){
        scriptDataManager = dataManager.Instance;
        scriptObjectiveManager = objectiveManager.Instance;
        scriptTimerScript = timerScript.Instance;
        scriptPrintRessourcesManager = printRessourcesManager.Instance;
        
        isBreadTaken = false;
    }

    /// <summary>
    /// The four setters differ only in the stock they draw from, the multiplier and the bonus time:
    /// gold gives 1 and +10, ruby 2 and +10, emerald 3 and +15, diamond 4 and +15.
    /// </summary>
    public void setBreadGold(){
        // Both the stock and the flag must allow it; with zero bread of this tier nothing changes,
        // the timer included.
        if( scriptDataManager.sharedData.bread > 0 &&  isBreadTaken == false){
            isBreadTaken = true;
            scriptDataManager.sharedData.bread --;
            scriptObjectiveManager.multiplierRessources = 1;
            scriptTimerScript.timeRemaining += 10;
            scriptPrintRessourcesManager.printRessources();
        }
    }

    public void setBreadRuby(){
        if( scriptDataManager.sharedData.breadRuby > 0 &&  isBreadTaken == false){
            isBreadTaken = true;
            scriptDataManager.sharedData.breadRuby --;
            scriptObjectiveManager.multiplierRessources = 2;
            scriptTimerScript.timeRemaining += 10;
            scriptPrintRessourcesManager.printRessources();
        }
    }

    public void setBreadEmerald(){
        if( scriptDataManager.sharedData.breadEmerald > 0 &&  isBreadTaken == false){
            isBreadTaken = true;
            scriptDataManager.sharedData.breadEmerald --;
            scriptObjectiveManager.multiplierRessources = 3;
            scriptTimerScript.timeRemaining += 15;
            scriptPrintRessourcesManager.printRessources();
        }
    }

    public void setBreadDiamond(){
        if( scriptDataManager.sharedData.breadDiamond > 0 &&  isBreadTaken == false){
            isBreadTaken = true;
            scriptDataManager.sharedData.breadDiamond --;
            scriptObjectiveManager.multiplierRessources = 4;
            scriptTimerScript.timeRemaining += 15;
            scriptPrintRessourcesManager.printRessources();
        }
    }

    public void setBreadToFalse(){
        isBreadTaken = false;
    }
}
