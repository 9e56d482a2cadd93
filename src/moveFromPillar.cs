using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the view around the pillar a quarter turn at a time. m_actualFace cycles through 0 to 3
/// and chooses the axis used by characterController.
/// </summary>
public class moveFromPillar : MonoBehaviour
{    
    public bool is_rotating; 
    [SerializeField]private float m_interpolationTime;
    [SerializeField]public int m_actualFace;

    GameObject character;

    characterController characterControllerScript;

    timerScript timerScript;

    public static moveFromPillar Instance { get; private set; } 

    public Light lightScene;

    //Script du sceneInitializer (dcp pilier)
    GameObject sceneInitializer;
    pillarCreation sceneInitializerScriptPillarCreation;

    void Start()
    {
        timerScript = timerScript.Instance;

        sceneInitializerScriptPillarCreation = pillarCreation.Instance;
        characterControllerScript = characterController.Instance;
        m_actualFace = 0;
    }

    void Awake()
    {
        Instance = this;    
    }

    private void Update() {
    }
    // Fonction appelé pour tourner la caméra vers la droite (Le personnage se situe au bord du pilier)
    public void rotateToLeft(){
        if( is_rotating == false && characterControllerScript.edgePosition == 0 && timerScript.timeRemaining != 0){

            if(m_actualFace != 0){
                // Wraps 0 back to 3, so the face always stays between 0 and 3.
                m_actualFace --;
            }
            else{
                m_actualFace = 3;
            }
            // Moving left past an edge brings the dwarf onto the right edge of the next face.
            characterControllerScript.edgePosition = sceneInitializerScriptPillarCreation.m_largeurPillier - 1;

            // A left turn adds +90 degrees to the Y rotation, and a right turn adds -90.
            StartCoroutine(rotationCoroutine(90));
            print("Actual face : " + m_actualFace + " Edge position : " + characterControllerScript.edgePosition);
        }
    }

    // Fonction appelé pour tourner la caméra vers la gauche (Le personnage se situe au bord du pilier)
    public void rotateToRight(){
        if( is_rotating == false && characterControllerScript.edgePosition == sceneInitializerScriptPillarCreation.m_largeurPillier - 1 && timerScript.timeRemaining != 0){

            if(m_actualFace != 3){
                m_actualFace ++;
            }
            else{
                m_actualFace = 0;
            }
            characterControllerScript.edgePosition = 0;

            StartCoroutine(rotationCoroutine(-90));

            print("Actual face : " + m_actualFace + " Edge position : " + characterControllerScript.edgePosition);
        }
    }

    IEnumerator rotationCoroutine(int side)
    {

        // is_rotating is raised for the whole turn, which blocks input through isPlayerCanMove and
        // any new rotation.
        is_rotating = true; 

        float startTime = Time.time;

        // Store the current rotation
        float actualRotation = transform.localEulerAngles.y;

        while (Time.time < startTime + m_interpolationTime)
        {
            //On divise par la durée pour pouvoir normaliser le t entre 0 et 1
            float t = (Time.time - startTime) / m_interpolationTime;

            //Interpolation possible entre 2 valeurs 
            float l_currentvalue = Mathf.Lerp(0f, side, t);

            // On fait une rotation sur l'axe Y en fonction de la nouvelle valeur de t calculé plus haut
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,  actualRotation + l_currentvalue,transform.localEulerAngles.z);
            
            // Rotation of the referential for the directionnal light
            lightScene.transform.localEulerAngles = new Vector3(lightScene.transform.localEulerAngles.x,  actualRotation + l_currentvalue,lightScene.transform.localEulerAngles.z);
            yield return null;
        }

        // Arrondir l'angle, a quarter turn from the start even when the last frame stopped short
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,  (float) System.Math.Round(actualRotation + side),transform.localEulerAngles.z);
        lightScene.transform.localEulerAngles = new Vector3(lightScene.transform.localEulerAngles.x,  (float) System.Math.Round(actualRotation + side),lightScene.transform.localEulerAngles.z);
        is_rotating = false;
    }
}
