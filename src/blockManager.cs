/*
 * Mines and removes blocks of the pillar grid owned by pillarCreation, addressing each block by
 * its x (column), y (layer) and z (line) indices into pillarPrincipal. miningBlockSequence is the
 * entry point: it subtracts damage from the block's solidity, and once solidity reaches zero or
 * less it destroys the block and grants any ore reward unless
 * specialBlockManager.checkIfSpecialBlock returns true, then moves the player through
 * characterController. A block that survives is tinted darker in proportion to its remaining
 * solidity. The component publishes itself as a singleton in Awake and caches the other singletons
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering;
 
public class blockManager : MonoBehaviour
{ 
    private pillarCreation pillarCreationScript;
    private timerScript timerScript;
    private dataManager scriptDataManager;
    private objectiveManager scriptObjectiveManager;
    /// <summary>
    /// Holds the same pillarCreation.Instance as pillarCreationScript, so reads through either name
    /// reach the same grid.
    /// </summary>
    private pillarCreation scriptPillarCreation;
    private specialBlockManager scriptSpecialBlockManager;
    private characterController scriptCharacterController;
    private GameObject pivotCamera;

    public static blockManager Instance { get; private set; }

    /// <summary>
    /// The other singletons are read here rather than in Awake because Unity runs Awake on the
    /// scene's active objects before any Start, so their Instance properties are already assigned.
    /// </summary>
    void Start(){
        pivotCamera = GameObject.Find("pivot camera");
        pillarCreationScript = pillarCreation.Instance;
        timerScript = timerScript.Instance;
        scriptSpecialBlockManager = specialBlockManager.Instance;

        scriptDataManager = dataManager.Instance;

        scriptObjectiveManager = objectiveManager.Instance;

        scriptPillarCreation = pillarCreation.Instance;

        scriptCharacterController = characterController.Instance;
    }
    void Awake()
    {
        Instance = this;
    }

    public void setIsPresentFalse(int x,int y, int z){
        pillarCreationScript.pillarPrincipal[x, y, z].is_present = false;
    }

    public float getSolidityBlock(int x,int y, int z){
        return pillarCreationScript.pillarPrincipal[x, y, z].solidity;
    }

    /// <summary>
    /// The stored solidity is read and then overwritten: the result is the starting value
    /// pillarCreation.applyMaterial gives the type, 1 for basic, 3 for dirt and gravel, 20 for
    /// obsidian, 2e18 for voidite and 5 otherwise, which matches stone and types 6 to 17.
    /// </summary>
    public float getOriginalSolidityBlock(int x,int y, int z){
        float solidity = pillarCreationScript.pillarPrincipal[x, y, z].solidity;
        switch(pillarCreationScript.pillarPrincipal[x, y, z].blockTypeId) 
        {
            case 0://basic
                solidity = 1;
            break;
            case 1: case 3://dirt, gravel
                solidity = 3;
            break;
            case 4://obsidienne
                solidity = 20;
            break;
            case 5://voioid
                solidity = 2e+18f;
            break;
            default:
                solidity = 5;
            break;
        }
        return solidity;
    }
    public void setSolidityBlock(int x,int y, int z, float solidityLost){
        // pillarBlock is a struct, but indexing the array yields the stored element itself, so the
        // subtraction persists. Solidity can go below zero when the damage exceeds what is left.
        pillarCreationScript.pillarPrincipal[x,y,z].solidity -= solidityLost;
    }
    public GameObject getBlock(int x,int y, int z){
        return pillarCreationScript.pillarPrincipal[x,y,z].block;
    }

    public string getBlockName(int x, int y, int z){
        return pillarCreationScript.pillarPrincipal[x,y,z].block.name;
    }

    public bool getIfOre(int x,int y, int z){
        bool ifOre = false;
        int block = pillarCreationScript.pillarPrincipal[x,y,z].blockTypeId;
        // Ore types are the ids 6 to 10 inclusive, the gold, ruby, emerald, diamond and rainbowite
        // materials in applyMaterial.
        if(block >= 6 && block <=10){
            ifOre = true;
        }
        return ifOre;
    }

    public void getReward(int x, int y, int z){
        // Only ores pay out: each adds one to its objectiveManager counter and refreshes that
        // counter's display, then the win check runs and the timer gains sharedData.timeAdd. Any
        // other block gives nothing.
        if(getIfOre(x,y,z)){
            switch(pillarCreationScript.pillarPrincipal[x,y,z].blockTypeId) 
            {
                case 6: //or
                    scriptObjectiveManager.gold += 1;
                    scriptObjectiveManager.writeGold();
                    break;

                case 7: //rubis
                    scriptObjectiveManager.ruby+= 1;
                    scriptObjectiveManager.writeRuby();
                    break;

                case 8: //émeraude
                    scriptObjectiveManager.emerald+= 1;
                    scriptObjectiveManager.writeEmerald();
                    break;

                case 9: //diamant
                    scriptObjectiveManager.diamond+= 1;
                    scriptObjectiveManager.writeDiamond();
                    break;

                case 10: //arc-en-ciel
                    scriptObjectiveManager.rainbowite+= 1;
                    scriptObjectiveManager.writeRainbowite();
                    break;
            }
            scriptObjectiveManager.checkIfWin();

            timerScript.timeRemaining += scriptDataManager.sharedData.timeAdd;
        }  
    }

    /// Methods for Data manipulation
    public int IsBlockLeftAndRightAxisX(int x,int y,int z){
        // Returns -1 when the neighbour at x-1 is empty, else 1 when the one at x+1 is empty, else
        // 0, so the lower side wins when both are empty. A neighbour outside the grid reports -1
        // from getIfPresent and never counts as empty.
        int emptySide = 0;
        if(getIfPresent(x-1 , y , z)==0){
            emptySide = -1;
        }
        else if(getIfPresent(x+1 , y , z)==0){
            emptySide = 1;
        }
        return emptySide;
    }

    public int IsBlockLeftAndRightAxisZ(int x,int y,int z){
        // Same rule as the X version, applied along z.
        int emptySide = 0;
        if(getIfPresent(x , y , z-1)==0){
            emptySide = -1;
        }
        else if(getIfPresent(x , y , z+1)==0){
            emptySide = 1;
        }
        return emptySide;
    }
    
    public int getIfPresent(int x, int y, int z)
    {
        // Result is -1 outside the grid, 1 when the cell has a GameObject still flagged present,
        // and 0 otherwise. Interior cells never receive a GameObject, so they read 0, and a
        // destroyed GameObject compares equal to null under Unity's equality.
        int presence = -1;
        if((x >= 0 && x < scriptPillarCreation.m_largeurPillier) && (z >= 0 && z < scriptPillarCreation.m_largeurPillier) && (y >= 0 && y <= scriptPillarCreation.m_nombreEtage-1)){
            if(scriptPillarCreation.pillarPrincipal[x, y, z].block != null && scriptPillarCreation.pillarPrincipal[x, y, z].is_present == true){
            presence = 1;
        }
        else{
            presence = 0;
        }
        }
        
        
        return presence;
    }

    public void destroyBlockSequence(int x,int y, int z){
        // getReward runs last, which still works because it reads only blockTypeId, left unchanged
        // when the cell is marked absent.
        Destroy(getBlock(x,y,z));
        setIsPresentFalse(x,y,z);
        getReward(x,y,z);
    }
    
    public void visualFeedbackBreakingblock(int x, int y, int z){
        print("Nom du block frappé : " + pillarCreationScript.pillarPrincipal[x, y, z].block.name);
        print("Solidité actuelle : " + getSolidityBlock(x,y,z));
        print("Solidité origine : " + getOriginalSolidityBlock(x,y,z));
        // Example: dirt (original 3) with 1.5 solidity left gives 0.5, a mid grey; an untouched
        // block gives 1, colour (1,1,1,1).
        float percentage = getSolidityBlock(x,y,z) / getOriginalSolidityBlock(x,y,z);
        print("% de vie qui reste : " + percentage);
        Color newColor = new Color(percentage,percentage, percentage,1f);

        // Reading .material gives this renderer its own material instance, so only this cube
        // changes colour.
        pillarCreationScript.pillarPrincipal[x, y, z].block.GetComponent<Renderer>().material.color = newColor;
    }

    public void miningBlockSequence(int x,int y,int z, float damageAmount, int direction, int side, int leftOrRight){
        print("Damage amount : " + damageAmount);
        setSolidityBlock(x,y,z, damageAmount);
        // When checkIfSpecialBlock returns true the block is not destroyed here; in both cases the
        // player then moves using the direction, side and leftOrRight passed in, and hasJustMove
        // is set.
        if(getSolidityBlock(x,y,z) <= 0){
            if(!scriptSpecialBlockManager.checkIfSpecialBlock(x,y,z)){
                destroyBlockSequence(x,y,z);
            }
            scriptCharacterController.movementPlayer(direction, side, leftOrRight);
            scriptCharacterController.hasJustMove = true;
        }else{
            // Blocks for which checkIfVoidite returns true are left untinted.
            if(!scriptSpecialBlockManager.checkIfVoidite(x,y,z)){
                visualFeedbackBreakingblock(x,y,z);
            }
        }
    }


}
