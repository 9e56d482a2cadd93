/*
 * Runs the pickaxe upgrade shop: twelve tiers (0–11) bought strictly in order, three each paid in
 * gold, ruby, emerald and diamond, plus repeatable rainbowite levels. Each buy method checks the
 * resource and asks newPickaxeTier to advance by exactly one. Only on success does it swap the
 * tier's plain icon for its colored one, deduct the price, refresh the display and save. Advancing
 * recomputes damage, timeAdd and damageBehindBlock in shared data, each as the tier-band value
 * plus 0.2 per rainbowite level. Start recomputes those stats from the saved tiers and colors the
 * owned tiers in the UpgradeMenu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class pickaxeTierManager : MonoBehaviour
{
    dataManager scriptDataManager;
    printRessourcesManager scriptPrintRessourcesManager;

    /// <summary>
    /// Each tier has a plain and a colored object; owning the tier hides the plain one and shows
    /// the colored one.
    /// </summary>
    public GameObject tier1Gold;
    public GameObject tier1GoldColored;

    public GameObject tier2Gold;
    public GameObject tier2GoldColored;

    public GameObject tier3Gold;
    public GameObject tier3GoldColored;

    public GameObject tier1Ruby;
    public GameObject tier1RubyColored;

    public GameObject tier2Ruby;
    public GameObject tier2RubyColored;

    public GameObject tier3Ruby;
    public GameObject tier3RubyColored;

    public GameObject tier1Emerald;
    public GameObject tier1EmeraldColored;

    public GameObject tier2Emerald;
    public GameObject tier2EmeraldColored;

    public GameObject tier3Emerald;
    public GameObject tier3EmeraldColored;

    public GameObject tier1Diamond;
    public GameObject tier1DiamondColored;

    public GameObject tier2Diamond;
    public GameObject tier2DiamondColored;

    public GameObject tier3Diamond;
    public GameObject tier3DiamondColored;
    /// <summary>
    /// Shows the price of the next rainbowite level, 20 + 20 × the current level, followed by
    /// "rbw".
    /// </summary>
    public Text priceRainbowtePickaxeText;

    public static pickaxeTierManager Instance
    {
        get;
        private set;
    }
    void Awake()
    {
        Instance = this;
    }

   
    // Start is called before the first frame update
    void Start()
    {
        // The stats are rebuilt from actualTier and actualRainbowiteTier each time this component
        // starts, so the stored values follow the saved tiers.
        scriptDataManager=dataManager.Instance;
        scriptPrintRessourcesManager=printRessourcesManager.Instance;
        reevaluateDamage();
        reevaluateTimer();
        reevaluateDamageNextBlock();
        activateColorUpgrade();

    }
    
    /// <summary>
    /// Accepts only the tier right after the current one, so tiers cannot be skipped or bought
    /// twice; with actualTier at -1, only tier 0 passes. On success the three stats are recomputed,
    /// and saving is left to the caller, which uses the returned flag to decide whether to charge.
    /// </summary>
    public bool newPickaxeTier(int newTier)
    {
        bool canBuy=false;
        if(newTier==scriptDataManager.sharedData.actualTier+1)
        {
            canBuy=true;
            scriptDataManager.sharedData.actualTier=newTier;
            reevaluateDamage();
            reevaluateTimer();
            reevaluateDamageNextBlock();
        }
        return canBuy;
    }
    /// <summary>
    /// Base damage follows the tier: 1 at tier -1, 1.5 from 0, 2 from 3, 2.5 from 6 and 3 from 9.
    /// </summary>
    public void reevaluateDamage()
    {
        // Patterns are tested top to bottom; negative tiers fall through to default.
        switch (scriptDataManager.sharedData.actualTier)
        {
            case >= 0 and < 3:    
                scriptDataManager.sharedData.damage=1.5f;
                break;
            case >= 3 and < 6:    
                scriptDataManager.sharedData.damage=2f;
                break;
            case >= 6 and < 9:    
                scriptDataManager.sharedData.damage=2.5f;
                break;
            case >= 9:    
                scriptDataManager.sharedData.damage=3f;
                break;
            default:
                scriptDataManager.sharedData.damage=1f;
            break;
        }
        // Each rainbowite level adds 0.2 to the tier value; for example, tier 4 with rainbowite
        // level 2 gives 2 + 0.4 = 2.4.
        scriptDataManager.sharedData.damage=scriptDataManager.sharedData.damage+0.2f*scriptDataManager.sharedData.actualRainbowiteTier;
    }

    /// <summary>
    /// The time bonus follows the tier: 0 below 1, 2 from 1, 4 from 4, 6 from 7 and 8 from 10.
    /// </summary>
    public void reevaluateTimer()
    {
        switch (scriptDataManager.sharedData.actualTier)
        {
            case >= 1 and < 4:    
                scriptDataManager.sharedData.timeAdd=2;
                break;
            case >= 4 and < 7:    
                scriptDataManager.sharedData.timeAdd=4;
                break;
            case >= 7 and < 10:    
                scriptDataManager.sharedData.timeAdd=6;
                break;
            case >= 10:    
                scriptDataManager.sharedData.timeAdd=8;
                break;
            default:
                scriptDataManager.sharedData.timeAdd=0;
            break;
        }
        // Same 0.2-per-level rainbowite bonus; for example, tier 4 with level 2 gives 4 + 0.4 =
        // 4.4.
        scriptDataManager.sharedData.timeAdd=scriptDataManager.sharedData.timeAdd+0.2f*scriptDataManager.sharedData.actualRainbowiteTier;
    }

    /// <summary>
    /// Damage to the block behind follows the tier: 0 below 2, 0.25 from 2, 0.5 from 5, 0.75 from 8
    /// and 1 from 11.
    /// </summary>
    public void reevaluateDamageNextBlock()
    {
        switch (scriptDataManager.sharedData.actualTier)
        {
            case >= 2 and < 5:    
                scriptDataManager.sharedData.damageBehindBlock=0.25f;
                break;
            case >= 5 and < 8:    
                scriptDataManager.sharedData.damageBehindBlock=0.5f;
                break;
            case >= 8 and < 11:    
                scriptDataManager.sharedData.damageBehindBlock=0.75f;
                break;
            case >= 11:    
                scriptDataManager.sharedData.damageBehindBlock=1f;
                break;
            default:
                scriptDataManager.sharedData.damageBehindBlock=0;
            break;
        }
        // The rainbowite bonus applies here too, so tiers below 2 still get a behind-block value
        // once rainbowite is bought; for example, level 2 gives 0 + 0.4.
        scriptDataManager.sharedData.damageBehindBlock=scriptDataManager.sharedData.damageBehindBlock+0.2f*scriptDataManager.sharedData.actualRainbowiteTier;
    }




    /// <summary>
    /// Gold buys map to tiers 0–2, ruby to 3–5, emerald to 6–8 and diamond to 9–11. The caller
    /// supplies the price, which is checked before the tier test but deducted only when
    /// newPickaxeTier succeeds, so an out-of-order click costs nothing.
    /// </summary>
    public void buyNewTierGold1(int price)
    {
        if(scriptDataManager.sharedData.gold>=price)
        {
            if(newPickaxeTier(0))
            {
                tier1Gold.SetActive(false);
                tier1GoldColored.SetActive(true);
                scriptDataManager.sharedData.gold=scriptDataManager.sharedData.gold-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }
    /// <summary>
    /// Tier 1 needs tier 0 owned; buying it lifts timeAdd from 0 to 2.
    /// </summary>
    public void buyNewTierGold2(int price)
    {
        if(scriptDataManager.sharedData.gold>=price)
        {
            if(newPickaxeTier(1))
            {
                tier2Gold.SetActive(false);
                tier2GoldColored.SetActive(true);
                scriptDataManager.sharedData.gold=scriptDataManager.sharedData.gold-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }
    /// <summary>
    /// Tier 2 is the first to give damageBehindBlock, 0.25 before the rainbowite bonus.
    /// </summary>
    public void buyNewTierGold3(int price)
    {
        if(scriptDataManager.sharedData.gold>=price)
        {
            if(newPickaxeTier(2))
            {
                tier3Gold.SetActive(false);
                tier3GoldColored.SetActive(true);
                scriptDataManager.sharedData.gold=scriptDataManager.sharedData.gold-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }
    /// <summary>
    /// Tier 3, the first paid in ruby, raises base damage from 1.5 to 2.
    /// </summary>
    public void buyNewTierRuby1(int price)
    {
        if(scriptDataManager.sharedData.ruby>=price)
        {
            if(newPickaxeTier(3))
            {
                tier1Ruby.SetActive(false);
                tier1RubyColored.SetActive(true);
                scriptDataManager.sharedData.ruby=scriptDataManager.sharedData.ruby-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }

    /// <summary>
    /// Tier 4 raises timeAdd to 4.
    /// </summary>
    public void buyNewTierRuby2(int price)
    {
        if(scriptDataManager.sharedData.ruby>=price)
        {
            if(newPickaxeTier(4))
            {
                tier2Ruby.SetActive(false);
                tier2RubyColored.SetActive(true);
                scriptDataManager.sharedData.ruby=scriptDataManager.sharedData.ruby-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }
    /// <summary>
    /// Tier 5 raises damageBehindBlock to 0.5.
    /// </summary>
    public void buyNewTierRuby3(int price)
    {
        if(scriptDataManager.sharedData.ruby>=price)
        {
            if(newPickaxeTier(5))
            {
                tier3Ruby.SetActive(false);
                tier3RubyColored.SetActive(true);
                scriptDataManager.sharedData.ruby=scriptDataManager.sharedData.ruby-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }
    /// <summary>
    /// Tier 6, the first emerald tier, raises base damage to 2.5.
    /// </summary>
    public void buyNewTierEmerald1(int price)
    {
        if(scriptDataManager.sharedData.emerald>=price)
        {
            if(newPickaxeTier(6))
            {
                tier1Emerald.SetActive(false);
                tier1EmeraldColored.SetActive(true);
                scriptDataManager.sharedData.emerald=scriptDataManager.sharedData.emerald-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }
    /// <summary>
    /// Tier 7 raises timeAdd to 6.
    /// </summary>
    public void buyNewTierEmerald2(int price)
    {
        if(scriptDataManager.sharedData.emerald>=price)
        {
            if(newPickaxeTier(7))
            {
                tier2Emerald.SetActive(false);
                tier2EmeraldColored.SetActive(true);
                scriptDataManager.sharedData.emerald=scriptDataManager.sharedData.emerald-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }
    /// <summary>
    /// Tier 8 raises damageBehindBlock to 0.75.
    /// </summary>
    public void buyNewTierEmerald3(int price)
    {
        if(scriptDataManager.sharedData.emerald>=price)
        {
            if(newPickaxeTier(8))
            {
                tier3Emerald.SetActive(false);
                tier3EmeraldColored.SetActive(true);
                scriptDataManager.sharedData.emerald=scriptDataManager.sharedData.emerald-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();

            }
        }
    }
    /// <summary>
    /// Tier 9, the first diamond tier, reaches the top damage band of 3.
    /// </summary>
    public void buyNewTierDiamond1(int price)
    {
        if(scriptDataManager.sharedData.diamond>=price)
        {
            if(newPickaxeTier(9))
            {
                tier1Diamond.SetActive(false);
                tier1DiamondColored.SetActive(true);
                scriptDataManager.sharedData.diamond=scriptDataManager.sharedData.diamond-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();

            }
        }
    }
    /// <summary>
    /// Tier 10 brings timeAdd to its top value of 8.
    /// </summary>
    public void buyNewTierDiamond2(int price)
    {
        if(scriptDataManager.sharedData.diamond>=price)
        {
            if(newPickaxeTier(10))
            {
                tier2Diamond.SetActive(false);
                tier2DiamondColored.SetActive(true);
                scriptDataManager.sharedData.diamond=scriptDataManager.sharedData.diamond-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();

            }
        }
    }
    /// <summary>
    /// Tier 11 is the highest tier these buttons request and gives damageBehindBlock 1.
    /// </summary>
    public void buyNewTierDiamond3(int price)
    {
        if(scriptDataManager.sharedData.diamond>=price)
        {
            if(newPickaxeTier(11))
            {
                tier3Diamond.SetActive(false);
                tier3DiamondColored.SetActive(true);
                scriptDataManager.sharedData.diamond=scriptDataManager.sharedData.diamond-price;
                scriptPrintRessourcesManager.printRessources();
                scriptDataManager.Save();
            }
        }
    }

    /// <summary>
    /// Acts only in the UpgradeMenu scene; elsewhere it does nothing, including the price text. The
    /// checks are cumulative, so tier 4 colors gold 1–3 and ruby 1–2. It only switches icons to
    /// colored, never back.
    /// </summary>
    public void activateColorUpgrade()
    {
        if(SceneManager.GetActiveScene().name=="UpgradeMenu")
        {
            if(scriptDataManager.sharedData.actualTier>=0)
            {
                tier1Gold.SetActive(false);
                tier1GoldColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=1)
            {
                tier2Gold.SetActive(false);
                tier2GoldColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=2)
            {
                tier3Gold.SetActive(false);
                tier3GoldColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=3)
            {
                tier1Ruby.SetActive(false);
                tier1RubyColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=4)
            {
                tier2Ruby.SetActive(false);
                tier2RubyColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=5)
            {
                tier3Ruby.SetActive(false);
                tier3RubyColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=6)
            {
                tier1Emerald.SetActive(false);
                tier1EmeraldColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=7)
            {
                tier2Emerald.SetActive(false);
                tier2EmeraldColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=8)
            {
                tier3Emerald.SetActive(false);
                tier3EmeraldColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=9)
            {
                tier1Diamond.SetActive(false);
                tier1DiamondColored.SetActive(true);
            }
            if(scriptDataManager.sharedData.actualTier>=10)
            {
                tier2Diamond.SetActive(false);
                tier2DiamondColored.SetActive(true);
            }
            
            if(scriptDataManager.sharedData.actualTier>=11)
            {
                tier3Diamond.SetActive(false);
                tier3DiamondColored.SetActive(true);
            }

            // Example: rainbowite level 0 shows "20rbw" and level 2 shows "60rbw".
            priceRainbowtePickaxeText.text=(20+(20*scriptDataManager.sharedData.actualRainbowiteTier)).ToString() + "rbw";
        }
        
    }

    public void buyRainbowiteTier()
    {
        // The price grows by 20 per level (20 at level 0, 40 at level 1), and having exactly the
        // price is enough. This method neither recomputes the three stats nor saves; the new level
        // reaches the stats the next time the reevaluate methods run, from Start or a tier
        // purchase.
        if(20+(20*scriptDataManager.sharedData.actualRainbowiteTier)<=scriptDataManager.sharedData.rainbowite)
        {
            scriptDataManager.sharedData.rainbowite=scriptDataManager.sharedData.rainbowite-(20+(20*scriptDataManager.sharedData.actualRainbowiteTier));
            scriptDataManager.sharedData.actualRainbowiteTier++;
            activateColorUpgrade();
            scriptPrintRessourcesManager.printRessources();

        }
    }


}
