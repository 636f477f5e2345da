/*
 * Frames a group of registered transforms with an orthographic camera. Each frame while isScale is
 * on, it takes the bounding box of their positions, derives a target half-height and centre, and
 * eases the camera toward both with SmoothDamp. Other code adds and removes transforms through the
 * static methods, which reach the scene's instance found lazily by the instance property. The
 * centre is clamped first to GameController's visibleArena using the current view size, then after
 * smoothing to areaRect using the smoothed size, so SetSize and SetRect supply the limits this
 * math relies on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraScaler : MonoBehaviour
{
    private static CameraScaler _instance = null;
    /// <summary>
    /// Created on first access, so registration does not depend on Awake having run.
    /// </summary>
    private List<Transform> objects
    {
        get { if (_objects == null) {
                _objects = new List<Transform>();
            }
            return _objects;
        }
    }
    private List<Transform> _objects;

    /// <summary>
    /// Looks up the scene's CameraScaler once and caches it; if none exists it returns null and the
    /// static add and remove methods throw NullReferenceException.
    /// </summary>
    public static CameraScaler instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CameraScaler>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Upper bound for the target size; minSize stays 0 until SetSize is called.
    /// </summary>
    private float maxSize = 100f;
    private float minSize;
    private float leftBorder = 0.1f;
    private float rightBorder = 0.1f;
    private float topBorder = 0.1f;
    private float bottomBorder = 0.1f;
    private float xmin = float.PositiveInfinity, xmax = float.NegativeInfinity, ymin = float.PositiveInfinity, ymax = float.NegativeInfinity;
    private float size;
    /// <summary>
    /// SmoothDamp velocity state, one per eased value, kept across frames so the easing continues
    /// from frame to frame.
    /// </summary>
    private float scaleSpeed;
    private float xMoveSpeed;
    private float yMoveSpeed;
    private Vector3 cameraPosition;
    private Camera mainCamera;

    public static void AddObjectToList(Transform body)
    {
        // Duplicates are ignored; removal deletes one entry and does nothing if the transform is
        // absent.
        if (!instance.objects.Contains(body))
        {
            instance.objects.Add(body);
        }
    }
    public static void AddObjectToList(GameObject body)
    {
        AddObjectToList(body.transform);
    }
    public static void RemoveObjectFromList(Transform body)
    {
        instance.objects.Remove(body);
    }
    public static void RemoveObjectFromList(GameObject body)
    {
        RemoveObjectFromList(body.transform);
    }
    void Awake()
    {
        // Requires a Camera on the same GameObject; the z of cameraPosition is taken here and
        // kept, since Update writes only x and y.
        mainCamera = GetComponent<Camera>();
        size = mainCamera.orthographicSize;
        cameraPosition = mainCamera.transform.position;
    }

    public bool isScale;
    public float scaleTime;
    public void SetSize(float minSize, float maxSize)
    {
        this.minSize = minSize;
        this.maxSize = maxSize;
    }
    private Rect areaRect;
    public void SetRect(Rect source)
    {
        areaRect = source;
    }
    void Update()
    {
        if (isScale)
        {
            // With nothing registered the camera keeps its last size and position.
            if (objects.Count == 0)
                return;
            xmin = ymin = float.PositiveInfinity;
            xmax = ymax = float.NegativeInfinity;
            foreach (Transform t in objects)
            {
                if (t.position.x < xmin)
                    xmin = t.position.x;
                if (t.position.y < ymin)
                    ymin = t.position.y;
                if (t.position.x > xmax)
                    xmax = t.position.x;
                if (t.position.y > ymax)
                    ymax = t.position.y;
            }

            // Size is the half height, measured from the world origin, not from the group's centre:
            // objects at x=-3 and x=8 with height ≤ 2 and aspect 1.5 give size 8 / 1.5.
            size = Mathf.Max(Mathf.Abs(ymin), Mathf.Abs(ymax));
            size = Mathf.Max(Mathf.Max(size, Mathf.Abs(xmin) / mainCamera.aspect), Mathf.Abs(xmax) / mainCamera.aspect);
            size = Mathf.Min(size, maxSize);
            size = Mathf.Max(size, minSize);

            // Midpoint of the box: objects at x=-3 and x=8 centre the camera at x=2.5.
            cameraPosition.x = (xmin + xmax) * 0.5f;
            cameraPosition.y = (ymin + ymax) * 0.5f;

            // Uses the current size, not the new target, so this arena clamp lags behind the zoom
            // while it eases.
            float viewWidth = mainCamera.orthographicSize * mainCamera.aspect;
            float viewHeight = mainCamera.orthographicSize;
            if (cameraPosition.x - viewWidth < GameController.instance.visibleArena.xMin)
                cameraPosition.x = GameController.instance.visibleArena.xMin + viewWidth;
            if (cameraPosition.x + viewWidth > GameController.instance.visibleArena.xMax)
                cameraPosition.x = GameController.instance.visibleArena.xMax - viewWidth;
            if (cameraPosition.y - viewHeight < GameController.instance.visibleArena.yMin)
                cameraPosition.y = GameController.instance.visibleArena.yMin + viewHeight;
            if (cameraPosition.y + viewHeight > GameController.instance.visibleArena.yMax)
                cameraPosition.y = GameController.instance.visibleArena.yMax - viewHeight;

            // Clamped again so the eased size stays within minSize and maxSize; scaleTime is
            // SmoothDamp's approximate time to reach the target.
            mainCamera.orthographicSize = Mathf.Clamp(Mathf.SmoothDamp(mainCamera.orthographicSize, size, ref scaleSpeed, scaleTime), minSize, maxSize);
            // Keeps the view's half-width inside areaRect, using the size just set on the line
            // above.
            cameraPosition.x = Mathf.Clamp(Mathf.SmoothDamp(mainCamera.transform.position.x, cameraPosition.x, ref xMoveSpeed, scaleTime), areaRect.xMin + mainCamera.orthographicSize * mainCamera.aspect, areaRect.xMax - mainCamera.orthographicSize * mainCamera.aspect);
            cameraPosition.y = Mathf.Clamp(Mathf.SmoothDamp(mainCamera.transform.position.y, cameraPosition.y, ref yMoveSpeed, scaleTime), areaRect.yMin + mainCamera.orthographicSize, areaRect.yMax - mainCamera.orthographicSize);
            mainCamera.transform.position = cameraPosition;
        }
    }
}
