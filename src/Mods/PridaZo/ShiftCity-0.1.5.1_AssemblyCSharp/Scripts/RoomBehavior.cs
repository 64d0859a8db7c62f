/*
 * Builds a road out of level pieces, one piece at a time. Each piece's RoomBehavior creates the
 * next prefab at its SnapPoint, gives it a PreviousRoom link and usually disables itself, so the
 * new piece carries the chain on. Every frame it looks up the shared PreCalculate settings and
 * combines its prefab pools into one list. It then either replays a seed by matching ObjectID
 * values, or picks a piece from RngChance, the turn rules and the slope type. SpawnCount is passed
 * down the chain, and a finish piece is placed once it passes MaxRooms.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary> 
/// This class is attached to the level pieces.
/// </summary>

public class RoomBehavior : ModTool.Interface.ModBehaviour {
    
    /// <summary>
    /// Child object named SnapPoint, found in Start; its position and rotation are where the next
    /// piece is placed.
    /// </summary>
    public GameObject SnapPoint;
    /// <summary>
    /// Can be overwritten at runtime by the turn rules below, while StaticPieceType is only read to
    /// decide whether this is a sloped piece.
    /// </summary>
    public TypeList PieceType;
    public TypeList StaticPieceType;
    public LevelTypeList EnvType;
    public StreetWidthType Streetwidth;
    private bool TryToSpawnAgain;

    /// <summary>
    /// Prefab pools, one per kind of piece, that the spawning branches pick from at random.
    /// </summary>
    public UnityEngine.Object[] AllStraightRooms;
    public UnityEngine.Object[] AllLeftTurns;
    public UnityEngine.Object[] AllRightTurns;
    public UnityEngine.Object[] AllCrossSections;
    public UnityEngine.Object[] AllFinishRooms;
    public UnityEngine.Object[] AllStartingRooms;
    public UnityEngine.Object[] AllHillRoads;
    public UnityEngine.Object[] AllHillLeftTurns;
    public UnityEngine.Object[] AllHillRightTurns;

    public GameObject SpawnedRoom;
    public GameObject PreviousRoom;
    public GameObject NewParent;
    public PreCalculate RoomOption;
    public int RandomRoomNumber;
    public GameObject[] AllPieces;

    public int IndexRotation;
    public bool CanSpawnRoom = true;
    public bool EnteredRoom = false;
    public bool NewSpawnedRoom = false;
    public bool FindNewParent = true;
    /// <summary>
    /// Position of this piece in the chain; Start sets it to the previous piece's count plus one.
    /// </summary>
    public int SpawnCount = 0;

    public enum TypeList { StraightPiece, TurnLeftPiece, TurnRightPiece, SloppedPiece };
    public enum LevelTypeList { City, Town, Forest, Beach}
    public enum StreetWidthType { Narrow, Medium, Wide, Highway}

    /// <summary>
    /// Start runs after Instantiate returns and before the first Update, so the PreviousRoom that
    /// the spawner assigns is already set when SpawnCount is copied here, for example 3 on the
    /// previous piece gives 4.
    /// </summary>
    private void Start() {
        SnapPoint = transform.Find("SnapPoint").gameObject;
        SpawnCount = PreviousRoom.GetComponent<RoomBehavior>().SpawnCount;
        SpawnCount++;
    }

    private void Update () {
        
        #region Find Store Preview Finder

        if (RoomOption == null) {
            RoomOption = (PreCalculate)FindObjectOfType(typeof(PreCalculate));
        }

        #endregion

        #region Level piece and rotation finders

        for (int i = 0; i < AllStraightRooms.Length + AllLeftTurns.Length + AllRightTurns.Length + AllFinishRooms.Length + AllStartingRooms.Length + AllHillRoads.Length + AllHillLeftTurns.Length + AllHillRightTurns.Length; i++) {
            AllPieces = new GameObject[i];
        }

        // Pools are laid out in this order: straight, left, right, hill, hill left, hill right,
        // finish.
        AllStraightRooms.CopyTo(AllPieces, 0);
        AllLeftTurns.CopyTo(AllPieces, AllStraightRooms.Length);
        AllRightTurns.CopyTo(AllPieces, AllStraightRooms.Length + AllLeftTurns.Length);

        AllHillRoads.CopyTo(AllPieces, AllStraightRooms.Length + AllLeftTurns.Length + AllRightTurns.Length);
        AllHillLeftTurns.CopyTo(AllPieces, AllStraightRooms.Length + AllLeftTurns.Length + AllRightTurns.Length + AllHillRoads.Length);
        AllHillRightTurns.CopyTo(AllPieces, AllStraightRooms.Length + AllLeftTurns.Length + AllRightTurns.Length + AllHillRoads.Length + AllHillLeftTurns.Length);

        AllFinishRooms.CopyTo(AllPieces, AllStraightRooms.Length + AllLeftTurns.Length + AllRightTurns.Length + AllHillRoads.Length + AllHillLeftTurns.Length + AllHillRightTurns.Length);

        // Moves one slot per frame and wraps, so with 5 pieces an index of 4 becomes Repeat(5, 5)
        // = 0.
        IndexRotation = (int)Mathf.Repeat(IndexRotation + 1, AllPieces.Length);

        #endregion

        #region Generate From Seed

        // Seed replay scans one piece per frame and spawns only when that piece's GOID equals the
        // current seed entry. It then moves the shared seed index on and disables this component.
        if (RoomOption.GenerateFromSeed)
        {
            CanSpawnRoom = false;
            if (AllPieces[IndexRotation].GetComponent<ObjectID>().GOID == RoomOption.SeedArray[RoomOption.CurrSeedArrayIndex] && RoomOption.SpawnedRoomIds.Length != RoomOption.SeedArray.Length) {
                RoomOption.CurrSeedArrayIndex++;
                SpawnedRoom = (GameObject)Instantiate(AllPieces[IndexRotation], SnapPoint.transform.position, SnapPoint.transform.rotation);
                GetComponent<RoomBehavior>().enabled = false;
            }
        }

        #endregion

        #region Level Logic and Rules
        if (CanSpawnRoom) {
            
            // Left and right turns cannot connect to each other. Left can connect to right and right can connect to left.
            if (PreviousRoom != null) {
                // A piece after a right turn becomes a right turn unless it is already a left one,
                // and the same holds the other way round.
                if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnRightPiece && GetComponent<RoomBehavior>().PieceType != TypeList.TurnLeftPiece) {
                    PieceType = TypeList.TurnRightPiece;
                } else if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnLeftPiece && GetComponent<RoomBehavior>().PieceType != TypeList.TurnRightPiece) {
                    PieceType = TypeList.TurnLeftPiece;
                }
            }
            
        }

        #endregion

        #region Spawning Logic

        NewParent = GameObject.Find("RoomParent");

        // Parents this piece under RoomParent. Once it has spawned its successor, the component is
        // switched off.
        if (FindNewParent) {
            transform.parent = NewParent.transform;
            if (transform.parent.name == "RoomParent" && NewSpawnedRoom) {
                gameObject.GetComponent<RoomBehavior>().enabled = false;
            }
        }

        // With no predecessor, the piece acts as its own previous room, so the PreviousRoom
        // lookups below read its own PieceType.
        if (PreviousRoom == null) {
            PreviousRoom = gameObject;
        }

        if (SpawnedRoom == null) {
            SpawnedRoom = gameObject;
        }

        // With MaxRooms 10, SpawnCount 10 is greater than 9, so regular spawning stops and one
        // finish piece is placed. NewSpawnedRoom keeps it from being placed twice.
        if (SpawnCount > (RoomOption.MaxRooms - 1) && CanSpawnRoom) {
            CanSpawnRoom = false;
            if (!NewSpawnedRoom) {
                SpawnedRoom = (GameObject)Instantiate(AllFinishRooms[UnityEngine.Random.Range(0, AllFinishRooms.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation);
                NewSpawnedRoom = true;
            }
        }

        // A sloped piece is always followed by a random hill road while spawning is allowed.
        if (StaticPieceType == TypeList.SloppedPiece) {
            if (CanSpawnRoom) {
                SpawnedRoom = (GameObject)Instantiate(AllHillRoads[UnityEngine.Random.Range(0, AllHillRoads.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation);
                NewSpawnedRoom = true;
                TryToSpawnAgain = false;
                SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;
                gameObject.GetComponent<RoomBehavior>().enabled = false;
            }
        }

        if (StaticPieceType != TypeList.SloppedPiece) {
            #region Streetwidth Information

            // Integer Range excludes its upper bound, so this is 0 for a left turn or 1 for a
            // right turn.
            RandomRoomNumber = UnityEngine.Random.Range(0, 2);
            if (CanSpawnRoom) {
                // RngChance 0 to 5 gives a straight piece and 5 to 10 gives a turn. At exactly 5
                // the straight piece wins, because it is checked first and sets NewSpawnedRoom,
                // which blocks the turn.
                if (RoomOption.RngChance >= 0 && RoomOption.RngChance <= 5 && !NewSpawnedRoom) {
                    SpawnedRoom = (GameObject)Instantiate(AllStraightRooms[UnityEngine.Random.Range(0, AllStraightRooms.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation);
                    NewSpawnedRoom = true;
                    TryToSpawnAgain = false;
                    SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;
                }
                // A left turn is refused when this piece is itself a left turn. If the previous
                // piece was a left turn, TryToSpawnAgain is set instead.
                if (RoomOption.RngChance >= 5 && RoomOption.RngChance <= 10 && RandomRoomNumber == 0 && !NewSpawnedRoom && PieceType != TypeList.TurnLeftPiece && AllLeftTurns.Length > 0) {
                    SpawnedRoom = (GameObject)Instantiate(AllLeftTurns[UnityEngine.Random.Range(0, AllLeftTurns.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation);
                    NewSpawnedRoom = true;
                    TryToSpawnAgain = false;
                    SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;
                    gameObject.GetComponent<RoomBehavior>().enabled = false;
                } else if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnLeftPiece) {
                    TryToSpawnAgain = true;
                }
                if (RoomOption.RngChance >= 5 && RoomOption.RngChance <= 10 && RandomRoomNumber == 1 && !NewSpawnedRoom && PieceType != TypeList.TurnRightPiece) {
                    SpawnedRoom = (GameObject)Instantiate(AllRightTurns[UnityEngine.Random.Range(0, AllRightTurns.Length)], SnapPoint.transform.position, SnapPoint.transform.rotation);
                    NewSpawnedRoom = true;
                    TryToSpawnAgain = false;
                    SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;
                } else if (PreviousRoom.GetComponent<RoomBehavior>().PieceType == TypeList.TurnRightPiece) {
                    TryToSpawnAgain = true;
                }
            }
            // EnteredRoom is set only when no retry is pending from the turn checks.
            if (!TryToSpawnAgain) {
                EnteredRoom = true;
            }
            #endregion
        }

        if (SpawnedRoom == null) {
            SpawnedRoom.GetComponent<RoomBehavior>().PreviousRoom = gameObject;
        }
        #endregion
    }
}
