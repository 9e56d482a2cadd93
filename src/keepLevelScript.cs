/*
 * Stores the chosen level as a string behind a static Instance set in Awake.
 */
using UnityEngine;

public class keepLevelScript : MonoBehaviour
{
    //VARIABLE
    public string level;
    //INSTANCE
    public static keepLevelScript Instance { get; private set; }
    //METHODE UNITY
    private void Awake()
    {
        Instance = this;
    }

}
