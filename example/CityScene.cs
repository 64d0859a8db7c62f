/*
 * Builds the city scene in code, with no scene file. Make creates positioned GameObjects. Field
 * adds an InputField with a child Text. Piece and Room turn Scene.Prefab objects into track piece
 * templates that carry an ID, a renderer, two lane waypoints and, for rooms, a RoomBehavior and a
 * snap point. Build sets up the generator, the six room templates and the finish piece, and gives
 * every room the same template lists. Only then does it instantiate the starting line, because
 * Object.Instantiate copies field values as they stand at that call. It then places traffic,
 * props, the player, cameras, menus, timer triggers and the network client.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that the game and the mod's prefabs give: the track pieces, traffic, city props, cameras,
/// menus, timer and network manager, with the settings that the scripts look up.
/// </summary>
public static class CityScene
{
    public static void Build()
    {
        GameObject precalculate = new GameObject("Precalculate");
        PreCalculate generation = precalculate.AddComponent<PreCalculate>();
        AllWayPoints wayPoints = precalculate.AddComponent<AllWayPoints>();
        wayPoints.GenerationStatus = generation;
        // Two slots each, matching the two start points and two oncoming points that the starting
        // line carries; they are left null here.
        wayPoints.StartingPoints = new Transform[2];
        wayPoints.OncomingStartingPoints = new Transform[2];
        generation.TheRoomParent = new GameObject("RoomParent");
        generation.Seed = "";
        generation.SeedLoader = Field("seed");
        // The seed field and textField share one Text component, so both see the same text.
        generation.textField = generation.SeedLoader.textComponent;
        generation.SpawnNumSettings = Field("rooms").textComponent;
        generation.GenSeedResults = Field("SeedResults");

        // Straight pieces put their snap point 20 units ahead. The turns below put it 10 ahead and
        // 10 to the side, yawed -90 for left and 90 for right.
        GameObject startingLine = Room("StartingLine", "S", new Vector3(0, 0, 20), 0, RoomBehavior.TypeList.StraightPiece);
        // Set on the template before Instantiate, so the copy carries the tag, and FindWithTag
        // finds that live copy rather than the template, since templates stay out of searches.
        startingLine.tag = "GameController";
        startingLine.GetComponent<RoomBehavior>().SpawnCount = -1;
        startingLine.GetComponent<RoomBehavior>().FindNewParent = false;
        CityStartingWaypoints startWaypoints = startingLine.AddComponent<CityStartingWaypoints>();
        // Start points sit at x=2 and oncoming ones at x=-2, the same lane offsets as each piece's
        // Waypoint and OncomingWaypoint and as Car1 and Car2.
        startWaypoints.StartlinePoints = new[] { Make("StartPoint", new Vector3(2, 0, -10), startingLine.transform), Make("StartPoint", new Vector3(2, 0, 0), startingLine.transform) };
        startWaypoints.OncomingStartlinePoints = new[] { Make("OncomingStartPoint", new Vector3(-2, 0, -10), startingLine.transform), Make("OncomingStartPoint", new Vector3(-2, 0, 0), startingLine.transform) };
        GameObject straight = Room("Straight", "A", new Vector3(0, 0, 20), 0, RoomBehavior.TypeList.StraightPiece);
        GameObject slope = Room("Slope", "B", new Vector3(0, 0, 20), 0, RoomBehavior.TypeList.StraightPiece);
        // Room sets PieceType and StaticPieceType to one value, so after this line the slope has
        // StraightPiece as PieceType but SloppedPiece as StaticPieceType.
        slope.GetComponent<RoomBehavior>().StaticPieceType = RoomBehavior.TypeList.SloppedPiece;
        GameObject hillRoad = Room("HillRoad", "H", new Vector3(0, 0, 20), 0, RoomBehavior.TypeList.StraightPiece);
        GameObject leftTurn = Room("LeftTurn", "L", new Vector3(-10, 0, 10), -90, RoomBehavior.TypeList.TurnLeftPiece);
        GameObject rightTurn = Room("RightTurn", "R", new Vector3(10, 0, 10), 90, RoomBehavior.TypeList.TurnRightPiece);
        // Built with Piece rather than Room, so it has no RoomBehavior or snap point and is left
        // out of the loop below.
        GameObject finish = Piece("Finish", "F");
        finish.AddComponent<SetRoomParent>();
        finish.AddComponent<Collider>().radius = 3;
        finish.AddComponent<TimerTrigger>().IsFinish = true;
        // Every room, the starting line included, gets the same template lists; both hill turn
        // lists share one empty array.
        foreach (RoomBehavior room in new[] { startingLine, straight, slope, hillRoad, leftTurn, rightTurn }.Select(p => p.GetComponent<RoomBehavior>()))
        {
            room.AllStraightRooms = new Object[] { straight, slope };
            room.AllLeftTurns = new Object[] { leftTurn };
            room.AllRightTurns = new Object[] { rightTurn };
            room.AllFinishRooms = new Object[] { finish };
            room.AllStartingRooms = new Object[] { startingLine };
            room.AllHillRoads = new Object[] { hillRoad };
            room.AllHillLeftTurns = room.AllHillRightTurns = new Object[0];
        }
        generation.TrackPieces = new[] { startingLine };
        // Only this copy of the starting line enters the scene. Object.Instantiate points
        // references to the starting line or its children at the copy, so its self-references set
        // above now name the copy, while links to the other templates still name the templates.
        Object.Instantiate(startingLine, Vector3.zero, Quaternion.identity);

        Car("Car1", new Vector3(2, 0, -8)).IsRoaming = true;
        CarMove oncoming = Car("Car2", new Vector3(-2, 0, 20));
        // The chained assignment sets both flags true.
        oncoming.IsRoaming = oncoming.OncomingTraffic = true;
        // Car3 gets four world-space points forming a square 10 units a side, from (30,0,0) round
        // to (40,0,0).
        Car("Car3", new Vector3(30, 0, 0)).Waypoints = new[] { Make("Car3Route", new Vector3(30, 0, 0)), Make("Car3Route", new Vector3(30, 0, 10)), Make("Car3Route", new Vector3(40, 0, 10)), Make("Car3Route", new Vector3(40, 0, 0)) };

        CrossRoadCars crossRoad = Make("CrossRoad", new Vector3(100, 0, 100)).gameObject.AddComponent<CrossRoadCars>();
        // The cars are children of the crossroad, so positions are local to (100,0,100): (-6,0,50)
        // lands at world (94,0,150). Cars at x=-6 and -2 face yaw 180, and those at x=2 and 6 face
        // yaw 0.
        crossRoad.CarsPos = new[] { CrossCar(crossRoad, new Vector3(-6, 0, 50), 180) };
        crossRoad.CarsPos2 = new[] { CrossCar(crossRoad, new Vector3(-2, 0, 0), 180) };
        crossRoad.OpposingCarsPos = new[] { CrossCar(crossRoad, new Vector3(2, 0, -50), 0) };
        crossRoad.OpposingCarsPos2 = new[] { CrossCar(crossRoad, new Vector3(6, 0, 0), 0) };
        // Only CarSpeed2 to CarSpeed4 are set; CarSpeed keeps its default.
        crossRoad.CarSpeed2 = crossRoad.CarSpeed3 = crossRoad.CarSpeed4 = 8;
        Make("FerrisWheel", new Vector3(-60, 20, 60)).gameObject.AddComponent<FerrisWheel>();

        Transform player = Make("Player_Human", new Vector3(2, 0, 0));
        player.gameObject.AddComponent<Collider>();
        Make("Body", Vector3.zero, player).gameObject.AddComponent<MeshRenderer>();
        Transform mainCamera = Make("MainCamera", new Vector3(2, 3, -10));
        // Camera.main finds its camera through this tag.
        mainCamera.gameObject.tag = "MainCamera";
        mainCamera.gameObject.AddComponent<Camera>();
        mainCamera.gameObject.AddComponent<MeshCulling>();
        Make("Skybox", Vector3.zero).gameObject.AddComponent<FollowCamera>();
        // The Camera and FollowPlayer end up on the same object.
        Make("MinimapCamera", Vector3.zero).gameObject.AddComponent<Camera>().gameObject.AddComponent<FollowPlayer>();
        PauseDetection pause = Make("PauseMenu", Vector3.zero).gameObject.AddComponent<PauseDetection>();
        pause.MenuCanvas = new[] { Make("MenuCanvas", Vector3.zero).gameObject };
        pause.SpawnerCamera = Make("SpawnerCamera", Vector3.zero).gameObject;
        pause.SpawnerCamera.AddComponent<Camera>();

        InputField timerField = Field("TimerField");
        timerField.gameObject.AddComponent<EventTimer>().TimerString = timerField;
        // The player at (2,0,0) is 0 from StartTrigger, under 1.5+0.5, so the first frame reports
        // an enter. SecondStartTrigger at (-2,0,0) is 4 away, beyond 2.
        StartTrigger("StartTrigger", new Vector3(2, 0, 0)).IsFirstStartTrigger = true;
        StartTrigger("SecondStartTrigger", new Vector3(-2, 0, 0)).IsSecondStartTrigger = true;

        Client client = new GameObject("NetworkManager").AddComponent<Client>();
        client.ip = "127.0.0.1";
        generation.TheClient = client;
    }

    /// <summary>
    /// The parent is set before localPosition because the parent setter keeps the world position.
    /// Only the later localPosition write makes the vector local to the parent; with no parent the
    /// two coincide.
    /// </summary>
    static Transform Make(string name, Vector3 localPosition, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = localPosition;
        return made.transform;
    }

    static InputField Field(string name)
    {
        InputField field = Make(name, Vector3.zero).gameObject.AddComponent<InputField>();
        field.textComponent = Make("Text", Vector3.zero, field.transform).gameObject.AddComponent<Text>();
        return field;
    }

    /// <summary>
    /// Scene.Prefab marks the root as a template, and the waypoint children count as templates
    /// through that root, so none is live until copied.
    /// </summary>
    static GameObject Piece(string name, string id)
    {
        GameObject piece = Scene.Prefab(name);
        piece.AddComponent<ObjectID>().GOID = id;
        piece.AddComponent<MeshRenderer>();
        Make("Waypoint", new Vector3(2, 0, 5), piece.transform).gameObject.AddComponent<WayPointID>();
        Make("OncomingWaypoint", new Vector3(-2, 0, 5), piece.transform).gameObject.AddComponent<OncomingWPID>();
        return piece;
    }

    /// <summary>
    /// PreviousRoom points at the piece itself; snapYaw turns the snap point about y only.
    /// </summary>
    static GameObject Room(string name, string id, Vector3 snapPoint, float snapYaw, RoomBehavior.TypeList type)
    {
        GameObject piece = Piece(name, id);
        RoomBehavior room = piece.AddComponent<RoomBehavior>();
        room.PieceType = room.StaticPieceType = type;
        room.PreviousRoom = piece;
        Make("SnapPoint", snapPoint, piece.transform).localEulerAngles = new Vector3(0, snapYaw, 0);
        return piece;
    }

    /// <summary>
    /// The brake trigger sits 3 units ahead in the car's frame and moves with it. It shares the
    /// car's root, so the host never tests it against the car's own collider.
    /// </summary>
    static CarMove Car(string name, Vector3 position)
    {
        Transform car = Make(name, position);
        car.gameObject.AddComponent<Collider>();
        car.gameObject.AddComponent<MeshRenderer>();
        CarMove move = car.gameObject.AddComponent<CarMove>();
        Transform brakeTrigger = Make("BrakeTrigger", new Vector3(0, 0, 3), car);
        brakeTrigger.gameObject.AddComponent<Collider>().radius = 2;
        move.Braking = brakeTrigger.gameObject.AddComponent<CarTrigger>();
        return move;
    }

    static Transform CrossCar(CrossRoadCars crossRoad, Vector3 localPosition, float yaw)
    {
        Transform car = Make("CrossCar", localPosition, crossRoad.transform);
        car.localEulerAngles = new Vector3(0, yaw, 0);
        car.gameObject.AddComponent<Collider>();
        return car;
    }

    static TimerTrigger StartTrigger(string name, Vector3 position)
    {
        Transform trigger = Make(name, position);
        // Radius 1.5 plus a default collider's 0.5 means an overlap below a distance of 2.
        trigger.gameObject.AddComponent<Collider>().radius = 1.5f;
        return trigger.gameObject.AddComponent<TimerTrigger>();
    }
}
