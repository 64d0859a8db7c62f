/*
 * Toggles the menu canvases with M or joystick button 5 and sets cursor visibility from the time
 * scale and menu state. Each frame it eases SpawnerCamera, a top-down orthographic camera, between
 * two layouts. With the menu closed it is a quarter-screen view that follows the main camera. With
 * the menu open it is a full-screen view framing the first and last ObjectID.
 */
using UnityEngine;
using ModTool.Interface;


public class PauseDetection : ModBehaviour
{

    public GameObject[] MenuCanvas;
    public GameObject SpawnerCamera;

    public bool MenuActive = false;

    public ObjectID[] SpawnedRoomIds;
    public float PointsDist;
    public float NewOrthSize;
    private float TempSize;
    private float TempPosX;
    private float TempPosZ;
    private float NewPosX;
    private float NewPosZ;
    private float TempRot;
    private float NewRot;
    private Vector2 ViewportRect;
    private Vector2 TempViewportRect;
    public LayerMask CameraMask;

    public void HideMenu()
    {
        MenuActive = false;
    }

    void Update()
    {
        // The cursor shows whenever time scale is below 0.2 and hides above 0.7 while the menu is
        // closed; in between, it keeps its state.
        if (Time.timeScale < .2f)
        {
            Cursor.visible = true;
        }

        if (Input.GetKeyDown("m") || Input.GetKeyDown("joystick button 5"))
        {
            MenuActive = !MenuActive;
        }

        for (int i = 0; i < MenuCanvas.Length; i++)
        {
            // Canvases appear only with the menu open and time scale above 0.2; otherwise all are
            // hidden.
            if (MenuActive && Time.timeScale > .2f)
            {
                MenuCanvas[i].SetActive(true);
                Cursor.visible = true;
            }
            else
            {                
                MenuCanvas[i].SetActive(false);
            }
        }

        if (Time.timeScale > .7f && !MenuActive)
        {
            Cursor.visible = false;
        }

        

        SpawnedRoomIds = FindObjectsOfType<ObjectID>();

        // Needs at least one ObjectID. The distance between the first and last found becomes the
        // framed size, centered on their midpoint.
        PointsDist = Vector3.Distance(SpawnedRoomIds[0].transform.position, SpawnedRoomIds[SpawnedRoomIds.Length - 1].transform.position);


        if (MenuActive)
        {
           TempSize = PointsDist;
           TempPosX = Mathf.Lerp(SpawnedRoomIds[0].transform.position.x, SpawnedRoomIds[SpawnedRoomIds.Length - 1].transform.position.x, .5f);
           TempPosZ = Mathf.Lerp(SpawnedRoomIds[0].transform.position.z, SpawnedRoomIds[SpawnedRoomIds.Length - 1].transform.position.z, .5f);
            TempViewportRect = new Vector2(1, 1);
            TempRot = 0;
        }
        else
        {
            TempSize = 100;
            TempPosX = Camera.main.transform.position.x;
            TempPosZ = Camera.main.transform.position.z;
            TempViewportRect = new Vector2(.25f, .25f);
            TempRot = Camera.main.transform.eulerAngles.y;
        }


        // Each value closes deltaTime*10 of its gap per frame; at 60 fps, size 100 heading for 400
        // reaches 150 on the first frame. LerpAngle turns the short way, so 350 to 10 passes
        // through 0.
        NewOrthSize = Mathf.Lerp(NewOrthSize, TempSize, Time.deltaTime * 10f);
        NewPosX = Mathf.Lerp(NewPosX, TempPosX, Time.deltaTime * 10f);
        NewPosZ = Mathf.Lerp(NewPosZ, TempPosZ, Time.deltaTime * 10f);
        ViewportRect = Vector2.Lerp(ViewportRect, TempViewportRect, Time.deltaTime * 10f);
        NewRot = Mathf.LerpAngle(NewRot, TempRot, Time.deltaTime * 10f);

        SpawnerCamera.transform.eulerAngles = new Vector3(90, NewRot, 0);
        // The applied size is clamped to 100–1100, while NewOrthSize itself keeps easing
        // unclamped.
        SpawnerCamera.GetComponent<Camera>().orthographicSize = Mathf.Clamp(NewOrthSize, 100f, 1100f);
        SpawnerCamera.GetComponent<Camera>().rect = new Rect(0, 0, ViewportRect.x, ViewportRect.y);
        SpawnerCamera.transform.position = new Vector3(NewPosX, 20, NewPosZ);
        Camera.main.cullingMask = CameraMask;
    }
}
