/*
 * Spends one saved currency to buy dynamite or bread, converts rainbowite into other currencies,
 * and refills lives. Each method follows the same pattern: check the balance against the price,
 * deduct it and add the item only when it suffices, then refresh the labels through
 * printRessourcesManager and save, which both happen even when nothing was bought. Prices and
 * amounts come from the caller as int arguments, and Start must have cached both singletons before
 * any button runs.
 */
using UnityEngine;

public class shopManagement : MonoBehaviour
{
    dataManager scriptDataManager;
    printRessourcesManager scriptPrintRessourceManager;

    public static shopManagement Instance { get; private set; }
    // Start is called before the first frame update
    void Start()
    {
        scriptDataManager = dataManager.Instance;
        scriptPrintRessourceManager = printRessourcesManager.Instance;
    }
    private void Awake()
    {
        Instance = this;
    }

    public void MaisAledBordl(int test)
    {
        print(test);
    }
    /// <summary>
    /// Example: with gold 120 and price 100, gold becomes 20 and dynamite rises by 1; with gold 80
    /// nothing changes, but the labels are redrawn and the data saved anyway.
    /// </summary>
    public void buyDynamiteWithGoldOnce(int price)
    {
        if (scriptDataManager.sharedData.gold >= price)
        {
            scriptDataManager.sharedData.gold -= price;
            scriptDataManager.sharedData.dynamite++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }

    /// <summary>
    /// The Five variants take one price for five dynamite, so the caller passes the bundle price,
    /// not a unit price.
    /// </summary>
    public void buyDynamiteWithGoldFive(int price)
    {
        if (scriptDataManager.sharedData.gold >= price)
        {
            scriptDataManager.sharedData.gold -= price;
            scriptDataManager.sharedData.dynamite += 5;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }


    /// <summary>
    /// The same check-then-spend pattern with ruby; a balance exactly equal to price is enough and
    /// leaves 0.
    /// </summary>
    public void buyDynamiteWithRubyOnce(int price)
    {
        if (scriptDataManager.sharedData.ruby >= price)
        {
            scriptDataManager.sharedData.ruby -= price;
            scriptDataManager.sharedData.dynamite++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }

    public void buyDynamiteWithRubyFive(int price)
    {
        print("TEST");
        if (scriptDataManager.sharedData.ruby >= price)
        {
            scriptDataManager.sharedData.ruby -= price;
            scriptDataManager.sharedData.dynamite += 5;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }

    public void buyDynamiteWithEmeraldOnce(int price)
    {
        if (scriptDataManager.sharedData.emerald >= price)
        {
            scriptDataManager.sharedData.emerald -= price;
            scriptDataManager.sharedData.dynamite++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }
    public void buyDynamiteWithEmeraldFive(int price)
    {
        if (scriptDataManager.sharedData.emerald >= price)
        {
            scriptDataManager.sharedData.emerald -= price;
            scriptDataManager.sharedData.dynamite += 5;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }


    /// <summary>
    /// With a non-negative price the balance cannot drop below 0 here, as the check comes before
    /// the subtraction.
    /// </summary>
    public void buyDynamiteWithdiamondOnce(int price)
    {
        if (scriptDataManager.sharedData.diamond >= price)
        {
            scriptDataManager.sharedData.diamond -= price;
            scriptDataManager.sharedData.dynamite++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();

    }
    public void buyDynamiteWithDiamondFive(int price)
    {
        if (scriptDataManager.sharedData.diamond >= price)
        {
            scriptDataManager.sharedData.diamond -= price;
            scriptDataManager.sharedData.dynamite += 5;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }

    /// <summary>
    /// Bread is bought one at a time and each currency fills its own counter: gold feeds bread,
    /// ruby breadRuby, emerald breadEmerald, diamond breadDiamond.
    /// </summary>
    public void buyBreadGold(int price)
    {
        if (scriptDataManager.sharedData.gold >= price)
        {
            scriptDataManager.sharedData.gold -= price;
            scriptDataManager.sharedData.bread++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }

    public void buyBreadRuby(int price)
    {
        if (scriptDataManager.sharedData.ruby >= price)
        {
            scriptDataManager.sharedData.ruby -= price;
            scriptDataManager.sharedData.breadRuby++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }

    public void buyBreadEmerald(int price)
    {
        if (scriptDataManager.sharedData.emerald >= price)
        {
            scriptDataManager.sharedData.emerald -= price;
            scriptDataManager.sharedData.breadEmerald++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }
    public void buyBreadDiamond(int price)
    {
        if (scriptDataManager.sharedData.diamond >= price)
        {
            scriptDataManager.sharedData.diamond -= price;
            scriptDataManager.sharedData.breadDiamond++;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }

    /// <summary>
    /// The rainbowite cost is fixed at 25 whatever amount is granted, so amount alone sets the
    /// rate. Example: rainbowite 30 with amount 100 gives gold +100 and rainbowite 5, after which a
    /// second call does nothing.
    /// </summary>
    public void exchangeRessourcesGold(int amount)
    {
        if (scriptDataManager.sharedData.rainbowite>=25)
        {
            scriptDataManager.sharedData.gold += amount;
            scriptDataManager.sharedData.rainbowite -= 25;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }
    public void exchangeRessourcesRuby(int amount)
    {
        if (scriptDataManager.sharedData.rainbowite >= 25)
        {
            scriptDataManager.sharedData.ruby += amount;
            scriptDataManager.sharedData.rainbowite -= 25;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }
    public void exchangeRessourcesEmerald(int amount)
    {
        if (scriptDataManager.sharedData.rainbowite >= 25)
        {
            scriptDataManager.sharedData.emerald += amount;
            scriptDataManager.sharedData.rainbowite -= 25;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }
    public void exchangeRessourcesDiamond(int amount)
    {
        if (scriptDataManager.sharedData.rainbowite >= 25)
        {
            scriptDataManager.sharedData.diamond += amount;
            scriptDataManager.sharedData.rainbowite -= 25;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }
    /// <summary>
    /// Lives are set straight to 5 instead of added to, and the purchase is refused while lifes is
    /// already 5. Example: lifes 2, price 10, rainbowite 30 gives lifes 5 and rainbowite 20.
    /// </summary>
    public void buyLifes(int price)
    {
        if (scriptDataManager.sharedData.rainbowite >= price && scriptDataManager.sharedData.lifes!=5)
        {
            scriptDataManager.sharedData.lifes = 5;
            scriptDataManager.sharedData.rainbowite -= price;
        }
        scriptPrintRessourceManager.printRessources();
        scriptDataManager.Save();
    }
}
