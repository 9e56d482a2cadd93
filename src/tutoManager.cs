/*
 * Shows tutorial panels as the player reaches set grid positions in the tutorial level. Update
 * checks characterController's playerCoordinate every frame against a fixed list of positions.
 * Each panel has its own flag, so it is shown at most once, and a close method only hides the
 * panel again without clearing the flag. Start caches characterController.Instance, which must be
 * set before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutoManager : MonoBehaviour
{
    //VARIABLE
    //SCRIPT
    characterController scriptCharacterController;

    //OBJECT
    public GameObject tutoDirt;
    public GameObject tutoRoche;
    public GameObject tutoMossBlock;
    public GameObject tutoObsi;
    public GameObject tutoGold;
    public GameObject tutoGravel;
    public GameObject tutoMinerai;
    public GameObject tutoElecrystal;
    public GameObject tutoBoulder;
    public GameObject tutoTetromino;
    public GameObject tutoIntro;
    public GameObject tutoCorner;
    public GameObject tutoEnd;
    public GameObject tutoVoidite;

    //BOOL
    bool tutoDirtBool=false;
    bool tutoRocheBool=false;
    bool tutoMossblockBool=false;
    bool tutoObsiBool=false;
    bool tutoGoldBool=false;
    bool tutoGravelBool=false;
    bool tutoMineraiBool=false;
    bool tutoelecrystalBool=false;
    bool tutoBoulderBool=false;
    bool tutoTetrominoBool=false;
    bool isTutoActive=false;
    bool tutoIntroBool=false;
    bool tutoCornerBool=false;
    bool tutoEndBool=false;
    bool tutoVoiditeBool=false;

    //METHODE UNITY
    void Start()
    {
        //SCRIPT
        scriptCharacterController=characterController.Instance;
        
    }

    /// <summary>
    /// The check runs every frame, so a panel appears on the first frame the player stands on its
    /// position.
    /// </summary>
    void Update()
    {
        // The branches form an else-if chain, so at most one panel opens per frame; since every
        // position is distinct, each branch can still fire on its own frame. A branch whose flag
        // is already true falls through to the later tests, which then fail at that position.
        checkIfTutoBlock();
    }

    //METHODE PERSO
    public void checkIfTutoBlock()
    {
        //Affiche block introduction tuto
        if(scriptCharacterController.playerCoordinate.x == 1 &&scriptCharacterController.playerCoordinate.y == 19 && scriptCharacterController.playerCoordinate.z == 0 && tutoIntroBool == false)
        {
            // All three of x, y and z must match; for example the intro panel opens at (1, 19, 0),
            // and the voidite panel two steps along y at (1, 17, 0).
            tutoIntro.SetActive(true);
            tutoIntroBool=true;
        }
        //Affiche block dirt
        else if(scriptCharacterController.playerCoordinate.x == 3 && scriptCharacterController.playerCoordinate.y == 13 && scriptCharacterController.playerCoordinate.z == 0 && tutoDirtBool == false)
        {
            tutoDirt.SetActive(true);
            tutoDirtBool=true;
        }
        //Affiche block rock
        else if(scriptCharacterController.playerCoordinate.x == 9 && scriptCharacterController.playerCoordinate.y == 13 && scriptCharacterController.playerCoordinate.z == 2 && tutoRocheBool == false)
        {
            // The rock, moss block, obsi and corner panels share x 9 and y 13 and differ only in z
            // (2, 3, 7 and 0), so each z in that row opens its own panel.
            tutoRoche.SetActive(true);
            tutoRocheBool=true;
        }
        //Affiche block voidite
        else if(scriptCharacterController.playerCoordinate.x == 1 &&scriptCharacterController.playerCoordinate.y == 17 && scriptCharacterController.playerCoordinate.z == 0 && tutoVoiditeBool == false)
        {
            tutoVoidite.SetActive(true);
            tutoVoiditeBool=true;
        }
        //Affiche block mossblock
        else if(scriptCharacterController.playerCoordinate.x == 9 && scriptCharacterController.playerCoordinate.y == 13 && scriptCharacterController.playerCoordinate.z == 3 && tutoMossblockBool == false)
        {
            tutoMossBlock.SetActive(true);
            tutoMossblockBool=true;
        }
        //Affiche block obsi
        else if(scriptCharacterController.playerCoordinate.x == 9 && scriptCharacterController.playerCoordinate.y == 13 && scriptCharacterController.playerCoordinate.z == 7 && tutoObsiBool == false)
        {
            tutoObsi.SetActive(true);
            tutoObsiBool=true;
        }
        //Affiche block gold
        else if(scriptCharacterController.playerCoordinate.x == 9 && scriptCharacterController.playerCoordinate.y == 6 && scriptCharacterController.playerCoordinate.z == 2 && tutoGoldBool == false)
        {
            tutoGold.SetActive(true);
            tutoGoldBool=true;
        }
        //Affiche block gravel
        else if(scriptCharacterController.playerCoordinate.x == 9 && scriptCharacterController.playerCoordinate.y == 6 && scriptCharacterController.playerCoordinate.z == 6 && tutoGravelBool == false)
        {
            tutoGravel.SetActive(true);
            tutoGravelBool=true;
        }
        //Affiche block minerai
        else if(scriptCharacterController.playerCoordinate.x == 4 && scriptCharacterController.playerCoordinate.y == 6 && scriptCharacterController.playerCoordinate.z == 9 && tutoMineraiBool == false)
        {
            tutoMinerai.SetActive(true);
            tutoMineraiBool=true;
        }
        //Affiche block Elecystal
        else if(scriptCharacterController.playerCoordinate.x == 0 && scriptCharacterController.playerCoordinate.y == 6 && scriptCharacterController.playerCoordinate.z == 8 && tutoelecrystalBool == false)
        {
            // The Elecrystal panel opens at x 0, y 6, z 8, and its close method is named
            // Elecystal.
            tutoElecrystal.SetActive(true);
            tutoelecrystalBool=true;
        }
        //Affiche block boulder
        else if(scriptCharacterController.playerCoordinate.x == 0 && scriptCharacterController.playerCoordinate.y == 3 && scriptCharacterController.playerCoordinate.z == 2 && tutoBoulderBool == false)
        {
            tutoBoulder.SetActive(true);
            tutoBoulderBool=true;
        }
        //Affiche block tetrominos
        else if(scriptCharacterController.playerCoordinate.x == 0 && scriptCharacterController.playerCoordinate.y == 3 && scriptCharacterController.playerCoordinate.z == 5 && tutoTetrominoBool == false)
        {
            // In the last three branches the flag is set before the panel is shown; the order has
            // no effect since both happen in the same frame.
            tutoTetrominoBool=true;
            tutoTetromino.SetActive(true);
        }
        //Affiche block corner
        else if(scriptCharacterController.playerCoordinate.x == 9 && scriptCharacterController.playerCoordinate.y == 13 && scriptCharacterController.playerCoordinate.z == 0 && tutoCornerBool == false)
        {
            tutoCornerBool=true;
            tutoCorner.SetActive(true);
        }
        //Affiche block end
        else if(scriptCharacterController.playerCoordinate.x == 0 && scriptCharacterController.playerCoordinate.y == 1 && scriptCharacterController.playerCoordinate.z == 8 && tutoEndBool == false)
        {
            tutoEndBool=true;
            tutoEnd.SetActive(true);
        }
    }

    //Methode qui ferme tout les block
    public void Dirt()
    {
        // Each close method only deactivates its panel; the matching flag stays true, so
        // checkIfTutoBlock never reopens it.
        tutoDirt.SetActive(false);
    }

    public void Rock()
    {
        tutoRoche.SetActive(false);
    }

    public void Mossblock()
    {
        tutoMossBlock.SetActive(false);
    }

    public void Obsi()
    {
        tutoObsi.SetActive(false);
    }

    public void Gold()
    {
        tutoGold.SetActive(false);
    }

    public void Gravel()
    {
        tutoGravel.SetActive(false);
    }

    public void Minerai()
    {
        tutoMinerai.SetActive(false);
    }

    public void Elecystal()
    {
        tutoElecrystal.SetActive(false);
    }
    public void Boulder()
    {
        tutoBoulder.SetActive(false);
    }

    public void Tetrominos()
    {
        tutoTetromino.SetActive(false);
    }

    public void Intro()
    {
        tutoIntro.SetActive(false);
    }

    public void Corner()
    {
        tutoCorner.SetActive(false);
    }

    public void End()
    {
        // End hides the panel opened at (0, 1, 8).
        tutoEnd.SetActive(false);
    }

    public void Voidite()
    {
        // Voidite hides the panel opened at (1, 17, 0); hiding a panel that is already hidden has
        // no effect.
        tutoVoidite.SetActive(false);
    }
}
