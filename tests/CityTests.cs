/*
 * Each test drives the city scene frame by frame and checks what the scene's scripts do: roaming,
 * oncoming and looping cars on their waypoints, the cross-road lanes, the ferris wheel, the
 * minimap and skybox cameras, distance culling, the pause menu and the cursor. Where a test moves
 * or disables an object by hand, that overrides what the object's own script would do in that
 * frame.
 */
using UnityEngine;
using Xunit;

public class CityTests : SceneTest
{
    [Fact]
    public void RoamingCarDrivesFromItsStartingWaypointAndBrakesForACarAhead()
    {
        // Car1 is expected to start on the first of Precalculate's StartingPoints and to move up
        // its waypoint indices.
        CarMove car = Find<CarMove>("Car1");
        Scene.Frame();
        Assert.True(car.AtStartingPos);
        Assert.True(car.transform.position == Find<AllWayPoints>("Precalculate").StartingPoints[0].position);
        Scene.Frames(70);
        Assert.Equal(2, car.WaypointsIndex);
        Assert.InRange(car.transform.position.z, 0f, 5f);
        CarMove carAhead = Find<CarMove>("Car3");
        // Disabling Car3's own CarMove keeps it parked on Car1's Braking object instead of driving
        // off.
        carAhead.enabled = false;
        carAhead.transform.position = car.Braking.transform.position;
        Scene.Frames(15);
        // Car1 drops from 10 to 1 while a car sits on its braking spot, and returns to 10 once
        // that car is moved far away.
        Assert.Equal(1, car.CarSpeed);
        carAhead.transform.position = new Vector3(500, 0, -500);
        Scene.Frames(15);
        Assert.Equal(10, car.CarSpeed);
    }

    [Fact]
    public void OncomingCarDrivesTheWaypointsBackwards()
    {
        CarMove car = Find<CarMove>("Car2");
        // Car2 is not assumed to be in place after one frame, so the test waits for AtStartingPos
        // before reading its index.
        FramesUntil(() => car.AtStartingPos);
        int startingWaypoint = car.WaypointsIndex;
        Scene.Frames(60);
        // The index falls by one, so this car walks the waypoint list in reverse.
        Assert.Equal(startingWaypoint - 1, car.WaypointsIndex);
        Assert.InRange(car.transform.position.z, 14f, 17f);
    }

    [Fact]
    public void NonRoamingCarLoopsThroughItsOwnWaypoints()
    {
        CarMove car = Find<CarMove>("Car3");
        Scene.Frames(130);
        Assert.Equal(3, car.WaypointsIndex);
        Scene.Frames(60);
        // After 60 more frames the index is lower than 3, so it wrapped back to the start of the
        // list rather than running past its end.
        Assert.Equal(1, car.WaypointsIndex);
        Assert.InRange(car.transform.position.z, 0f, 2f);
    }

    [Fact]
    public void CrossRoadLanesWrapAndTheFirstSlowsBehindACar()
    {
        CrossRoadCars crossRoad = Find<CrossRoadCars>("CrossRoad");
        // Both cars start just inside the lane ends at ±55. The ranges asserted after 30 frames
        // can only be met if each car crossed its end and wrapped to the far end: −54.9 lands in
        // 50..55 and 54.9 lands in −55..−50.
        crossRoad.CarsPos2[0].localPosition = new Vector3(-2, 0, -54.9f);
        crossRoad.OpposingCarsPos[0].localPosition = new Vector3(2, 0, 54.9f);
        Scene.Frames(30);
        Assert.Equal(10, crossRoad.CarSpeed);
        Assert.InRange(crossRoad.CarsPos[0].localPosition.z, 40f, 49f);
        Assert.InRange(crossRoad.CarsPos2[0].localPosition.z, 50f, 55f);
        Assert.InRange(crossRoad.OpposingCarsPos[0].localPosition.z, -55f, -50f);
        GameObject carAhead = new GameObject("ParkedCar");
        // A bare Collider near the first car of the first lane is all it takes to make the
        // cross-road traffic slow from 10 to 1.
        carAhead.AddComponent<Collider>();
        carAhead.transform.position = crossRoad.CarsPos[0].position + new Vector3(0, 1, -5);
        Scene.Frames(30);
        Assert.Equal(1, crossRoad.CarSpeed);
    }

    [Fact]
    public void FerrisWheelTurnsSpinSpeedDegreesASecondFlippedOrNot()
    {
        Transform wheel = GameObject.Find("FerrisWheel").transform;
        Scene.Frames(60);
        Assert.Equal(10, wheel.localEulerAngles.x, 2);
        Assert.Equal(0, wheel.localEulerAngles.y, 2);
        wheel.GetComponent<FerrisWheel>().flipedwheels = true;
        Scene.Frames(60);
        // Flipping adds 180° of yaw, while the turn about x keeps adding 10° every 60 frames: 10°
        // becomes 20°.
        Assert.Equal(20, wheel.localEulerAngles.x, 2);
        Assert.Equal(180, wheel.localEulerAngles.y, 2);
    }

    [Fact]
    public void MinimapKeepsAbovePlayerWithItsYawAndSkyboxStaysAtTheMainCamera()
    {
        Transform player = GameObject.Find("Player_Human").transform;
        player.position = new Vector3(7, 2, 9);
        player.eulerAngles = new Vector3(0, 30, 0);
        Camera.main.transform.position = new Vector3(1, 2, 3);
        Scene.Frame();
        Transform minimap = GameObject.Find("MinimapCamera").transform;
        // The minimap keeps the player's x and z (7, 9) at a height of 10 and takes the player's
        // 30° yaw.
        Assert.True(minimap.position == new Vector3(7, 10, 9));
        Assert.Equal(30, minimap.eulerAngles.y, 3);
        Assert.True(GameObject.Find("Skybox").transform.position == new Vector3(1, 2, 3));
    }

    [Fact]
    public void MeshCullingSwitchesOffRenderersFartherThan250FromTheCamera()
    {
        MeshRenderer far = Building(new Vector3(300, 0, 0));
        MeshRenderer near = Building(new Vector3(100, 0, 0));
        near.enabled = false;
        GameObject.Find("Player_Human").transform.position = Camera.main.transform.position + new Vector3(0, 0, 400);
        Scene.Frame();
        Assert.False(far.enabled);
        // The near building had been switched off by hand, so this shows that culling also turns
        // renderers back on within 250 units.
        Assert.True(near.enabled);
        // The player stands 400 units from the camera, yet its renderer stays on, so the player is
        // left out of culling.
        Assert.True(GameObject.Find("Player_Human").GetComponentInChildren<MeshRenderer>().enabled);
    }

    /// <summary>
    /// Puts a bare renderer at an offset from the main camera, so only its distance to the camera
    /// decides culling.
    /// </summary>
    static MeshRenderer Building(Vector3 fromCamera)
    {
        GameObject building = new GameObject("Building");
        building.transform.position = Camera.main.transform.position + fromCamera;
        return building.AddComponent<MeshRenderer>();
    }

    [Fact]
    public void MKeyOpensTheMenuAndWidensTheSpawnerCameraOverTheTrack()
    {
        PauseDetection pause = Find<PauseDetection>("PauseMenu");
        Camera spawnerCamera = pause.SpawnerCamera.GetComponent<Camera>();
        // The test waits for the track to finish, since PointsDist is read below.
        FramesUntil(() => Generation.GeneratedSeed);
        Scene.Frame("m");
        Scene.Frames(60);
        Assert.True(pause.MenuCanvas[0].activeInHierarchy);
        Assert.True(Cursor.visible);
        Assert.Equal(1, spawnerCamera.rect.width, 2);
        // The widened orthographic size follows the track size within 100..1100; for example, a
        // PointsDist of 50 gives 100.
        Assert.Equal(Mathf.Clamp(pause.PointsDist, 100, 1100), spawnerCamera.orthographicSize, .5f);
        pause.HideMenu();
        Scene.Frames(60);
        Assert.False(pause.MenuCanvas[0].activeInHierarchy);
        Assert.False(Cursor.visible);
        // Hiding the menu shrinks the spawner camera back to a quarter of the screen's width.
        Assert.Equal(.25f, spawnerCamera.rect.width, 2);
    }

    [Fact]
    public void CursorShowsWhileTheGameIsPaused()
    {
        Scene.Frame();
        Assert.False(Cursor.visible);
        // A time scale of .1 counts as paused and shows the cursor.
        Time.timeScale = .1f;
        Scene.Frame();
        Assert.True(Cursor.visible);
    }
}
