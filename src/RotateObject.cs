/*
 * Orbits the main camera around the object named Container. A one-finger drag changes two angles,
 * a pinch changes the radius r, and every frame the camera is placed on that sphere and aimed at
 * the container.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateObject : MonoBehaviour
{
    private GameObject container;
    /// <summary>
    /// The angles are in radians: xAngle goes around the vertical axis, and yAngle is measured down
    /// from straight above. Starting at 4.71 and 1.50 with r 300 puts the camera about 299 units
    /// toward -z and 21 above the container.
    /// </summary>
    private float xAngle = 4.71f;
    private float yAngle = 1.50f;
    private Vector3 startMousePosition;
    private bool mouseDragging;
    private float startXAngle;
    private float startYAngle;
    private float mouseSpeed = 0.005f;
    private int tapCount;
    public bool zooming;
    public float r = 300;
    void Start()
    {
        container = GameObject.Find("Container");
        Recalculate();
    }
    void Update()
    {

        // Touches over UI, or while a UI element is selected, leave the view alone. A touch is
        // checked by its finger id: with none, the check looks at the mouse only.
        int pointerId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
        if (EventSystem.current.IsPointerOverGameObject(pointerId) || EventSystem.current.currentSelectedGameObject != null)
        {
            return;
        }
        // After a pinch, zooming blocks rotation until every finger lifts, so the finger still
        // down does not spin the view.
        if (Input.touchCount == 1 && !zooming)
        {

            if (Input.GetMouseButtonDown(0))
            {
                startMousePosition = Input.mousePosition;
                startXAngle = xAngle;
                startYAngle = yAngle;
                mouseDragging = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mouseDragging = false;
            }

            if (mouseDragging)
            {
                // Dragging 100 pixels right makes delta.x -100 and turns xAngle by -0.5. The clamp
                // keeps yAngle in 0.1..1.50, so the camera stays above the container and away from
                // the pole.
                Vector3 mouseDelta = startMousePosition - Input.mousePosition;
                xAngle = startXAngle + mouseDelta.x * mouseSpeed;
                yAngle = startYAngle - mouseDelta.y * mouseSpeed;

                yAngle = Mathf.Clamp(yAngle, 0.1f, 1.50f);
            }

        }
        else if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            
            Vector2 touchZeroPreviousPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePreviousPos = touchOne.position - touchOne.deltaPosition;
            float prevMagnitude = (touchZeroPreviousPos - touchOnePreviousPos).magnitude;

            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

            // When the fingers spread, the current distance is larger, so difference is negative
            // and r shrinks, bringing the camera closer.
            float difference = prevMagnitude - currentMagnitude;

            r += difference;

            r = Mathf.Clamp(r, 150f, 1500.0f);
            zooming = true;
            tapCount = 2;
            
        }
        else if (zooming && Input.touchCount == 0)
        {
            zooming = false;
        }
        Recalculate();
    }

    void Recalculate()
    {

        Vector3 pos = container.transform.position;
        pos.x += r * Mathf.Cos(xAngle) * Mathf.Sin(yAngle);
        pos.z += r * Mathf.Sin(xAngle) * Mathf.Sin(yAngle);
        pos.y += r * Mathf.Cos(yAngle);

        Camera.main.transform.position = pos; 
        Camera.main.transform.LookAt(container.transform);
    }
}
