/*
 * Credits purchased packs to the saved data, then saves and refreshes the resource labels; Start
 * must run before any purchase so both singletons are cached.
 */
using UnityEngine;

public class realBuyManager : MonoBehaviour
{
    //VARIABLE
    //SCRIPT
    dataManager scriptDataManager;
    printRessourcesManager scriptPrintRessourcesManager;

    //METHODE UNITY
    void Start()
    {
        //SCRIPT
        scriptDataManager = dataManager.Instance;
        scriptPrintRessourcesManager = printRessourcesManager.Instance;
    }
    public void buyMinerNecessity()
    {
        scriptDataManager.sharedData.rainbowite += 600;
        scriptDataManager.Save();
        scriptPrintRessourcesManager.printRessources();
    }

    public void buyGoldToolbonus()
    {
        // The gold tool pack pays out only once: the flag is set and saved with the rewards, and
        // actualTier is raised to at least 1, so tier 0 becomes 1 while tier 2 stays.
        if(!scriptDataManager.sharedData.hasAlreadyGoldtoolPack)
        {
            scriptDataManager.sharedData.rainbowite += 180;
            scriptDataManager.sharedData.gold += 500;
            if(scriptDataManager.sharedData.actualTier<1)
            {
                scriptDataManager.sharedData.actualTier = 1;
            }
            scriptDataManager.sharedData.hasAlreadyGoldtoolPack=true;
            scriptDataManager.Save();
            scriptPrintRessourcesManager.printRessources();
           

        }
        
    }

    public void buyRainbowite(int price)
    {
        scriptDataManager.sharedData.rainbowite += price;
        scriptDataManager.Save();
        scriptPrintRessourcesManager.printRessources();
    }
}
