/*
 * Places the pivot at the top floor's height, scales the character plane, and puts the main camera
 * above the pivot by hauteur_camera and behind it by recul_camera. It runs once from Start and
 * reads pillarCreation.Instance, so that instance must be set first.
 */
using UnityEngine;

public class characterInitialization : MonoBehaviour
{
    //Script des Cameras
    public GameObject pivotCamera;
    public GameObject mainCamera;
    public GameObject characterPlane;

    [SerializeField]public float hauteur_camera;
    [SerializeField]public float recul_camera;

    public static characterInitialization Instance { get; private set; } 

    pillarCreation sceneInitializerScriptPillarCreation;

    void Start()
    {
        sceneInitializerScriptPillarCreation = pillarCreation.Instance;
        
        initializePlayer();
    }

    void Awake()
    {
        Instance = this;    
    }

    // Initialise le player
    public void initializePlayer(){
        // The top floor's height: 10 floors of size 2 give y 18, the same as floor 9 times the
        // block size.
        pivotCamera.transform.position = new Vector3(0, sceneInitializerScriptPillarCreation.m_nombreEtage*sceneInitializerScriptPillarCreation.m_sizeblock - sceneInitializerScriptPillarCreation.m_sizeblock, 0);
        characterPlane.transform.localScale = new Vector3(0.22f, 0.22f, 1);
        mainCamera.transform.position = new Vector3(pivotCamera.transform.position.x,pivotCamera.transform.position.y + hauteur_camera,pivotCamera.transform.position.z - recul_camera);
    }
}
