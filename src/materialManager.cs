/*
 * Holds the materials assigned in the Inspector, one per block type, and publishes the component
 * as a singleton in Awake; pillarCreation.applyMaterial picks from these fields by type id.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering;
 
public class materialManager : MonoBehaviour
{ 
    public Material basic;
    
    public Material dirt;
    public Material stone;
    public Material gravel;
    public Material obsidian;
    public Material voidite;

    public Material stone_gold;
    public Material stone_ruby;
    public Material stone_emerald;
    public Material stone_diamond;
    public Material stone_rainbowite;
    
    public Material lavastone;
    public Material ice_cubs;
    public Material elecrystals;
    /// <summary>
    /// Used for both type ids 14 and 17.
    /// </summary>
    public Material mossblocks;
    public Material boulder;
    public Material tetromino;
    
    public static materialManager Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }
}
