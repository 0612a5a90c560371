/*
 * Controls the main 2D camera. Before GameStart it acts as a spectator and switches every five
 * seconds to a random red or blue DT building. In auto mode it eases toward the current player.
 * When Y turns auto mode off, the user pans with the middle mouse button, the screen edges or
 * Space. Each LateUpdate also eases the zoom toward cameraSize, rescales rec with the screen and
 * zoom, and keeps an arrow on screen pointing at a red DT building chosen by UpdateDisTarget.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour
{
    public GameObject centralServer;
    public GameObject showtext;
    public GameObject setScreeds;

    public GameObject mouseIcon;
    public GameObject displayDirection;
    private GameObject targetbuild;
    private GameObject player;

    private Vector3 mousePoint;
    private float movementSpeed = 4f;
    private float betweenSpeed = 0.01f;
    private float ratio;

    private float startCameraSize;
    public float cameraSize;

    private float setTime;
    private float timers;

    private Vector3 targetPoint;
    public Data playerData;
    public bool toAuto = true;
    public bool toScreenMove = true;

    public bool moveCamera;
    private float setTimeCam = 5;
    private List<GameObject> tenDTBlue;
    private List<GameObject> tenDTRed;
    private float timerCam;

    public GameObject audioManager;
    public SoundManager soundManager;

    public GameObject rec;

    private void Awake()
    {
        // Follow easing moves a fixed fraction of the gap per frame, so its real speed depends on
        // this frame rate.
        Application.targetFrameRate = 60;
    }
    // Start is called before the first frame update
    void Start()
    {
        startCameraSize = Camera.main.orthographicSize;
        cameraSize = startCameraSize;
        ratio = movementSpeed / startCameraSize;
        targetPoint = transform.position + new Vector3(0, 0, 10);
        tenDTBlue = centralServer.GetComponent<CentralServer>().BlueDT;
        tenDTRed = centralServer.GetComponent<CentralServer>().RedDT;
        // The first random switch comes two seconds in, and later ones every setTimeCam (5)
        // seconds.
        timerCam = 2;
        UpdateDisTarget();
        soundManager = audioManager.GetComponent<SoundManager>();

        rec.transform.localScale = new Vector3(Screen.width / 100f * 1.7f, Screen.height / 100f * 1.7f, 0) * (cameraSize/startCameraSize);
    }
    private void LateUpdate()
    {
        // Scales rec with the screen's pixel size and with zoom; at 1280 pixels wide and the
        // starting zoom, its x scale is 12.8 * 2.14, about 27.4.
        rec.transform.localScale = new Vector3(Screen.width / 100f * 2.14f, Screen.height / 100f * 2.14f, 0) * (cameraSize / startCameraSize);
        DisplayToTarget();
        if (!moveCamera)
        {
            if (timerCam > 0)
            {
                timerCam -= Time.deltaTime;
            }
            else
            {
                timerCam = setTimeCam;
                // Integer Random.Range excludes its upper bound, so temp is 0 or 1, picking red or
                // blue with even odds.
                int temp = Random.Range(0, 2);
                if (temp == 0)
                {
                    int a = Random.Range(0, tenDTRed.Count);
                    SetPlayer(tenDTRed[a]);
                }
                else if (temp == 1)
                {
                    int b = Random.Range(0, tenDTBlue.Count);
                    SetPlayer(tenDTBlue[b]);
                }

            }
        }

        
        if (Input.GetKeyDown(KeyCode.Y))
        {
            if (toAuto)
            {
                toAuto = false;
            }
            else
            {
                toAuto = true;
            }
        }
        if (toAuto)
        {
            // setTime is never assigned in this class, so it stays 0 and the follow point is
            // re-read from the player every frame.
            if (timers <= 0)
            {
                if (player)
                {
                    targetPoint = player.transform.position;
                    timers = setTime;
                }

            }
            else
            {
                timers -= Time.deltaTime;
            }
            // Adding 10 in z lets the camera at z -10 compare against points on the z 0 plane.
            Vector3 position = transform.position + new Vector3(0, 0, 10);
            if (targetPoint != position)
            {
                // Each frame the camera moves betweenSpeed of the remaining gap; for a 10-unit gap
                // that is 0.1 units before GameStart and 0.5 after.
                transform.position += (targetPoint - position) * betweenSpeed;
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.Space))
            {
                FollowPlayer();
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Mouse2))
                {
                    // The press point anchors the drag, and the camera then moves at a constant
                    // speed in the direction from it to the cursor, however far the cursor goes.
                    mousePoint = Input.mousePosition;
                }
                if (Input.GetKey(KeyCode.Mouse2))
                {
                    // The size expression equals cameraSize, so the speed is movementSpeed * ratio
                    // * cameraSize per second; with a start size of 5 and a zoom of 5 that is 16
                    // units per second, doubling at a zoom of 10.
                    transform.position += (Input.mousePosition - mousePoint).normalized * movementSpeed * Time.deltaTime * ratio * (startCameraSize + (cameraSize - startCameraSize));
                }
                else if(toScreenMove)
                {
                    Vector3 mousePosition = Input.mousePosition;
                    // A cursor within 5 pixels of a border pans that way at the same zoom-scaled
                    // speed, and a corner pans on both axes.
                    if (mousePosition.x > (Screen.width - 5))
                    {
                        transform.position += new Vector3(Time.deltaTime * ratio * (startCameraSize + (cameraSize - startCameraSize))*movementSpeed,0,0);
                    }
                    if (mousePosition.x < 5)
                    {
                        transform.position += new Vector3(-Time.deltaTime * ratio * (startCameraSize + (cameraSize - startCameraSize)) * movementSpeed, 0, 0);
                    }
                    if (mousePosition.y > (Screen.height - 5))
                    {
                        transform.position += new Vector3(0, Time.deltaTime * ratio * (startCameraSize + (cameraSize - startCameraSize)) * movementSpeed, 0);
                    }
                    if (mousePosition.y < 5)
                    {
                        transform.position += new Vector3(0, -Time.deltaTime * ratio * (startCameraSize + (cameraSize - startCameraSize)) * movementSpeed, 0);
                    }
                }
                
            }
        }


        float scrollMovement = Input.GetAxis("Mouse ScrollWheel");
        if (Input.GetKey(KeyCode.Alpha0))
        {
            cameraSize = startCameraSize;
        }
        else
        {
            // Scrolling forward lowers the size (zooms in), clamped to 2..12, and the wheel acts
            // only while cameraSize is already inside that range.
            if (cameraSize >= 2 && cameraSize <= 12)
            {
                cameraSize = cameraSize + (-scrollMovement);
                if (cameraSize < 2)
                {
                    cameraSize = 2;
                }
                if (cameraSize > 12)
                {
                    cameraSize = 12;
                }
            }
        }
        
        // The orthographic size covers a third of the remaining gap each frame; from 5 toward 8 it
        // goes 6, 6.67, 7.11.
        if(System.Math.Abs(cameraSize - Camera.main.orthographicSize) > 0)
        {
            Camera.main.orthographicSize = Camera.main.orthographicSize + (cameraSize - Camera.main.orthographicSize) / 3;
        }
    }
    public void SetPlayer(GameObject player)
    {
        this.player = player;
        // A null player clears the follow target but keeps the previous playerData.
        if (player)
        {
            playerData = this.player.GetComponent<Data>();
        }

    }
    public GameObject GetPlayer()
    {
        return player;
    }
    public void FollowPlayer()
    {
        if (player)
        {
            this.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        }
    }
    public void SetScreen()
    {
        // The resolution comes from the label's exact text, text matching none of the listed sizes
        // changes nothing, and the current fullscreen state is kept.
        string screedS = setScreeds.GetComponent<Text>().text;
        bool ifSFK = Screen.fullScreen;
        if (screedS == "1280 X 720")
        {
            Screen.SetResolution(1280, 720, ifSFK);
            Debug.Log("1280 X 720");
            return;
        }
        if (screedS == "800 X 600")
        {
            Screen.SetResolution(800, 600, ifSFK);
            Debug.Log("800 X 600");
            return;
        }
        if (screedS == "1024 X 768")
        {
            Screen.SetResolution(1024, 768, ifSFK);
            Debug.Log("1024 X 768");
            return;
        }
        if (screedS == "1366 X 768")
        {
            Screen.SetResolution(1366, 768, ifSFK);
            Debug.Log("1366 X 768");
            return;
        }
        if (screedS == "2560 X 1600")
        {
            Screen.SetResolution(2560, 1600, ifSFK);
            Debug.Log("2560 X 1600");
            return;
        }
        if (screedS == "1920 X 1080")
        {
            Screen.SetResolution(1920, 1080, ifSFK);
            Debug.Log("1920 X 1080");
            return;
        }
        if (screedS == "1600 X 900")
        {
            Screen.SetResolution(1600, 900, ifSFK);
            Debug.Log("1600 X 900");
            return;
        }
        if (screedS == "800 X 450")
        {
            Screen.SetResolution(800, 450, ifSFK);
            Debug.Log("800 X 450");
            return;
        }
    }
    public void GameStart()
    {
        moveCamera = true;
        // Stops the random switching and raises follow easing from 1% to 5% of the gap per frame.
        betweenSpeed = 0.05f;
    }
    private void DisplayToTarget()
    {

        if (targetbuild)
        {
            PublicStaticMethods.TurnTo(displayDirection, targetbuild.transform.position, 90);
            Vector3 direction = (targetbuild.transform.position - displayDirection.transform.position).normalized;
            // The arrow steps 0.5 units toward the building each frame, and if that brings it
            // within 1.25 units it is placed exactly 1.25 units short on the same line.
            displayDirection.transform.position = displayDirection.transform.position + direction * 0.5f;
            if((targetbuild.transform.position - displayDirection.transform.position).magnitude < 1.25f)
            {
                displayDirection.transform.position = targetbuild.transform.position + direction * -1.25f;
            }
            float disx = Camera.main.WorldToScreenPoint(displayDirection.transform.position).x - Camera.main.WorldToScreenPoint(transform.position).x;
            float disy = Camera.main.WorldToScreenPoint(displayDirection.transform.position).y - Camera.main.WorldToScreenPoint(transform.position).y;
            // Margins are given for 1280x720 and scaled; at 1920 wide ratiox is 1.5, so the
            // 40-pixel side margin becomes 60 and disx is clamped to ±900. The bottom margin is
            // 140 scaled pixels, and Screen.width / 2 is integer division.
            float ratiox = Screen.width / 1280f;
            float ratioy = Screen.height / 720f;
            if (disx < -(Screen.width / 2) + (40 * ratiox))
            {
                disx = -(Screen.width / 2) + (40 * ratiox);
            }else if(disx > (Screen.width / 2) - (40 * ratiox))
            {
                disx = (Screen.width / 2) - (40 * ratiox);
            }
            if (disy < -(Screen.height / 2) + (140 * ratioy))
            {
                disy = -(Screen.height / 2) + (140 * ratioy);
            }
            else if (disy > (Screen.height / 2) - (40 * ratioy))
            {
                disy = (Screen.height / 2) - (40 * ratioy);
            }
            Vector3 cameraPosition = Camera.main.WorldToScreenPoint(transform.position);
            // The clamped offset is added to the camera's screen point with a z of 10, the
            // camera's distance to the plane, so the arrow lands back on the z 0 plane.
            Vector3 targetPosition2 = Camera.main.ScreenToWorldPoint(cameraPosition + new Vector3(disx, disy, 10));
            displayDirection.transform.position = targetPosition2;
        }
       
    }
    public void UpdateDisTarget()
    {
        // Only red DT buildings are searched, and the first one not broken becomes the arrow's
        // target; if the list is empty or all are broken, the previous target stays.
        List<GameObject> tenDT = centralServer.GetComponent<CentralServer>().RedDT;
        if (tenDT.Count != 0)
        {
            for (int i = 0; i < tenDT.Count; i++)
            {
                if (!tenDT[i].GetComponent<Data>().broken)
                {
                    targetbuild = tenDT[i];
                    break;
                }
            }
        }
    }
}
