/*
 * Moves the object smoothly toward a target set through setNewPosition, covering lerpRatio of the
 * remaining distance each frame and resetting rotation to identity.
 */
using UnityEngine;

public class menuDwarfPosition : MonoBehaviour
{
    //VARIABLE
    Vector3 currentPosition;
    Vector3 newPosition;
    public float lerpRatio = 0.5f;
    
    //METHODE UNITY
    void Start()
    {
        currentPosition = this.transform.position;
        newPosition = this.transform.position;
    }

    void Update()
    {
        Vector3 moveThere;
        // With ratio 0.5 a gap of 8 shrinks to 4, then 2, frame by frame, until it is no more than
        // Mathf.Epsilon and the target is taken exactly.
        if (Vector3.Distance(currentPosition,newPosition)>Mathf.Epsilon)
        {
            moveThere = Vector3.Lerp(currentPosition,newPosition,lerpRatio);
        }
        else
        {
            moveThere = newPosition;
        }
        this.transform.SetPositionAndRotation(moveThere,Quaternion.identity);
        currentPosition = moveThere;
    }

    //METHODE PERSO
    public void setNewPosition(Vector3 newPosition_)
    {
        newPosition = newPosition_;
    }
}
