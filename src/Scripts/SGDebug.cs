/*
 * A scene behaviour that offers static debug helpers. Awake stores itself as Instance, looks up a
 * console text and an FPS panel among its objects by name, and hides the console. AddPoint and
 * LogInConsole act only while the build settings' debug mode is on. AddPoint loads the point
 * prefab and creates a container object the first time it needs them. LogInConsole writes to the
 * console cached by Awake, so Awake must run before any logging.
 */
using UnityEngine;

using TMPro;

// -------------------------------------------//
// SGDebug, a unity behaviour to use for debug purpose
//
//---
//
public class SGDebug : MonoBehaviour
{
    public const string MissingWord = "_MissingWord";

    #region INSTANCE
    
    public static SGDebug Instance { get; private set; }
    
    /// <summary>console UI Text</summary>
    static TMP_Text console;
    // A point Instance
    static GameObject debugPoint;
    // Container for spawn
    static GameObject pointContainer;
    // Panel container
    static GameObject fps;
    
    void Awake()
    {
        Instance= this;
        console = gameObject.GetComponentNamed<TMP_Text>("Console", true);
       // The gameObject "FPS Panel" of the canvas "DebugCanvas"
        fps = gameObject.GetComponentNamed<Transform>("FPS Panel", true).gameObject;
        // The console starts hidden, and LogInConsole changes only its text, not this active
        // state.
        console.gameObject.SetActive(false);
    }

    #endregion

    //<========================================FUNCTIONS>

    /// <summary>
    /// Spawn a point (default red), at pos
    /// </summary>
    public static void AddPoint(Vector3 pos, Color color = default, Transform parent = null)
    {
        if(GameManager.BuildSettings.DebugMode)
        {
            if (debugPoint == null)
            {
                debugPoint = Resources.Load<GameObject>("DebugPoint");
            }

            if (pointContainer == null)
            {
                pointContainer = new GameObject();
            }

            // Points given no parent go under the shared container, which is created once above.
            parent = parent == null ? pointContainer.transform : parent;
            GameObject point = Object.Instantiate(debugPoint);
            point.transform.SetParent(parent);
            point.transform.position = pos;
            // default(Color) is transparent black (0,0,0,0), so passing that exact color also
            // gives red.
            color = color == default ? Color.red : color;
            point.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public static void Log<T>(T msg)
    {
        Debug.Log(msg.ToString());
    }

    public static void LogInConsole(string txt, bool addLine = false)
    {
        if(GameManager.BuildSettings.DebugMode)
        {
            if(!addLine)
            {
                console.text = txt;
            }
            else
            {
                console.text += "\n" + txt;
            }
        }
    }
}
