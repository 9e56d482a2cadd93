/*
 * Places one timed dynamite at the player's position, blinks its sprite faster and faster, and
 * after three seconds of real time clears a 3×3 square of blocks around that spot, in the plane
 * facing the current camera face. dynamiteCreate spends one stored dynamite, builds a sprite
 * object placed from the camera pivot, and starts two coroutines. delayExplosion then picks one of
 * two axis methods from the face recorded at placement. Those methods destroy each present block
 * for which checkIfVoidite is false, zero the timer if the player stands in an empty cell of the
 * square, and destroy the dynamite object. isDynamitePlaced stops a second placement until the
 * explosion has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class dynamiteManager : MonoBehaviour
{
    public characterController scriptCharacterController;
    public moveFromPillar scriptCamera;
    public pillarCreation scriptPillarCreation;
    private blockManager scriptBlockManager;
    public specialBlockManager scriptSpecialBlockManager;
    public timerScript scriptTimerScript;

    public GameObject dynamite;

    public GameObject pivotCamera;
    public GameObject characterPlane;
    public dataManager scriptDataManager;

    public ParticleSystem particleExplosion;
    public printRessourcesManager scriptPrintRessourcesManager;

    /// <summary>
    /// Face captured at placement and read by delayExplosion, so turning the camera during the fuse
    /// does not change the blast plane; one field is enough because isDynamitePlaced allows only
    /// one dynamite at a time.
    /// </summary>
    private int faceWhenButtonPressed;

    /// <summary>
    /// Set from placement until the explosion coroutine finishes; while it is set, dynamiteCreate
    /// does nothing, so stock and shared fields are not touched twice.
    /// </summary>
    public bool isDynamitePlaced;
    public static dynamiteManager Instance
    {
        get;
        private set;
    }




    // Start is called before the first frame update
    void Start()
    {
        // Done in Start so the Awake methods, where singletons such as this one set Instance, have
        // already run.
        scriptCharacterController=characterController.Instance;
        scriptPrintRessourcesManager=printRessourcesManager.Instance;
        scriptSpecialBlockManager =specialBlockManager.Instance;
        scriptPillarCreation = pillarCreation.Instance;
        scriptCamera=moveFromPillar.Instance;
        scriptTimerScript=timerScript.Instance;
        scriptDataManager=dataManager.Instance;
        scriptBlockManager=blockManager.Instance;
        isDynamitePlaced=false;
    }
    void Awake()
    {
        Instance=this;
    }

    public void dynamiteCreate()
    {
        // Needs no dynamite ticking and at least one in stock; otherwise the whole call is a
        // no-op, including the resource display refresh.
        if(isDynamitePlaced==false && scriptDataManager.sharedData.dynamite>0)
        {
            
            isDynamitePlaced=true;
            dynamite=new GameObject();
            scriptDataManager.sharedData.dynamite=scriptDataManager.sharedData.dynamite-1;
            faceWhenButtonPressed=scriptCamera.m_actualFace;


            dynamite.AddComponent<SpriteRenderer>();
            Sprite Textureactuelle = Resources.Load<Sprite>("sprite/dynamite");
            dynamite.GetComponent<SpriteRenderer>().sprite = Textureactuelle;

            // The coordinates are copied into a struct now, so the blast is centred where the
            // player stood when placing, even if they move during the fuse.
            pillarCreation.coordinateIntBlock dynamiteCoordinate;
            dynamiteCoordinate.x=scriptCharacterController.playerCoordinate.x;
            dynamiteCoordinate.y=scriptCharacterController.playerCoordinate.y;
            dynamiteCoordinate.z=scriptCharacterController.playerCoordinate.z;
            // Offsets the sprite 0.1 from the camera pivot along the face's axis and yaws it 180,
            // 270, 0 or 90 for faces 0 to 3, keeping the character plane's pitch; any other face
            // leaves the new object at the world origin, unrotated.
            switch(scriptCamera.m_actualFace)
            {
                case 0:
                    dynamite.transform.position= new Vector3 (pivotCamera.transform.position.x, pivotCamera.transform.position.y, pivotCamera.transform.position.z-0.1f);
                    dynamite.transform.localEulerAngles=new Vector3 (characterPlane.transform.localEulerAngles.x,180, 0);
                    break;
                case 1:
                    dynamite.transform.position= new Vector3 (pivotCamera.transform.position.x+0.1f, pivotCamera.transform.position.y, pivotCamera.transform.position.z);
                    dynamite.transform.localEulerAngles=new Vector3 (characterPlane.transform.localEulerAngles.x,270, 0);
                    break;
                case 2:
                    dynamite.transform.position= new Vector3 (pivotCamera.transform.position.x, pivotCamera.transform.position.y, pivotCamera.transform.position.z+0.1f);
                    dynamite.transform.localEulerAngles=new Vector3 (characterPlane.transform.localEulerAngles.x,0, 0);
                    break;
                case 3:
                    dynamite.transform.position= new Vector3 (pivotCamera.transform.position.x-0.1f, pivotCamera.transform.position.y, pivotCamera.transform.position.z);
                    dynamite.transform.localEulerAngles=new Vector3 (characterPlane.transform.localEulerAngles.x,90, 0);
                    break;
            }
            dynamite.transform.localScale= characterPlane.transform.localScale;

            // Both coroutines start together: the blink sequence lasts 2.9 s and ends just before
            // the 3 s explosion that destroys the object.
            StartCoroutine (feedbackCountdown()); 
            StartCoroutine (delayExplosion(dynamiteCoordinate));
            scriptPrintRessourcesManager.printRessources();

        }
        

    }

    /// <summary>
    /// Waits in unscaled time, so changing Time.timeScale does not delay the blast; the flag clears
    /// only after the explosion has been applied.
    /// </summary>
    IEnumerator delayExplosion(pillarCreation.coordinateIntBlock dynamiteCoordinate)
    {
        yield return new WaitForSecondsRealtime(3f);
        applyExplosionEffet(dynamiteCoordinate.x,dynamiteCoordinate.y,dynamiteCoordinate.z,faceWhenButtonPressed);
        isDynamitePlaced=false;
    }

    void applyExplosionEffet(int x,int y, int z, int face)
    {
        // Faces 0 and 2 sweep x and y at a fixed z; faces 1 and 3 sweep z and y at a fixed x; any
        // other value does nothing.
        switch(face)
        {
            default:
                break;

            case 0:
            case 2:
                destroyBlockAxisX(x,y,z);
                break;

            case 1:
            case 3:
                destroyBlockAxisZ(x,y,z);
                break;
        }

    }

    /// <summary>
    /// Sweeps offsets −1..1 in x and y at the given z; for example, centre (4,2,7) covers x 3–5, y
    /// 1–3, z 7. The player check sits in the else branch, so it fires only for a cell with no
    /// destructible block, and a hit sets the timer's timeRemaining to 0.
    /// </summary>
    void destroyBlockAxisX(int x,int y, int z)
    {
        for(int cptY=-1;cptY<=1;cptY++)
        {
            for(int cptZ=-1;cptZ<=1;cptZ++)
            {
                if(scriptBlockManager.getIfPresent(x+cptZ,y+cptY,z)==1 && !scriptSpecialBlockManager.checkIfVoidite(x+cptZ,y+cptY,z))
                {
                    Destroy(scriptPillarCreation.pillarPrincipal[x+cptZ,y+cptY,z].block);
                }

                else if(scriptCharacterController.playerCoordinate.x==x+cptZ && scriptCharacterController.playerCoordinate.y==y+cptY && scriptCharacterController.playerCoordinate.z==z)
                {
                    scriptTimerScript.timeRemaining=0;
                }
            }
        }
        Destroy(dynamite);
    }
    /// <summary>
    /// Same 3×3 sweep as destroyBlockAxisX, but the second offset moves along z at a fixed x; for
    /// example, centre (4,2,7) covers x 4, y 1–3, z 6–8.
    /// </summary>
    void destroyBlockAxisZ(int x,int y, int z)
    {
        for(int cptY=-1;cptY<=1;cptY++)
        {
            for(int cptZ=-1;cptZ<=1;cptZ++)
            {
                if(scriptBlockManager.getIfPresent(x,y+cptY,z+cptZ)==1 && !scriptSpecialBlockManager.checkIfVoidite(x,y+cptY,z+cptZ))
                {
                    Destroy(scriptPillarCreation.pillarPrincipal[x,y+cptY,z+cptZ].block);
                }
                else if(scriptCharacterController.playerCoordinate.x==x && scriptCharacterController.playerCoordinate.y==y+cptY && scriptCharacterController.playerCoordinate.z==z+cptZ)
                {
                    scriptTimerScript.timeRemaining=0;
                }
            }
        }
        Destroy(dynamite);
    }

    /// <summary>
    /// Hides the sprite for 0.05 s seven times, with visible gaps of 0.65, 0.65, 0.5, 0.3, 0.2,
    /// 0.15 and 0.1 s; it ends visible at 2.9 s, before delayExplosion destroys the object at 3 s.
    /// </summary>
    IEnumerator feedbackCountdown()
    {
        yield return new WaitForSecondsRealtime(0.65f);
        dynamite.GetComponent<SpriteRenderer>().enabled=false;
        yield return new WaitForSecondsRealtime(0.05f);
        dynamite.GetComponent<SpriteRenderer>().enabled=true;

        yield return new WaitForSecondsRealtime(0.65f);
        dynamite.GetComponent<SpriteRenderer>().enabled=false;
        yield return new WaitForSecondsRealtime(0.05f);
        dynamite.GetComponent<SpriteRenderer>().enabled=true;

        yield return new WaitForSecondsRealtime(0.5f);
        dynamite.GetComponent<SpriteRenderer>().enabled=false;
        yield return new WaitForSecondsRealtime(0.05f);
        dynamite.GetComponent<SpriteRenderer>().enabled=true;

        yield return new WaitForSecondsRealtime(0.3f);
        dynamite.GetComponent<SpriteRenderer>().enabled=false;
        yield return new WaitForSecondsRealtime(0.05f);
        dynamite.GetComponent<SpriteRenderer>().enabled=true;

        yield return new WaitForSecondsRealtime(0.2f);
        dynamite.GetComponent<SpriteRenderer>().enabled=false;
        yield return new WaitForSecondsRealtime(0.05f);
        dynamite.GetComponent<SpriteRenderer>().enabled=true;

        yield return new WaitForSecondsRealtime(0.15f);
        dynamite.GetComponent<SpriteRenderer>().enabled=false;
        yield return new WaitForSecondsRealtime(0.05f);
        dynamite.GetComponent<SpriteRenderer>().enabled=true;

        yield return new WaitForSecondsRealtime(0.1f);
        dynamite.GetComponent<SpriteRenderer>().enabled=false;
        yield return new WaitForSecondsRealtime(0.05f);
        dynamite.GetComponent<SpriteRenderer>().enabled=true;
        yield return null;
    }
    





}
