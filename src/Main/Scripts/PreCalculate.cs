/*
 * Builds a seed string from the spawned rooms and restarts generation from a seed. Update gathers
 * RoomBehavior and ObjectID components while generating. Once the ID count reaches CurrMaxRooms,
 * it appends each GOID, then sets GeneratedSeed and hands the trimmed seed to the Client. Shift+R
 * clears the rooms for a new run, and CreateFromSeed or LoadString start one from a typed or saved
 * seed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class PreCalculate : ModBehaviour
{
    public int CurrMaxRooms;
    public RoomBehavior[] SpawnedRooms;
    public ObjectID[] SpawnedRoomIds;
    public string[] AllGOIds;
    public float SpawnTimer;
    public bool PrecalculateBool = true;
    public bool PreCalculateOnReset = false;
    public int MaxRooms = 50;
    public GameObject TheRoomParent;
    public GameObject StartingRoom;
    public string Seed;
    public bool GeneratedSeed;
    public bool GenerateFromSeed;
    public GameObject[] TrackPieces;
    public string SeedInput;
    public string[] SeedArray;
    public string[] GeneratedSeedArray;
    public bool FullSeed = false;
    private GameObject SpawnedTP;
    public bool testbutton = false;
    public int CurrSeedArrayIndex = 0;
    public Text textField;
    public Text SpawnNumSettings;
    public InputField GenSeedResults;
    public InputField SeedLoader;
    public int RngChance;
    public int number = 50;
    public Client TheClient;

    public void Start()
    {
        // A finished seed needs two more IDs than MaxRooms.
        CurrMaxRooms = MaxRooms + 2;
    }

    public void SetMaxRooms()
    {
        // If parsing fails, MaxRooms is unchanged. A new value takes effect at the next Shift+R
        // reset, which recomputes CurrMaxRooms.
        if(int.TryParse(SpawnNumSettings.text, out number))
        {
            MaxRooms = number;
        }
    }
    public void SaveString()
    {
        PlayerPrefs.SetString("Seed", Seed);
        PlayerPrefs.Save();
    }

    public void LoadString()
    {
        SeedLoader.text = PlayerPrefs.GetString("Seed", "No seed has been saved");

        StartCoroutine(LoadWait());
    }

    /// <summary>
    /// CreateFromSeed reads SeedArray.Length, which Update re-splits from textField every frame;
    /// the short wait lets those frames run after the loader text changes.
    /// </summary>
    IEnumerator LoadWait()
    {
        yield return new WaitForSeconds(.1f);
        CreateFromSeed();
    }

    public void CreateFromSeed()
    {
        GenerateFromSeed = true;
        GeneratedSeed = false;
        CurrSeedArrayIndex = 1;
        testbutton = false;

        foreach (ObjectID id in SpawnedRoomIds)
        {
            Destroy(id.gameObject);
        }

        StartingRoom = Instantiate(TrackPieces[0], Vector3.zero, Quaternion.identity) as GameObject;
        testbutton = false;
        // The target count becomes the number of space-separated tokens in the seed input.
        CurrMaxRooms = SeedArray.Length;
    }

    void Update()
    {
        // Cycles RngChance through 1 to 10: 9 becomes 10, and 10 wraps to 0 and then becomes 1.
        RngChance = (int)Mathf.Repeat(RngChance, 10);

        RngChance++;
        // Requires an object tagged GameController; it is found and renamed again every frame.
        StartingRoom = GameObject.FindWithTag("GameController");
        StartingRoom.name = "StartingLine";

        SeedInput = textField.text;
        GenSeedResults.text = Seed;

        if (testbutton)
        {
           CreateFromSeed();
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown("r") && GeneratedSeed)
        {

            CurrMaxRooms = MaxRooms + 2;
            foreach (Transform roomchild in TheRoomParent.transform)
            {
                Destroy(roomchild.gameObject);
             }            

            StartingRoom.GetComponentInChildren<RoomBehavior>().enabled = true;
            StartingRoom.GetComponentInChildren<RoomBehavior>().CanSpawnRoom = true;
            StartingRoom.GetComponentInChildren<RoomBehavior>().SpawnedRoom = null;
            StartingRoom.GetComponentInChildren<RoomBehavior>().EnteredRoom = false;
            StartingRoom.GetComponentInChildren<RoomBehavior>().NewSpawnedRoom = false;

            GenerateFromSeed = false;
            GeneratedSeed = false;
            FullSeed = false;

            if (PreCalculateOnReset)
            {
                PrecalculateBool = true;
            }
        }

        if (!GeneratedSeed)
        {
            SpawnedRooms = TheRoomParent.GetComponentsInChildren<RoomBehavior>();          
            SpawnedRoomIds = FindObjectsOfType<ObjectID>();
        }

        SeedArray = SeedInput.Split(' ');
        GeneratedSeedArray = Seed.Split(' ');
     
        if (TheRoomParent == null)
        {
            TheRoomParent = GameObject.Find("RoomParent");
        }          
            if (!GeneratedSeed)
            {
                Array.Reverse(SpawnedRoomIds);
            }
        for (int i = 0; i < SpawnedRoomIds.Length; i++)
        {

            // The seed completes over two frames when CurrMaxRooms is 3 and the GOIDs are A, B and
            // C. Frame one appends "A B C ". Frame two splits that into 4 entries, more than the 3
            // IDs, so GeneratedSeed is set, the trailing space is cut and "A B C" goes to the
            // client.
            if (SpawnedRoomIds.Length >= CurrMaxRooms)
            {
                if(GeneratedSeedArray.Length > SpawnedRoomIds.Length && !GeneratedSeed)
                {
                    GeneratedSeed = true;
                    Seed = Seed.Substring(0, Seed.Length - 1);
                    TheClient.OutgoingSeed = Seed;
                }
                if (!GeneratedSeed)
                {
                    Seed = Seed + SpawnedRoomIds[i].GetComponentInChildren<ObjectID>().GOID + " ";
                }
            }
        }

        // Any other ID count empties the seed, so it survives only frames with exactly
        // CurrMaxRooms IDs.
        if (SpawnedRoomIds.Length != CurrMaxRooms)
        {
            Seed = string.Empty;
        }

        for (int i = 0; i < SpawnedRooms.Length; i++)
        {
       
            if (SpawnedRooms[i].SpawnedRoom == null)
            {
                // Rooms with no SpawnedRoom get this object, so none is left null.
                SpawnedRooms[i].SpawnedRoom = gameObject;
            }
        }

        // For example, with MaxRooms 50 precalculation stops at 51 rooms, while the seed waits for
        // 52 IDs.
        if (SpawnedRooms.Length > MaxRooms)
        {
            PrecalculateBool = false;
        }

    }
}
