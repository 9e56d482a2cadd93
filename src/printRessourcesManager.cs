/*
 * Writes the saved resource counts from dataManager.sharedData into whichever Text fields a scene
 * has assigned. Start caches dataManager.Instance and draws once; shop and purchase scripts call
 * printRessources again through the static Instance after changing the counts, so the labels
 * follow each change. Since the data reference is cached in Start, printRessources must not run
 * before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class printRessourcesManager : MonoBehaviour
{
    //VARIABLE
    //SCRIPT
    dataManager scriptDataManager;
    //UI
    public Text goldText;
    public Text rubyText;
    public Text emeraldText;
    public Text diamondText;
    public Text rainbowiteText;
    public Text lifeText;
    public Text dynamite;

    /// <summary>
    /// The bread labels show separate counts, one per currency; breadGold shows the field named
    /// bread.
    /// </summary>
    public Text breadGold;
    public Text breadRuby;
    public Text breadEmerald;
    public Text breadDiamond;
    //INSTANCE
    public static printRessourcesManager Instance { get; private set; }
    //METHODE UNITY
    private void Awake()
    {
        // Each new instance replaces Instance on Awake, so the last one to wake is the one other
        // scripts reach.
        Instance = this;
    }
    void Start()
    {
        //SCRIPT
        scriptDataManager = dataManager.Instance;

        //On appelle la méthode qui fait apparaitre les ressources
        printRessources();
    }

    //METHODE PERSO

    //Cette méthode fait apparaitre les ressources
    public void printRessources()
    {
        //Gold
        if (goldText != null)
        {
            // Every label here is null-checked, so a scene may leave any of these fields
            // unassigned and the others still update.
            goldText.text = scriptDataManager.sharedData.gold.ToString();
        }
        //Ruby
        if (rubyText != null)
        {
            rubyText.text = scriptDataManager.sharedData.ruby.ToString();
        }
        //Emerald
        if (emeraldText != null)
        {
            emeraldText.text = scriptDataManager.sharedData.emerald.ToString();
        }
        //Diamond
        if (diamondText != null)
        {
            diamondText.text = scriptDataManager.sharedData.diamond.ToString();
        }
        //Rainbowite
        if (rainbowiteText != null)
        {
            rainbowiteText.text = scriptDataManager.sharedData.rainbowite.ToString();
        }
        //Life
        if (lifeText != null)
        {
            lifeText.text = scriptDataManager.sharedData.lifes.ToString();
        }
        //Dynamite
        if (dynamite !=null)
        {
            dynamite.text = scriptDataManager.sharedData.dynamite.ToString();
        }

        //BreadGold
        if (breadGold != null)
        {
            breadGold.text = scriptDataManager.sharedData.bread.ToString();
        }
        //BreadRuby
        if (breadRuby != null)
        {
            breadRuby.text = scriptDataManager.sharedData.breadRuby.ToString();
        }
        //BreadEmerald
        if (breadEmerald != null)
        {
            breadEmerald.text = scriptDataManager.sharedData.breadEmerald.ToString();
        }
        //BreadDiamond
        if (breadDiamond != null)
        {
            breadDiamond.text = scriptDataManager.sharedData.breadDiamond.ToString();
        }

    }
}
