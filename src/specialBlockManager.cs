/*
 * Applies special-block effects in a pillar grid and drops loose blocks under gravity, as a
 * singleton set in Awake. checkIfSpecialBlock checks the block at a cell against several type ids
 * in a fixed order. The first match runs its effect in the plane facing the camera: a row clear, a
 * 3x3 material change, or the removal of up to three random neighbours. Each removal destroys the
 * GameObject, marks the cell absent, grants the reward and refreshes the resource display.
 * manageGravityGravel starts a fall when gravel or a boulder sits above a cell; fallCoroutineBlock
 * animates it, then shifts the player sideways or cuts the timer.
 */
using System.Collections;
using System;
using UnityEngine;

public class specialBlockManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so other scripts can read it from their Start onward.
    /// </summary>
    public static specialBlockManager Instance { get; private set; }
    /// <summary>
    /// Shared random source for the elecrystal picks. It is created once in Start, so repeated
    /// effects draw from one sequence.
    /// </summary>
    private System.Random rnd;

    /// <summary>
    /// These references come from the other components' static Instance properties in Start. Unity
    /// runs Awake on scene objects before any Start, so singletons that set Instance in Awake are
    /// already assigned here.
    /// </summary>
    private characterController scriptCharacterController;
    private pillarCreation scriptPillarCreation;
    private moveFromPillar scriptCamera;
    private GameObject pivotCamera;
    private timerScript scriptTimerScript;
    private blockManager scriptBlockManager;
    private printRessourcesManager scriptPrintRessourcesManager;

    /// <summary>
    /// True from the first frame of fallCoroutineBlock until its sideways shift or timer cut is
    /// done, and false again afterwards.
    /// </summary>
    public bool isFalling;



    // Start is called before the first frame update
    void Start()
    {
        rnd = new System.Random();
        scriptCharacterController = characterController.Instance;
        scriptPillarCreation = pillarCreation.Instance;
        scriptCamera = moveFromPillar.Instance;
        scriptBlockManager = blockManager.Instance;
        // GameObject.Find returns null when no active object has this name, and the fall coroutine
        // would then fail when it moves the pivot.
        pivotCamera = GameObject.Find("pivot camera");
        scriptTimerScript = timerScript.Instance;
        scriptPrintRessourcesManager = printRessourcesManager.Instance;
        isFalling=false;

    }
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns true when an effect ran. Because of the else-if chain, a cell gets at most one
    /// effect, and tetromino is tested first. The face comes from the camera script at call time,
    /// so the same cell acts along x or z depending on the view.
    /// </summary>
    public bool checkIfSpecialBlock(int x, int y, int z)
    {
        bool aux = false;

        if (checkIfTetromino(x, y, z))
        {

            applyTetrominoEffect(y, scriptCamera.m_actualFace);
            aux = true;
        }
        else if (checkIfMossblock(x, y, z))
        {
            applyMossblockEffet(x, y, z, scriptCamera.m_actualFace);
            aux = true;


        }else if (checkIfElecrystal(x, y, z))
        {
            applyElecrystalEffet(x, y, z, scriptCamera.m_actualFace);
            aux = true;
        }

        return aux;
    }



    //********Debut Block Tetromino********
    private bool checkIfTetromino(int x, int y, int z)
    {
        bool aux = false;
        // The presence check comes before the type check. Without it, a cleared cell whose entry
        // still holds an old type id would match again.
        if (scriptBlockManager.getIfPresent(x, y, z) == 1 && scriptPillarCreation.pillarPrincipal[x, y, z].blockTypeId == 16)
        {
            aux = true;
        }

        return aux;
    }
    
    /// <summary>
    /// Public because other scripts can use it too. Every area effect in this class skips cells
    /// that pass this test, so such blocks survive row clears, moss conversion and elecrystal hits.
    /// </summary>
    public bool checkIfVoidite(int x, int y, int z)
    {
        bool aux = false;
        if (scriptBlockManager.getIfPresent(x, y, z) == 1 && scriptPillarCreation.pillarPrincipal[x, y, z].blockTypeId == 5)
        {
            aux = true;
        }

        return aux;
    }


    /// <summary>
    /// Clears the whole row at height y on the outer layer facing the camera. Face 0 uses z 0, face
    /// 1 the last x, face 2 the last z, and face 3 x 0. Any other face value does nothing.
    /// </summary>
    private void applyTetrominoEffect(int y, int face)
    {
        switch (face)
        {
            case 0:
                destroyLineBlockAxisX(y, 0);
                break;
            case 1:
                destroyLineBlockAxisZ(y, scriptPillarCreation.m_largeurPillier - 1);
                break;
            case 2:
                destroyLineBlockAxisX(y, scriptPillarCreation.m_largeurPillier - 1);

                break;
            case 3:
                destroyLineBlockAxisZ(y,0 );
                break;
        }
    }

    /// <summary>
    /// Every x along the row is destroyed, rewarded and refreshed in the display, voidite aside.
    /// </summary>
    private void destroyLineBlockAxisX(int y, int z)
    {

        for (int x = 0; x < scriptPillarCreation.m_largeurPillier; x++)
        {
            if (!checkIfVoidite(x, y, z))
            {
                Destroy(scriptPillarCreation.pillarPrincipal[x, y, z].block);

                scriptBlockManager.setIsPresentFalse(x, y, z);
                scriptBlockManager.getReward(x, y,z);
                scriptPrintRessourcesManager.printRessources();
            }
        }
    }


    /// <summary>
    /// The z-axis version of destroyLineBlockAxisX. It walks every z at a fixed x and height, and
    /// the resource display is refreshed after each removed block rather than once per row.
    /// </summary>
    private void destroyLineBlockAxisZ(int y, int x)
    {

        for (int z = 0; z < scriptPillarCreation.m_largeurPillier; z++)
        {
            if (!checkIfVoidite(x, y, z))
            {

                Destroy(scriptPillarCreation.pillarPrincipal[x, y, z].block);

                scriptBlockManager.setIsPresentFalse(x, y, z);
                scriptBlockManager.getReward(x, y,z);
                scriptPrintRessourcesManager.printRessources();
            }
        }
    }

    //********FIN BLOCK TETROMINO********



    //********Debut Block mossBlock********

    private bool checkIfMossblock(int x, int y, int z)
    {
        bool aux = false;
        if (scriptBlockManager.getIfPresent(x, y, z) == 1 && scriptPillarCreation.pillarPrincipal[x, y, z].blockTypeId == 14)
        {
            aux = true;
        }

        return aux;
    }
    /// <summary>
    /// Faces 0 and 2 work in the x–y plane at the clicked z, and faces 1 and 3 in the z–y plane at
    /// the clicked x. Any other face value leaves the grid unchanged.
    /// </summary>
    private void applyMossblockEffet(int x, int y, int z, int face)
    {
        switch (face)
        {
            case 0:
                transformIntoMossblockAxisX(x, y, z);
                break;
            case 1:
                transformIntoMossblockAxisZ(x, y, z);
                break;
            case 2:
                transformIntoMossblockAxisX(x, y, z);
                break;
            case 3:
                transformIntoMossblockAxisZ(x, y, z);

                break;
        }
    }

    /// <summary>
    /// Visits the 3x3 square centred on the cell with offsets from -1 to 1 in y (i) and x (v). The
    /// centre cell is included, so it also receives material 17 before its GameObject is destroyed.
    /// </summary>
    private void transformIntoMossblockAxisX(int x, int y, int z)
    {

        for (int i = -1; i <= 1; i++)
        {
            for (int v = -1; v <= 1; v++)
            {
                if (scriptBlockManager.getIfPresent(x + v, y + i, z) == 1 && !checkIfVoidite(x + v, y + i, z))
                {
                    // applyMaterial returns the updated grid entry, and that return value is
                    // stored back into the array. Without the assignment the change might be lost
                    // if the entry is a value type.
                    scriptPillarCreation.pillarPrincipal[x + v, y + i, z] = scriptPillarCreation.applyMaterial(scriptPillarCreation.pillarPrincipal[x + v, y + i, z], 17);
                }
                    
            }
        }

        // Only the centre's GameObject is destroyed here. Unlike the row and elecrystal removals,
        // no setIsPresentFalse or reward call follows.
        Destroy(scriptPillarCreation.pillarPrincipal[x, y, z].block);
    }



    /// <summary>
    /// Same 3x3 pass as the x version, but the horizontal offset v is applied to z with x fixed.
    /// </summary>
    private void transformIntoMossblockAxisZ(int x, int y, int z)
    {
        for (int i = -1; i <= 1; i++)
        {
            for (int v = -1; v <= 1; v++)
            {
                if (scriptBlockManager.getIfPresent(x, y + i, z + v) == 1 && !checkIfVoidite(x, y + i, z + v))
                {
                    scriptPillarCreation.pillarPrincipal[x, y + i, z + v] = scriptPillarCreation.applyMaterial(scriptPillarCreation.pillarPrincipal[x, y + i, z + v], 17);
                }

            }
        }
        Destroy(scriptPillarCreation.pillarPrincipal[x, y, z].block);
    }

    //********FIN BLOCK mossBlock********



    //********Debut Block Elecrystal********
    private bool checkIfElecrystal(int x, int y, int z)
    {
        bool aux = false;
        if (scriptBlockManager.getIfPresent(x, y, z) == 1 && scriptPillarCreation.pillarPrincipal[x, y, z].blockTypeId == 13)
        {
            aux = true;
        }

        return aux;
    }
    /// <summary>
    /// Chooses the plane the same way as applyMossblockEffet: x–y for faces 0 and 2, z–y for faces
    /// 1 and 3.
    /// </summary>
    private void applyElecrystalEffet(int x, int y, int z, int face)
    {
        switch (face)
        {
            case 0:
                destroyBlockFromElecrystalAxisX(x, y, z);
                break;
            case 1:
                destroyBlockFromElecrystalAxisZ(x, y, z);
                break;
            case 2:
                destroyBlockFromElecrystalAxisX(x, y, z);
                break;
            case 3:
                destroyBlockFromElecrystalAxisZ(x, y, z);
                break;
        }
    }

    /// <summary>
    /// Collects the eligible neighbours in the 3x3 square, then destroys up to three of them at
    /// random, and finally destroys the elecrystal's own GameObject.
    /// </summary>
    private void destroyBlockFromElecrystalAxisX(int x, int y, int z)
    {
        // Starts as nine -1 entries. Eligible neighbour indices are packed at the front, so the
        // first -1 marks the end of the list.
        int[] arrayBlock = createArrayForSquare();
        int indexArray = 0;
        int count = 0;
        int index;
        int result = 0;
        int max=3;
        bool isOk;



        // count runs 0 to 8 in row-major order, (i+1)*3 + (v+1). For example i = -1, v = 1 gives
        // 2, which the switch below maps to (x+1, y-1, z).
        for (int i = -1; i <= 1; i++)
        {
            for (int v = -1; v <= 1; v++)
            {
                if (scriptBlockManager.getIfPresent(x + v, y + i, z) == 1 && !checkIfVoidite(x + v, y + i, z))
                {
                    // The centre (index 4) is never stored. At most eight entries are filled, so
                    // array slot 8 stays -1 and getSizeArrayblock always stops inside the array.
                    if (!(v == 0 && i == 0))
                    {
                        arrayBlock[indexArray] = count;
                        indexArray++;
                    }

                }
                // Incremented for every offset, present or not, so each index keeps its fixed
                // position in the square even when cells are missing.
                count++;

            }
        }

        // With fewer than three eligible neighbours, all of them are taken. For example, two
        // neighbours give max 2, and zero neighbours skip the loop entirely.
        int sizeArrayblock=getSizeArrayblock(arrayBlock);
        if(sizeArrayblock < 3)
        {
            max = sizeArrayblock;
        }
        for (int j = 0; j < max; j++)
        {
            isOk = false;

            do
            {
                // Draws among the filled slots only. A slot already used is set to -1, so the loop
                // retries until it hits an unused one. Each pick has at least one unused slot left
                // because max never exceeds the count.
                index = rnd.Next(0, sizeArrayblock);

                if (arrayBlock[index] != -1)
                {
                    result = arrayBlock[index];
                    arrayBlock[index] = -1;
                    isOk = true;
                }

            } while (!isOk);


            // Each case turns the stored index back into a cell by undoing the row-major encoding:
            // index / 3 - 1 is the y offset and index % 3 - 1 the x offset.
            switch (result)
            {
                case 0:
                    Destroy(scriptPillarCreation.pillarPrincipal[x - 1, y - 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x - 1, y - 1, z);
                    scriptBlockManager.getReward(x-1, y-1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 1:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y - 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x, y - 1, z);
                    scriptBlockManager.getReward(x, y-1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 2:
                    Destroy(scriptPillarCreation.pillarPrincipal[x + 1, y - 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x + 1, y - 1, z);
                    scriptBlockManager.getReward(x+1, y-1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 3:
                    Destroy(scriptPillarCreation.pillarPrincipal[x - 1, y, z].block);
                    scriptBlockManager.setIsPresentFalse(x - 1, y, z);
                    scriptBlockManager.getReward(x-1, y, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 4:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y, z].block);
                    scriptBlockManager.setIsPresentFalse(x, y, z);
                    scriptBlockManager.getReward(x, y, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 5:
                    Destroy(scriptPillarCreation.pillarPrincipal[x + 1, y, z].block);
                    scriptBlockManager.setIsPresentFalse(x + 1, y, z);
                    scriptBlockManager.getReward(x+1, y, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 6:
                    Destroy(scriptPillarCreation.pillarPrincipal[x - 1, y + 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x - 1, y + 1, z);
                    scriptBlockManager.getReward(x-1, y+1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 7:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y + 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x, y + 1, z);
                    scriptBlockManager.getReward(x, y+1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 8:
                    Destroy(scriptPillarCreation.pillarPrincipal[x + 1, y + 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x + 1, y + 1, z);
                    scriptBlockManager.getReward(x+1, y+1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;

            }
        }
        // The elecrystal's own object is removed after its neighbours. Its presence flag and
        // reward are not touched here.
        Destroy(scriptPillarCreation.pillarPrincipal[x, y,z].block);


    }




    /// <summary>
    /// Mirror of destroyBlockFromElecrystalAxisX in the z–y plane. The horizontal offset goes to z
    /// and x stays fixed.
    /// </summary>
    private void destroyBlockFromElecrystalAxisZ(int x, int y, int z)
    {
        int[] arrayBlock = createArrayForSquare();
        int indexArray = 0;
        int count = 0;
        int index;
        int result = 0;
        int max=3;
        bool isOk;



        // Same encoding as the x version, (i+1)*3 + (v+1), with v now the z offset. For example,
        // index 6 decodes to (x, y+1, z-1).
        for (int i = -1; i <= 1; i++)
        {
            for (int v = -1; v <= 1; v++)
            {

                if (scriptBlockManager.getIfPresent(x, y + i, z + v) == 1 && !checkIfVoidite(x, y + i, z + v))
                {
                    if (!(v == 0 && i == 0))
                    {
                        arrayBlock[indexArray] = count;
                        indexArray++;
                    }

                }
                count++;

            }
        }

        // max is capped at the number of eligible neighbours, as in the x version.
        int sizeArrayblock = getSizeArrayblock(arrayBlock);
        if(sizeArrayblock < 3)
        {
            max = sizeArrayblock;
        }

        for (int j = 0; j < max; j++)
        {
            isOk = false;

            do
            {
                index = rnd.Next(0, sizeArrayblock);

                if (arrayBlock[index] != -1)
                {
                    result = arrayBlock[index];
                    arrayBlock[index] = -1;
                    isOk = true;
                }

            } while (!isOk);


            // The decoding matches the encoding above: index / 3 - 1 is the y offset and index % 3
            // - 1 the z offset.
            switch (result)
            {
                case 0:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y - 1, z - 1].block);
                    scriptBlockManager.setIsPresentFalse(x, y - 1, z - 1);
                    scriptBlockManager.getReward(x, y-1, z-1);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 1:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y - 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x, y - 1, z);
                    scriptBlockManager.getReward(x, y-1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 2:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y - 1, z + 1].block);
                    scriptBlockManager.setIsPresentFalse(x, y - 1, z + 1);
                    scriptBlockManager.getReward(x, y-1, z+1);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 3:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y, z - 1].block);
                    scriptBlockManager.setIsPresentFalse(x, y, z - 1);
                    scriptBlockManager.getReward(x, y, z-1);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 4:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y, z].block);
                    scriptBlockManager.setIsPresentFalse(x, y, z);
                    scriptBlockManager.getReward(x, y, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 5:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y, z + 1].block);
                    scriptBlockManager.setIsPresentFalse(x, y, z + 1);
                    scriptBlockManager.getReward(x, y, z+1);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 6:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y + 1, z - 1].block);
                    scriptBlockManager.setIsPresentFalse(x, y + 1, z - 1);
                    scriptBlockManager.getReward(x, y+1, z-1);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 7:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y + 1, z].block);
                    scriptBlockManager.setIsPresentFalse(x, y + 1, z);
                    scriptBlockManager.getReward(x, y+1, z);
                    scriptPrintRessourcesManager.printRessources();
                    break;
                case 8:
                    Destroy(scriptPillarCreation.pillarPrincipal[x, y + 1, z + 1].block);
                    scriptBlockManager.setIsPresentFalse(x, y + 1, z + 1);
                    scriptBlockManager.getReward(x, y+1, z+1);
                    scriptPrintRessourcesManager.printRessources();
                    break;

            }
        }
        Destroy(scriptPillarCreation.pillarPrincipal[x, y,z].block);


    }

    //********FIN des blocks elecrystal********

    private int getSizeArrayblock(int[] array)
    {
        // Counts the packed entries before the first -1. It relies on createArrayForSquare filling
        // with -1 and on the collectors writing from index 0 upward.
        int aux= 0;
        while (array[aux] != -1)
        {
            aux++;
        }
        return aux;

    }
    private int[] createArrayForSquare()
    {
        // Nine slots cover the 3x3 square. The -1 fill is the empty marker that getSizeArrayblock
        // and the random picks test for.
        int[] array = new int[9];
        for (int i = 0; i < 9; i++)
        {
            array[i] = -1;
        }
        return array;
    }




    /// <summary>
    /// Animates a fallen block down by sizeFallBlock cells, waits, then checks where it landed. If
    /// there is no boulder under the block, the player moves one cell sideways along the face axis.
    /// If the boulder is there or both sides are blocked, timeRemaining is set to 0.01.
    /// </summary>
    public IEnumerator fallCoroutineBlock(pillarCreation.pillarBlock blockActual, int side, int leftOrRight, bool XorZ, int sizeFallBlock)
    {
        isFalling=true;
        // The camera pivot step below uses the block size, so the pivot lands on whole-cell
        // multiples of playerCoordinate.
        int TailleDeplacement = scriptPillarCreation.m_sizeblock;

        float startTime = Time.time;

        // The duration grows with the fall distance. For example, a fall delay of 0.2 and a size
        // of 2 give an animation of 0.4 seconds.
        while (Time.time < startTime + scriptCharacterController.m_fallDelay*sizeFallBlock)
        {

            // timeFrac runs from 0 toward 1. Mathf.Lerp clamps it, so posY never exceeds the full
            // drop of m_sizeblock * sizeFallBlock.
            float timeFrac = (Time.time - startTime) / (scriptCharacterController.m_fallDelay * sizeFallBlock);

            float posY = Mathf.Lerp(0, (scriptPillarCreation.m_sizeblock * sizeFallBlock), timeFrac);
            // The block is placed relative to its stored coordinate each frame, not moved from its
            // last position, so frame rate does not add up errors.
            blockActual.block.transform.position = new Vector3(blockActual.coordinate.x, blockActual.coordinate.y - posY, blockActual.coordinate.z);
            yield return null;

        }
        // The final frame usually stops short of the full drop, so y is snapped with Mathf.Floor
        // while x and z are reset to the stored coordinate.
        blockActual.block.transform.position = new Vector3(blockActual.coordinate.x, Mathf.Floor(blockActual.block.transform.position.y), blockActual.coordinate.z);
        // WaitForSecondsRealtime ignores Time.timeScale, so this pause still runs when game time
        // is scaled or paused.
        yield return new WaitForSecondsRealtime(scriptCharacterController.m_fallDelay);

        // Checks the cell sizeFallBlock below the block's integer coordinate, which is where the
        // block comes to rest.
        if (!getIfIsBoulder(blockActual.coordinateInt.x, blockActual.coordinateInt.y - sizeFallBlock, blockActual.coordinateInt.z))
        {
            // Faces 0 and 2 shift the player along x, and faces 1 and 3 along z. The positive side
            // is tried first and the negative side only if the positive cell is occupied.
            switch (scriptCamera.m_actualFace)
            {
                
                case 0:
                    
                    
                    // getIfPresent returning 0 means the cell beside the player is free, so the
                    // player can step aside from the falling block.
                    if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x+1,scriptCharacterController.playerCoordinate.y,scriptCharacterController.playerCoordinate.z)==0)
                    {
                        
                        // The pivot is set from the old coordinate plus one step before the
                        // coordinate is incremented. For example, x = 3 with size s puts the pivot
                        // at 4s, and x then becomes 4.
                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement + TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement);
                        scriptCharacterController.playerCoordinate.x++;
                        scriptCharacterController.edgePosition++;
                        break;
                    }
                    else if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x - 1, scriptCharacterController.playerCoordinate.y, scriptCharacterController.playerCoordinate.z) == 0)
                    {
          
                        

                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement - TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement);
                        scriptCharacterController.playerCoordinate.x--;
                        scriptCharacterController.edgePosition--;
                        break;
                    }
                    else
                    {
                        // Neither side is free, so the remaining time is cut to 0.01 and the timer
                        // script ends the round on its next updates.
                        scriptTimerScript.timeRemaining = 0.01f;
                        break;
                    }

                case 1:

                    if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x, scriptCharacterController.playerCoordinate.y, scriptCharacterController.playerCoordinate.z + 1) == 0)
                    {

                        

                        // Same step as face 0, applied to z: the pivot moves one block size along
                        // z before the z coordinate is incremented.
                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement + TailleDeplacement);

                        scriptCharacterController.playerCoordinate.z++;
                        scriptCharacterController.edgePosition++;
                        break;
                    }
                    else if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x, scriptCharacterController.playerCoordinate.y, scriptCharacterController.playerCoordinate.z - 1) == 0)
                    {

                        

                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement - TailleDeplacement);

                        scriptCharacterController.playerCoordinate.z--;
                        scriptCharacterController.edgePosition--;
                        break;
                    }
                    else
                    {
                        scriptTimerScript.timeRemaining = 0.01f;
                        break;
                    }

                // Face 2 moves along x like face 0, but edgePosition changes in the opposite
                // direction: a +x step decrements it.
                case 2:

                    if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x + 1, scriptCharacterController.playerCoordinate.y, scriptCharacterController.playerCoordinate.z) == 0)
                    {

           
                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement + TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement);
                        scriptCharacterController.playerCoordinate.x++;
                        scriptCharacterController.edgePosition--;
                        break;
                    }
                    else if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x - 1, scriptCharacterController.playerCoordinate.y, scriptCharacterController.playerCoordinate.z) == 0)
                    {

                        

                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement - TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement);
                        scriptCharacterController.playerCoordinate.x--;
                        scriptCharacterController.edgePosition++;
                        break;
                    }
                    else
                    {
                        scriptTimerScript.timeRemaining = 0.01f;
                        break;
                    }

                // Face 3 moves along z like face 1, with edgePosition again reversed: a +z step
                // decrements it.
                case 3:

                    if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x, scriptCharacterController.playerCoordinate.y, scriptCharacterController.playerCoordinate.z + 1) == 0)
                    {


                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement + TailleDeplacement);

                        scriptCharacterController.playerCoordinate.z++;
                        scriptCharacterController.edgePosition--;
                        break;
                    }
                    else if (scriptBlockManager.getIfPresent(scriptCharacterController.playerCoordinate.x, scriptCharacterController.playerCoordinate.y, scriptCharacterController.playerCoordinate.z - 1) == 0)
                    {



                        pivotCamera.transform.position = new Vector3(scriptCharacterController.playerCoordinate.x * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.y * TailleDeplacement,
                        scriptCharacterController.playerCoordinate.z * TailleDeplacement - TailleDeplacement);

                        scriptCharacterController.playerCoordinate.z--;
                        scriptCharacterController.edgePosition++;
                        break;
                    }
                    else
                    {
                        scriptTimerScript.timeRemaining = 0.01f;

                        break;
                    }
                default:
           
                    break;
            }
        }
        else
        {
            // A boulder under the landing cell gets the same result as a blocked player: the timer
            // is cut to 0.01.
            scriptTimerScript.timeRemaining = 0.01f;
            
        }
        // The flag is cleared only when the coroutine reaches its end. If the coroutine is stopped
        // early, isFalling stays true.
        isFalling=false;

    }


    /// <summary>
    /// Presence is checked before the type id, as in the other type tests, so empty cells never
    /// count as boulders.
    /// </summary>
    private bool getIfIsBoulder(int x, int y, int z)
    {
        bool aux = false;
        if (scriptBlockManager.getIfPresent(x, y, z) == 1 && scriptPillarCreation.pillarPrincipal[x, y, z].blockTypeId == 15)
        {
            aux = true;
        }

        return aux;
    }

    private bool getIfIsGravel(int x, int y, int z)
    {
        bool aux = false;
        if (scriptBlockManager.getIfPresent(x, y, z) == 1 && scriptPillarCreation.pillarPrincipal[x, y, z].blockTypeId == 3)
        {
            aux = true;
        }

        return aux;
    }

    /// <summary>
    /// Returns true when gravel or a boulder is directly above (x, y, z) and a fall was started.
    /// The caller passes side, leftORight and XorZ along to the coroutine unchanged.
    /// </summary>
    public bool manageGravityGravel(int x, int y, int z, int side, int leftORight, bool XorZ, bool isMoveUp)
    {
        bool aux = false;

        if (getIfIsGravel(x, y + 1, z) || getIfIsBoulder(x, y + 1, z))
        {
            aux = true;
            // When isMoveUp is set, the block drops two cells to y-1; otherwise it drops one cell
            // into y. For example, with y = 5 it lands at 4 or 5 respectively.
            if (isMoveUp)
            {
                lancementChuteBloc(x, y, z, y - 1, 2, side, leftORight, XorZ);
            }
            else
            {
                lancementChuteBloc(x, y, z, y, 1, side, leftORight, XorZ);
            }
        }

        return aux;
    }

    /// <summary>
    /// Moves the grid entry at y+1 down to yPositionActuelle and starts the animation that matches
    /// the move.
    /// </summary>
    private void lancementChuteBloc(int x, int y, int z, int yPositionActuelle, int sizefall, int side, int leftORight, bool XorZ)
    {
        // Checks presence again because manageGravityGravel's type tests and this call are
        // separate. Nothing is started for an empty cell.
        if (scriptBlockManager.getIfPresent(x, y + 1, z) == 1)
        {
            // StartCoroutine runs the coroutine up to its first yield before returning, so the
            // first animation frame uses the entry as it was before the move below.
            StartCoroutine(fallCoroutineBlock( scriptPillarCreation.pillarPrincipal[x, y + 1, z], side, leftORight, XorZ, sizefall));
            scriptPillarCreation.pillarPrincipal[x, yPositionActuelle, z] = scriptPillarCreation.pillarPrincipal[x, y + 1, z];
            // The new coordinate is the [x, y, z] entry's coordinate minus one block. For a
            // one-cell fall that entry is the moved block itself, so it lands one level lower. For
            // a two-cell fall it is the cell at y, so the result is the y-1 level.
            scriptPillarCreation.pillarPrincipal[x, yPositionActuelle, z].coordinate = new Vector3(scriptPillarCreation.pillarPrincipal[x, y, z].coordinate.x, scriptPillarCreation.pillarPrincipal[x, y, z].coordinate.y - scriptPillarCreation.m_sizeblock, scriptPillarCreation.pillarPrincipal[x, y, z].coordinate.z);

            // The old cell is marked not present so presence checks treat it as empty once the
            // block has moved down.
            scriptPillarCreation.pillarPrincipal[x, y + 1, z].is_present = false;
        }
        
    }
}
