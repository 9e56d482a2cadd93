/*
 * Builds the minable pillar from a level text file and keeps it as the pillarPrincipal grid that
 * blockManager reads and changes. Start loads the resource named by keepLevelScript.level and
 * walks every cell index, creating a scaled cube only on the outer ring of each layer, giving it a
 * type, material and solidity from the next number in the file and placing it by its grid indices.
 * One large cube fills the hollow interior, and the top corner block at (0, top, 0) is removed.
 * pillarRecreation rebuilds everything by recalculating life and reloading the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering;
using System;
using UnityEngine.SceneManagement;

public class pillarCreation : MonoBehaviour
{
    /// <summary>
    /// Layer count: the grid's y dimension and the pillar's height in blocks.
    /// </summary>
    [SerializeField] public int m_nombreEtage;
    /// <summary>
    /// Width in blocks, used for both the x and z dimensions of the grid.
    /// </summary>
    [SerializeField] public int m_largeurPillier;
    /// <summary>
    /// Edge length of one cube in world units; grid index times this value gives a block's
    /// position.
    /// </summary>
    [SerializeField] public int m_sizeblock;
    public Material pillar;
    public materialManager materialManager;
    public characterInitialization scriptCharacterInitialization;
    public timerScript scriptTimerScript;
    public characterController scriptCharacterController;
    public dataManager scriptDataManager;
    public lifeManager scriptLifeManager;
    public levelManager scriptLevelManager;
    private keepLevelScript scriptKeepLevelScript;

    #region PillarBlock
    /// <summary>
    /// Integer grid indices of a block: x column, y layer, z line.
    /// </summary>
    public struct coordinateIntBlock{
        public int x;
        public int y;
        public int z;
    }
    /// <summary>
    /// One grid cell. Fields can be changed in place through pillarPrincipal[x, y, z].field, but a
    /// copy held in a local or passed by value is detached, which is why applyMaterial returns the
    /// block to be stored back.
    /// </summary>
    public struct pillarBlock{ 
        
        //Basic informations about a block
        public GameObject block;
        /// <summary>
        /// Index from the full walk over width*width*layers cells, which the position helpers
        /// decode back into column, layer and line.
        /// </summary>
        public int idCreation;
        /// <summary>
        /// Creation order among border blocks only, and also the index of the file entry that set
        /// the type.
        /// </summary>
        public int id;
        /// <summary>
        /// Type code from the level file; blockManager treats 6 to 10 as ores.
        /// </summary>
        public int blockTypeId;
        /// <summary>
        /// Remaining hit points; blockManager subtracts damage and destroys the block at zero or
        /// less.
        /// </summary>
        public float solidity;

        //Information about the newly created block
        public Vector3 coordinate;
        public coordinateIntBlock coordinateInt;

        /// <summary>
        /// False for every cell without a block, for the top corner removed at build time, and for
        /// blocks blockManager has mined.
        /// </summary>
        public bool is_present;
    }
    #endregion

    /// <summary>
    /// Indexed [column, layer, line] and sized [width, layers, width]; interior cells keep default
    /// values with a null block.
    /// </summary>
    public pillarBlock[, ,] pillarPrincipal;
    private GameObject pillarCentral;

    public static pillarCreation Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Singleton lookups happen in Start so Awake has already assigned them; the grid is then built
    /// at once from the chosen level.
    /// </summary>
    void Start(){
        this.materialManager = materialManager.Instance;
        scriptCharacterInitialization = characterInitialization.Instance;
        scriptTimerScript = timerScript.Instance;
        scriptCharacterController = characterController.Instance;
        scriptDataManager = dataManager.Instance;
        scriptLifeManager = lifeManager.Instance;
        scriptLevelManager = levelManager.Instance;
        scriptKeepLevelScript = keepLevelScript.Instance;
        pillarPrincipal = pillarCreationfunction(scriptKeepLevelScript.level);
    }

    public void debugMoi(){
        print("Bordel encore ?");
    }

    #region MonobeaviourFunction :

    #region Creation for the pillar and the block
    public pillarBlock[,,] pillarCreationfunction(string level)
    {
        //gestion du fichier texte
        int cpt = 0;
        int id = 0;
        // The level is read from Resources/LD as integer type codes separated by '|' or newlines,
        // one per border block in creation order. If no such resource exists, txt is null and the
        // next line throws.
        TextAsset txt=Resources.Load("LD/"+ level) as TextAsset;
        string content=txt.text;
        string[] s=content.Split(new char[]{'|', '\n'});


        // Moves the non-blank entries to the front of the same array. Entries after cpt are left
        // over from before.
        foreach (string i in s){
            if (!string.IsNullOrWhiteSpace(i)){
                s[cpt] = i;
                cpt++;
            }
        }
        
        // Only border cells are filled below; the rest keep a null block and is_present false.
        pillarBlock[,,] pillar = new pillarBlock[m_largeurPillier,m_nombreEtage,m_largeurPillier];
        for (int cpt2 = 0; cpt2<m_largeurPillier*m_largeurPillier*m_nombreEtage; cpt2++)
        {
            if (getActualColumnFromId(cpt2) == 0 ||
                 getActualColumnFromId(cpt2) == m_largeurPillier - 1 ||
                getActualLineFromId(cpt2) == 0 ||
                 getActualLineFromId(cpt2) == m_largeurPillier - 1)
            {
                
                coordinateIntBlock actualCoordinateBlock;
                
                actualCoordinateBlock.x = getActualColumnFromId(cpt2);
                actualCoordinateBlock.y = getActualLayerFromId(cpt2);
                actualCoordinateBlock.z = getActualLineFromId(cpt2);
                
                // The cube must exist before applyMaterial reads its Renderer, and idCreation must
                // be stored before calculateCoordinateBlock, which derives the position from it.
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].coordinateInt = actualCoordinateBlock;
                
                // id counts placed blocks only, so the nth border block reads the nth non-blank
                // file entry. A non-integer entry makes Int32.Parse throw FormatException,
                // surrounding whitespace such as a trailing carriage return is accepted, and fewer
                // entries than border blocks throws IndexOutOfRangeException.
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].id = id;

                //Make the block appear by creating a gameObject
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].block = GameObject.CreatePrimitive(PrimitiveType.Cube);

                //Applying a material
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z] = applyMaterial(pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z], Int32.Parse(s[id]));
                
                //Changing the default size of the block
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].block.transform.localScale = new Vector3(m_sizeblock, m_sizeblock, m_sizeblock);
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].block.name = "Cube " + id;
                // Incremented after the name is set, so the name and the file entry share the same
                // number, e.g. the first block is "Cube 0" and reads s[0].
                id++;
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].is_present = true;

                //Saving the original GameObject's id in the main board array
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].idCreation = cpt2;

                //Saving the current GameObject's coordinate
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].coordinate = calculateCoordinateBlock(pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z]);

                //Displaying the block at the right place
                pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].block.transform.position = pillar[actualCoordinateBlock.x, actualCoordinateBlock.y, actualCoordinateBlock.z].coordinate;
            }
            
        }


        pillarCentral = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // Spans the inner width - 2 blocks on x and z and the full height; with width 4 and size 1
        // it measures 2 by layers by 2.
        pillarCentral.transform.localScale = new Vector3(m_largeurPillier*m_sizeblock-2*m_sizeblock, m_nombreEtage*m_sizeblock, m_largeurPillier*m_sizeblock-2*m_sizeblock);
        // Centred on the grid: block centres run from 0 to (width - 1) * size, so the midpoint is
        // width*size/2 - size/2, which is 1.5 for width 4 and size 1; the vertical centre follows
        // the same rule.
        pillarCentral.transform.position = new Vector3(m_largeurPillier*(m_sizeblock)/2f-(m_sizeblock/2f), m_nombreEtage*m_sizeblock/2f-(m_sizeblock/2f), m_largeurPillier*(m_sizeblock)/2f-(m_sizeblock/2f));
        pillarCentral.GetComponent<Renderer>().material = this.pillar;

        //Detruire le bloc ou est le sabre
        Destroy(pillar[0,m_nombreEtage-1,0].block);  
        // The flag is cleared too because Unity's Destroy takes effect only at the end of the
        // frame, and getIfPresent checks this flag as well as the reference.
        pillar[0,m_nombreEtage-1,0].is_present = false;  


        return pillar;
    }

    /// <summary>
    /// calculateLife runs before the scene reload; reloading recreates the scene's objects, so
    /// Start runs again and builds a fresh grid.
    /// </summary>
    public void pillarRecreation()
    {
        scriptLifeManager.calculateLife();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Takes the block by value and returns the changed copy, which the caller must store. Codes 0
    /// to 17 set the type id to the code, pick the matching material and set solidity (1 basic, 3
    /// dirt and gravel, 20 obsidian, 2e18 voidite, 5 for the rest); any other code leaves type id
    /// and solidity at 0 and the cube's default material. blockManager.getOriginalSolidityBlock
    /// repeats these solidity values for its tint ratio.
    /// </summary>
    public pillarBlock applyMaterial(pillarBlock pillarBlock, int material){
        switch(material) 
        {
            case 0: //basic
                pillarBlock.blockTypeId = 0;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.basic;
                pillarBlock.solidity = 1;
                break;
            case 1:
                pillarBlock.blockTypeId = 1;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.dirt;
                pillarBlock.solidity = 3;
                break;
            case 2:
                pillarBlock.blockTypeId = 2;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.stone;
                pillarBlock.solidity = 5;
                break;
            case 3:
                pillarBlock.blockTypeId = 3;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.gravel;
                pillarBlock.solidity = 3;
                break;
            case 4:
                pillarBlock.blockTypeId = 4;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.obsidian;
                pillarBlock.solidity = 20;
                break;
            case 5:
                pillarBlock.blockTypeId = 5;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.voidite;
                // A value far beyond ordinary damage, so this type does not reach zero in
                // practice.
                pillarBlock.solidity = 2e+18f;
                break;
            
            case 6:
                pillarBlock.blockTypeId = 6;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.stone_gold;
                pillarBlock.solidity = 5;
                break;
            case 7:
                pillarBlock.blockTypeId = 7;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.stone_ruby;
                pillarBlock.solidity = 5;
                break;
            case 8:
                pillarBlock.blockTypeId = 8;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.stone_emerald;
                pillarBlock.solidity = 5;
                break;
            case 9:
                pillarBlock.blockTypeId = 9;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.stone_diamond;
                pillarBlock.solidity = 5;
                break;
            case 10:
                pillarBlock.blockTypeId = 10;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.stone_rainbowite;
                pillarBlock.solidity = 5;
                break;
            case 11:
                pillarBlock.blockTypeId = 11;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.lavastone;
                pillarBlock.solidity = 5;
                break;
            case 12:
                pillarBlock.blockTypeId = 12;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.ice_cubs;
                pillarBlock.solidity = 5;
                break;
            case 13:
                pillarBlock.blockTypeId = 13;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.elecrystals;
                pillarBlock.solidity = 5;
                break;
            case 14:
                pillarBlock.blockTypeId = 14;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.mossblocks;
                pillarBlock.solidity = 5;
                break;
            case 15:
                pillarBlock.blockTypeId = 15;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.boulder;
                pillarBlock.solidity = 5;
                break;
            case 16:
                pillarBlock.blockTypeId = 16;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.tetromino;
                pillarBlock.solidity = 5;
                break;
            case 17:
                pillarBlock.blockTypeId = 17;
                pillarBlock.block.GetComponent<Renderer>().material = this.materialManager.mossblocks;
                pillarBlock.solidity = 5;
                break;
        }
        return pillarBlock;
    }
    #endregion




    /// <summary>
    /// World position is grid index times block size on each axis, so cubes sit edge to edge with
    /// the corner cube centred at the origin.
    /// </summary>
    private Vector3 calculateCoordinateBlock(pillarBlock actualBlock)
    {
        Vector3 coordinateBlock;
        
        coordinateBlock.x = getActualColumnFromId(actualBlock.idCreation)*m_sizeblock;
        coordinateBlock.y = getActualLayerFromId(actualBlock.idCreation)*m_sizeblock;
        coordinateBlock.z = getActualLineFromId(actualBlock.idCreation)*m_sizeblock;
        
        return coordinateBlock;
    }
    
    
    private int getActualColumnFromId(int id)
    {
        // Column is the index within its layer modulo the width. Example with width 4: id 23 is
        // layer 1, remainder 7, column 3.
        return (id - getActualLayerFromId(id) * (m_largeurPillier*m_largeurPillier)) % m_largeurPillier;
    }

    private int getActualLayerFromId(int id)
    {
        // Each layer holds width*width cells, so integer division gives the layer; with width 4,
        // ids 16 to 31 are layer 1.
        return id/(m_largeurPillier*m_largeurPillier);

    }

    private int getActualLineFromId(int id)
    {
        return (id - getActualLayerFromId(id)*(m_largeurPillier*m_largeurPillier))/m_largeurPillier;
    }
}
#endregion
