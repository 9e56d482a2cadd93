/*
 * Keeps the save state in one gameData object that the other managers share through
 * dataManager.Instance, and writes it with BinaryFormatter to gameData.dat in
 * Application.persistentDataPath. Start loads the file, or writes defaults when none exists.
 * Loading goes through gameDataBinder, so only gameData, DateTime and TimeSpan types resolve.
 * Debug deletes the file, so the next Load recreates the defaults.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;


/// <summary>
/// Marked Serializable so that BinaryFormatter writes every public field, the DateTime and TimeSpan
/// included.
/// </summary>
[Serializable]
public class gameData
{
    // gain
    public int lifes;
    public int gold;
    public int ruby;
    public int emerald;
    public int diamond;
    public int rainbowite;

    // items
    public int dynamite;
    public int bread;
    public int breadRuby;
    public int breadEmerald;
    public int breadDiamond;

    // upgrade
    public int maxlevel; // level
    public int actualTier ;// pickaxe tier unlock

    public int actualRainbowiteTier ;// rainbowite tier unlock
    public float damage ;
    public float timeAdd ;
    public float damageBehindBlock ;

    public bool hasAlreadyGoldtoolPack;

    public DateTime dateLeftApp;
    public TimeSpan timeFromPreviusLifeGained;
}

// N'autorise que les types de la sauvegarde à la désérialisation
sealed class gameDataBinder : SerializationBinder
{
    /// <summary>
    /// Types are matched by full name. Any other type in the stream throws SerializationException,
    /// which propagates out of Load.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName){
        if(typeName == typeof(gameData).FullName){ return typeof(gameData); }
        if(typeName == typeof(DateTime).FullName){ return typeof(DateTime); }
        if(typeName == typeof(TimeSpan).FullName){ return typeof(TimeSpan); }
        throw new SerializationException("Type non autorisé : " + typeName);
    }
}

public class dataManager : MonoBehaviour
{
    public static dataManager Instance { get; private set; } 

    public gameData sharedData;

    void Awake(){
        Instance = this;
    }

    void Start()
    {
        Load();
        print(sharedData.actualTier);
    }

    public void Save(){
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/gameData.dat");
        bf.Serialize(file, sharedData);
        file.Close();
    }

    public void Load(){
        if(File.Exists(Application.persistentDataPath + "/gameData.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new gameDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/gameData.dat", FileMode.Open);
            // as yields null rather than throwing if the root object is not a gameData.
            sharedData = bf.Deserialize(file) as gameData;
            file.Close();
        }else
        {
           createDataFile();
        }
    }

    public void Debug(){ 
        if(File.Exists(Application.persistentDataPath + "/gameData.dat"))
        {
            File.Delete(Application.persistentDataPath + "/gameData.dat");
        }
    }

    /// <summary>
    /// Writes first-run defaults into the existing sharedData and saves them: 5 lifes, 1 bread, 3
    /// dynamite, maxlevel 1, actualTier -1, damage 1 and all gems 0.
    /// </summary>
    public void createDataFile(){
        BinaryFormatter bf = new BinaryFormatter();

        FileStream file = File.Create(Application.persistentDataPath + "/gameData.dat");

        sharedData.lifes = 5;
        sharedData.gold = 0;
        sharedData.ruby = 0;
        sharedData.emerald = 0;
        sharedData.diamond = 0;
        sharedData.rainbowite = 0;


        sharedData.bread = 1;
        sharedData.breadRuby = 0;
        sharedData.breadEmerald = 0;
        sharedData.breadDiamond = 0;

        sharedData.dynamite = 3;

        sharedData.maxlevel =  1;
        sharedData.actualTier =  -1;
        sharedData.actualRainbowiteTier = 0;
        sharedData.damage = 1;
        sharedData.timeAdd = 0;

        sharedData.damageBehindBlock = 0;

        sharedData.hasAlreadyGoldtoolPack = false;

        // dateLeftApp starts at the time the file is created.
        sharedData.dateLeftApp = System.DateTime.Now;

        bf.Serialize(file,sharedData);

        file.Close();
    }

     void OnApplicationQuit(){
        print(sharedData.timeFromPreviusLifeGained);
        print(sharedData.dateLeftApp);
        sharedData.dateLeftApp = System.DateTime.Now;
    }
}
