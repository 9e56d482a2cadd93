/*
 * Drives the player on a pillar of blocks. Each move command either mines the neighbouring block
 * through blockManager or, when that cell is empty, steps the player there, turns the camera at a
 * face edge, or starts a fall. Position is kept in grid coordinates (playerCoordinate) and
 * mirrored onto the pivotCamera transform, scaled by the block size. edgePosition is the player's
 * column on the current face and is reset by moveFromPillar when it rotates, while m_actualFace
 * decides which world axis and sign left and right map to. Every command is gated by
 * isPlayerCanMove, which reads the timer, camera, data, objective and special-block managers
 * cached in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class characterController : MonoBehaviour
{   
    public GameObject pivotCamera;

    /// <summary>
    /// Grid-to-world scale copied from pillarCreation.m_sizeblock in Start; movementPlayer
    /// multiplies each coordinate by it.
    /// </summary>
    int tailleDeplacement;

    moveFromPillar scriptCamera;
    pillarCreation pillarCreationScript;

    timerScript timerScript;
    dataManager scriptDataManager;
    objectiveManager scriptObjectiveManager;
    pickaxeTierManager scriptPickaxeTierManager;
    specialBlockManager scriptSpecialBlockManager;
    blockManager scriptBlockManager;

    Animator dwarfAnimator;

    /// <summary>
    /// True while fallCoroutinePlayer runs, and isPlayerCanMove refuses every command meanwhile.
    /// </summary>
    bool is_falling;
    /// <summary>
    /// Chooses how far away the behind-block damage lands: one cell when true, two when false. Each
    /// mining step in this class resets it to false.
    /// </summary>
    public bool hasJustMove;

    // Variables pour repérer position sur le pilier (en coordonnées XYZ)
    [HideInInspector]public pillarCreation.coordinateIntBlock playerCoordinate;
    
    // Position de notre player vis à vis du bord du pillier (pour la rotation)
    [HideInInspector]public int edgePosition;

    public static characterController Instance { get; private set; } 

    /// <summary>
    /// Seconds of fall per block: a 3-block fall with a delay of 0.1 lasts 0.3 seconds in
    /// fallCoroutinePlayer.
    /// </summary>
    [SerializeField]public float m_fallDelay;

    /// <summary>
    /// Instance is set in Awake so that other scripts can read it in their Start.
    /// </summary>
    void Awake(){
        Instance = this;
    }

    void Start()
    {
        pillarCreationScript = pillarCreation.Instance;
        scriptCamera = moveFromPillar.Instance;

        timerScript = timerScript.Instance;
        scriptSpecialBlockManager = specialBlockManager.Instance;
        
        scriptDataManager = dataManager.Instance;
        scriptObjectiveManager =  objectiveManager.Instance;
        scriptPickaxeTierManager = pickaxeTierManager.Instance;

        scriptBlockManager = blockManager.Instance;

        dwarfAnimator = gameObject.GetComponent<Animator>();

        // This read needs pillarCreation.Instance, so pillarCreation's Awake must have run first;
        // the step size equals the block size.
        tailleDeplacement = pillarCreationScript.m_sizeblock;

        edgePosition = 0;

        // Starts at x 0, z 0 on the top floor, m_nombreEtage - 1.
        resetPlayerPosition();
    }

    // Utilisé pour tous le déplacement du player

    // Monte d'1 étage
    public void moveUp(){
        // Stop le player d'utiliser un pouvoir si la partie n'est pas démarré
        if( isPlayerCanMove() && scriptBlockManager.getIfPresent( playerCoordinate.x,playerCoordinate.y + 1 , playerCoordinate.z )  == 1){

                // moveUp never moves the player. It passes the current damage to setSolidityBlock
                // for the block above, then reads the solidity back to decide whether that block
                // is broken.
                scriptBlockManager.setSolidityBlock( playerCoordinate.x , playerCoordinate.y + 1, playerCoordinate.z , scriptDataManager.sharedData.damage );
                
                if( scriptBlockManager.getSolidityBlock( playerCoordinate.x , playerCoordinate.y + 1, playerCoordinate.z  ) <=  0 ){ 
                    
                    // Only a block that checkIfSpecialBlock does not report as special goes
                    // through destroyBlockSequence.
                    if( scriptSpecialBlockManager.checkIfSpecialBlock( playerCoordinate.x , playerCoordinate.y + 1 , playerCoordinate.z ) != true ){
                        scriptBlockManager.destroyBlockSequence( playerCoordinate.x , playerCoordinate.y + 1 , playerCoordinate.z );
                    }

                    // Gérer la gravité du gravier
                    switch (scriptCamera.m_actualFace){
                        // Faces 0 and 2 check neighbours along X and faces 1 and 3 along Z; face 1
                        // passes -1 where the others pass 1.
                        case 0:
                            scriptSpecialBlockManager.manageGravityGravel(playerCoordinate.x,playerCoordinate.y + 1,playerCoordinate.z, scriptBlockManager.IsBlockLeftAndRightAxisX(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z) , 1, false ,true);
                        break;

                        case 1:
                            scriptSpecialBlockManager.manageGravityGravel(playerCoordinate.x,playerCoordinate.y + 1,playerCoordinate.z, scriptBlockManager.IsBlockLeftAndRightAxisZ(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z) , -1, true ,true);
                        break;

                        case 2:
                            scriptSpecialBlockManager.manageGravityGravel(playerCoordinate.x,playerCoordinate.y + 1,playerCoordinate.z, scriptBlockManager.IsBlockLeftAndRightAxisX(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z) , 1, false ,true);
                        break;

                        case 3:
                            scriptSpecialBlockManager.manageGravityGravel(playerCoordinate.x,playerCoordinate.y + 1,playerCoordinate.z, scriptBlockManager.IsBlockLeftAndRightAxisZ(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z) , 1, true ,true);
                        break;
                    }
                    
                }else{
                    // A block that is not yet broken shows breaking feedback unless checkIfVoidite
                    // reports it.
                    if(scriptSpecialBlockManager.checkIfVoidite( playerCoordinate.x , playerCoordinate.y + 1 , playerCoordinate.z ) != true){
                        scriptBlockManager.visualFeedbackBreakingblock( playerCoordinate.x, playerCoordinate.y + 1, playerCoordinate.z );
                    }
                }

                // Si il y a un bloc derriere avec un degat dernier bloc
                if( scriptBlockManager.getIfPresent( playerCoordinate.x , playerCoordinate.y + 2 , playerCoordinate.z  ) == 1 && scriptDataManager.sharedData.damageBehindBlock != 0){
                    // When the damageBehindBlock upgrade is non-zero, the block two cells up also
                    // takes that damage.
                    scriptBlockManager.miningBlockSequence( playerCoordinate.x , playerCoordinate.y + 2 , playerCoordinate.z  , scriptDataManager.sharedData.damageBehindBlock , -1 , 1 , 1 );
                }

                // ResetTrigger first clears any trigger not yet consumed, so each command sets
                // isMining once.
                dwarfAnimator.ResetTrigger("isMining");
                dwarfAnimator.SetTrigger("isMining");
        }
    }

    // Descends d'1 étage
    public void moveDown(){
        // Unlike the sideways moves, an empty cell below leads to no step here. Descending happens
        // through the fall that movementPlayer starts.
        if( isPlayerCanMove()){
            // Si le bloc d'en dessous n'est ps air
            if( scriptBlockManager.getIfPresent( playerCoordinate.x,playerCoordinate.y - 1 , playerCoordinate.z ) == 1){
                scriptBlockManager.miningBlockSequence( playerCoordinate.x , playerCoordinate.y - 1 , playerCoordinate.z  , scriptDataManager.sharedData.damage , 1 , 1 , 1);

                // Si il y a un bloc derriere avec un degat dernier bloc
                int modifyValue = 2;
                // modifyValue picks the cell behind. At y 5 the extra damage lands on y 3, or on y
                // 4 when hasJustMove is set.
                if(hasJustMove == true){ modifyValue = 1; }
                if( scriptBlockManager.getIfPresent( playerCoordinate.x , playerCoordinate.y - modifyValue , playerCoordinate.z ) == 1 && scriptDataManager.sharedData.damageBehindBlock != 0){
                    scriptBlockManager.miningBlockSequence( playerCoordinate.x , playerCoordinate.y - modifyValue, playerCoordinate.z  , scriptDataManager.sharedData.damageBehindBlock , -1 , 1 , 1);
                }

                hasJustMove = false;

                dwarfAnimator.ResetTrigger("isMining");
                dwarfAnimator.SetTrigger("isMining");
            }

            // Reaching floor 1 sets the timer to exactly 15, replacing whatever time remained.
            if( playerCoordinate.y == 1 ){
                timerScript.timeRemaining = 15; 
            }
        }
    }

    // Met à gauche
    public void moveLeft(){
        if( isPlayerCanMove()){
            // Tourner le sprite vers la gauche analogué à la personne
            if(gameObject.GetComponent<SpriteRenderer>().flipX == true){
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
            }

            // Screen left maps by face: face 0 is -X, 1 is -Z, 2 is +X and 3 is +Z. leftOrRight
            // stays -1, so edgePosition decreases.
            switch (scriptCamera.m_actualFace){
                case 0:
                    movePivotCameraAxisX(-1,-1);
                break;

                case 1:
                    movePivotCameraAxisZ(-1,-1);
                break;

                case 2:
                    movePivotCameraAxisX(1,-1);
                break;

                case 3:
                    movePivotCameraAxisZ(1,-1);
                break;
            }
        }
    }

    // Met à droite
    public void moveRight(){
        if( isPlayerCanMove()){
            // Tourner le sprite vers la droite analogué à la personne
            if(gameObject.GetComponent<SpriteRenderer>().flipX == false){
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
            }
        
            // Mirror of moveLeft: face 0 is +X, 1 is +Z, 2 is -X and 3 is -Z, with leftOrRight 1.
            switch (scriptCamera.m_actualFace){
                case 0:
                    movePivotCameraAxisX(1,1);
                break;

                case 1:
                    movePivotCameraAxisZ(1,1);
                break;

                case 2:
                    movePivotCameraAxisX(-1,1);
                break;

                case 3:
                    movePivotCameraAxisZ(-1,1);
                break;
            }
        }
    }

    // Fonctions pour le déplacements par rapport à la cam. -----------

    // Déplacement pour l'axis X + gestion rotation optimisé avec le param leftOrRight
    public void movePivotCameraAxisX(int side,int leftOrRight){
        // Order of priority: a block beside the player is mined. Otherwise, at the left edge (0)
        // moving left or the right edge (m_largeurPillier - 1) moving right, the camera turns and
        // the coordinates stay the same. Otherwise the player steps. With a width of 4, moving
        // right from edge 3 rotates instead of stepping.
        if(scriptBlockManager.getIfPresent( playerCoordinate.x + side,playerCoordinate.y ,playerCoordinate.z ) == 1){
            // Direction code 0 marks the X axis, the same code movementPlayer uses for X.
            scriptBlockManager.miningBlockSequence(playerCoordinate.x + side,playerCoordinate.y,playerCoordinate.z,scriptDataManager.sharedData.damage, 0, side, leftOrRight);
            
            // Si il y a un bloc derriere avec un degat dernier bloc
            int modifyValue = 2;
            if(hasJustMove == true){ modifyValue = 1; }
            // The behind-block is modifyValue * side cells away: with side -1 and modifyValue 2 it
            // is at x - 2.
            if( scriptBlockManager.getIfPresent( playerCoordinate.x + (modifyValue * side) , playerCoordinate.y , playerCoordinate.z  ) == 1 && scriptDataManager.sharedData.damageBehindBlock != 0){
                scriptBlockManager.miningBlockSequence(playerCoordinate.x + (modifyValue * side) ,playerCoordinate.y,playerCoordinate.z,scriptDataManager.sharedData.damageBehindBlock, -1, 1, 1);
            }

            hasJustMove = false;

            dwarfAnimator.ResetTrigger("isMining");
            dwarfAnimator.SetTrigger("isMining");
            
        }else if ( edgePosition == 0 && leftOrRight == -1 ){
            scriptCamera.rotateToLeft();
            
        
        }else if( edgePosition == pillarCreationScript.m_largeurPillier - 1  && leftOrRight == 1){
            scriptCamera.rotateToRight();

        }else{
            movementPlayer(0,side,leftOrRight);
        }

        // Skipped on the top floor. Otherwise it passes the opposite side and leftOrRight, with
        // false marking the X axis.
        if(playerCoordinate.y != pillarCreationScript.m_nombreEtage - 1){
            scriptSpecialBlockManager.manageGravityGravel(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z, - side , -leftOrRight , false, false);
        }
    }

    // Déplacement pour l'axis Z + gestion rotation optimisé avec le param leftOrRight
    public void movePivotCameraAxisZ(int side,int leftOrRight){
          // Mirror of movePivotCameraAxisX along Z, with direction code 2 and true as the axis
          // flag for the gravel check.
          if(scriptBlockManager.getIfPresent( playerCoordinate.x,playerCoordinate.y ,playerCoordinate.z + side ) == 1){
            scriptBlockManager.miningBlockSequence(playerCoordinate.x,playerCoordinate.y, playerCoordinate.z + side,scriptDataManager.sharedData.damage, 2 ,side, leftOrRight);
            
            // Si il y a un bloc derriere avec un degat dernier bloc
            int modifyValue = 2;
            if(hasJustMove == true){ modifyValue = 1; }
            if( scriptBlockManager.getIfPresent( playerCoordinate.x , playerCoordinate.y , playerCoordinate.z + (modifyValue * side)  ) == 1 && scriptDataManager.sharedData.damageBehindBlock != 0){
                scriptBlockManager.miningBlockSequence(playerCoordinate.x ,playerCoordinate.y, playerCoordinate.z + (modifyValue * side),scriptDataManager.sharedData.damageBehindBlock, -1, 1, 1);
            }

            hasJustMove = false;

            dwarfAnimator.ResetTrigger("isMining");
            dwarfAnimator.SetTrigger("isMining");

        }else if ( edgePosition == 0 && leftOrRight == -1 ){
                scriptCamera.rotateToLeft();
                
        }else if( edgePosition == pillarCreationScript.m_largeurPillier - 1 && leftOrRight == 1){
            scriptCamera.rotateToRight();

        }else{
            movementPlayer(2,side,leftOrRight);
        }

        if(playerCoordinate.y != pillarCreationScript.m_nombreEtage - 1){
            scriptSpecialBlockManager.manageGravityGravel(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z, - side , -leftOrRight , true, false);
        }
    }

    /// <summary>
    /// Slides the pivot down at m_fallDelay seconds per block and commits the drop to
    /// playerCoordinate.y only at the end. From y 7 with two empty cells below, sizeFall is 2 and
    /// the pivot drops 2 * m_sizeblock.
    /// </summary>
    public IEnumerator fallCoroutinePlayer()
    {
        is_falling= true;
        float startTime = Time.time;

        //Stockage de l'ordonnée du joueur quand il est sur le bloc
        Vector3 objectCoordinateFalling = pivotCamera.transform.position;

        // The fall size is measured once, from the coordinates at the start.
        int sizeFallPlayer = sizeFall(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z);
        print("Taille chute player : " + sizeFallPlayer);

        // Boucle pour déplacer le joueur
        while (Time.time < startTime + m_fallDelay * sizeFallPlayer)
        {
            //Diviser par la durée permet de normaliser le t entre 0 et 1
            float t = (Time.time - startTime) / (m_fallDelay * sizeFallPlayer);

            //Interpolation possible entre deux valeurs 
            float l_currentvalue = Mathf.Lerp(0f, pillarCreationScript.m_sizeblock * sizeFallPlayer, t);

            // Modifier axe Y en fonction de t
            pivotCamera.transform.position =  new Vector3(pivotCamera.transform.position.x, (objectCoordinateFalling.y - l_currentvalue), pivotCamera.transform.position.z);
            // yield null resumes on the next frame, so t advances with frame time.
            yield return null;
        }
        // The last frame stops short of t 1, so the pivot is set onto the landing.
        pivotCamera.transform.position = new Vector3(pivotCamera.transform.position.x, objectCoordinateFalling.y - pillarCreationScript.m_sizeblock * sizeFallPlayer, pivotCamera.transform.position.z);

        // Retire toute les valeurs y de la chute
        playerCoordinate.y -= sizeFallPlayer;
        is_falling = false;
    }


    // Renvoie la taille de la chute du player
    public int sizeFall(int x , int y , int z){
        int sizeFallPlayer = 0;
        // Counts consecutive cells below y for which getIfPresent returns 0 and stops at the first
        // that does not. With y-1 and y-2 empty and y-3 filled, the result is 2.
        while(scriptBlockManager.getIfPresent(x,y-sizeFallPlayer -1,z) == 0){ sizeFallPlayer ++; }
        
        return sizeFallPlayer;
    }

    // Met le player au début dans le tableau
    public void resetPlayerPosition(){
        playerCoordinate.x = 0;
        playerCoordinate.y = pillarCreationScript.m_nombreEtage - 1;
        playerCoordinate.z = 0 ;
    }

    // Vérifie si le player peut bouger
    public bool isPlayerCanMove(){
        bool boolCanMove = false;

        // All of these must hold: no camera rotation, time remaining not exactly 0, no player
        // fall, lifes not 0, objective not won, no special block falling, and the level started.
        if( scriptCamera.is_rotating == false && timerScript.timeRemaining != 0 && is_falling == false && scriptDataManager.sharedData.lifes != 0 && scriptObjectiveManager.isWin == false && scriptSpecialBlockManager.isFalling == false && timerScript.IsLevelStarted == true){
            boolCanMove = true;
        }

        return boolCanMove;
    }

    /// <summary>
    /// Direction 0 or 2 steps along X or Z by side and shifts edgePosition by leftOrRight;
    /// direction 1 lowers Y by one. The pivot then snaps to the grid position times
    /// tailleDeplacement.
    /// </summary>
    public void movementPlayer(int direction , int side,int leftOrRight){
        switch (direction)
        {
            // Mouvement en X
            case 0:
                playerCoordinate.x = playerCoordinate.x + side;
                edgePosition = edgePosition + leftOrRight;
                break;

            // Mouvement en Y
            case 1:
                playerCoordinate.y = playerCoordinate.y - 1;
                break;

            // Mouvement en Z
            case 2:
                playerCoordinate.z = playerCoordinate.z + side;
                edgePosition = edgePosition + leftOrRight;
                break;
        }

        // Bouger porte étage
        pivotCamera.transform.position = new Vector3( playerCoordinate.x * tailleDeplacement , playerCoordinate.y * tailleDeplacement , playerCoordinate.z * tailleDeplacement);
        
        // Checked after the snap, so the fall starts from the new cell's world position.
        if(sizeFall(playerCoordinate.x,playerCoordinate.y,playerCoordinate.z) !=0 ){
            StartCoroutine(fallCoroutinePlayer());
        }
    }
}
