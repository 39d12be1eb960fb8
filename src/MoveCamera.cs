/*
 * Pans a top-down camera by mouse or one-finger drag and zooms it by scroll wheel or two-finger
 * pinch, keeping its height and X/Z in PlayerPrefs and restoring them in Awake. mTopPosPre and
 * mBottomPosPre mark the corners of the view, offset from the camera by its height times rateX and
 * rateY. Both pan and zoom compare these markers with mLimitMin and mLimitMax to keep the view
 * within bounds. isZoom blocks panning while a pinch is changing the height, and Global.isPressed
 * is set while a drag moves the camera.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    /// <summary>
    /// Pointer position at the last drag step; it is reset after each move, so each frame uses only
    /// its own delta.
    /// </summary>
    Vector2 curMouse;

    public Transform mTopPosPre;
    public Transform mBottomPosPre;

    /// <summary>
    /// Ground offset per unit of camera height: rateY along Z, and rateX along X scaled by the
    /// screen's aspect ratio.
    /// </summary>
    float rateY;
    float rateX;
    float mLimitMax;
    float mLimitMin;
    bool isZoom;

    Vector3 velocity;

    /// <summary>
    /// Saved heights of 10 or less are ignored. Maps up to 9 cap the height at 32 and keep the
    /// scene's X/Z; later maps restore X and Z when they are nonzero.
    /// </summary>
    void Awake()
    {
        Vector3 pos = transform.position;
        if (PlayerPrefs.GetFloat("CameraPos") > 10)
        {
            pos.y = PlayerPrefs.GetFloat("CameraPos");
            if (Global.sMap <= 9)
            {
                if (pos.y > 32)
                {
                    pos.y = 32;
                }
            }
            else
            {
                if (PlayerPrefs.GetFloat("CameraPosX") != 0)
                {
                    pos.x = PlayerPrefs.GetFloat("CameraPosX");
                }
                if (PlayerPrefs.GetFloat("CameraPosZ") != 0)
                {
                    pos.z = PlayerPrefs.GetFloat("CameraPosZ");
                }
            }
            transform.position = pos;
        }
    }

    void Start()
    {
        isZoom = false;
        // Bounds for the corner markers on both X and Z: 1 to 62, or 1 to 95 from map 10 on.
        mLimitMin = 1.0f;
        mLimitMax = 62.0f;
        if (Global.sMap >= 10)
        {
            mLimitMax = 95;
        }

        // E.g. at 1920x1080, rateY is 0.4625 and rateX is about 0.822. A camera at (30, 40, 20)
        // then puts the top marker at X 62.9, Z 38.5 and the bottom marker at X -2.9, Z 1.5.
        rateY = 18.5f/40.0f;
        rateX = rateY * Screen.width / Screen.height;

        Vector3 pos = mTopPosPre.position;
        pos.x = transform.position.x + transform.position.y * rateX;
        pos.z = transform.position.z + transform.position.y * rateY;
        mTopPosPre.position = pos;

        pos = mBottomPosPre.position;
        pos.x = transform.position.x - transform.position.y * rateX;
        pos.z = transform.position.z - transform.position.y * rateY;
        mBottomPosPre.position = pos;
    }

    /// <summary>
    /// A press records the pointer, holding moves the camera by the per-frame delta, and release
    /// clears Global.isPressed. Pressing and holding are ignored while isZoom is set.
    /// </summary>
    void moveCamera()
    {
        if (Input.GetMouseButtonDown(0) && !isZoom)
        {
            curMouse = Input.mousePosition;
        }
        else if(Input.GetMouseButton(0) && !isZoom)
        {           
            Vector2 cMouse = Input.mousePosition;
            Vector2 direction = cMouse - curMouse; 
            
            if (!direction.Equals(Vector2.zero))
            {
                float  mRange = 0.2f;
                float mLimitDistance = 5;
                if (Time.timeScale > 1.0f)
                {
                    // At faster game speed the per-frame cap shrinks, e.g. a timeScale of 2 gives
                    // 2.5 units.
                    mLimitDistance = mLimitDistance / Time.timeScale; 
                }
                // Pixels become world units, and more units when the camera is lower. E.g. dpi 320
                // at height 40 turns a 20-pixel drag into 3.125 units, and each axis is then
                // capped at mLimitDistance.
                direction = 2000 * direction / (Screen.dpi * transform.position.y);
                if (direction.x > mLimitDistance)
                {
                    direction.x = mLimitDistance;
                }
                else if (direction.x < -mLimitDistance)
                {
                    direction.x = -mLimitDistance;
                }
            
                if (direction.y > mLimitDistance)
                {
                    direction.y = mLimitDistance;
                }
                else if (direction.y < -mLimitDistance)
                {
                    direction.y = -mLimitDistance;
                }                

                Global.isPressed = true;    

                float x = transform.position.x + direction.x;
                float z = transform.position.z + direction.y;

                // An axis moves only past the 0.2 dead zone, and only while the marker on that
                // side is still within the bounds; screen Y drives world Z.
                if ((direction.y > mRange && mTopPosPre.position.z < mLimitMax) || (direction.y < -mRange && mBottomPosPre.position.z > mLimitMin))
                {
                }                
                else
                {
                    z = transform.position.z;
                }

                if ((direction.x > mRange && mTopPosPre.position.x < mLimitMax) || (direction.x < -mRange && mBottomPosPre.position.x > mLimitMin))
                {
                }
                else
                {
                    x = transform.position.x;
                }

                // The lerp factor stays between 0.2 and 0.5; e.g. at 60 fps, 10 × 0.0167 is below
                // 0.2 and is raised to 0.2.
                float speed = 10 * Time.smoothDeltaTime;
                if (speed > 0.5f)
                {
                    speed = 0.5f;
                }
                else if (speed < 0.2f)
                {
                    speed = 0.2f;
                }

                transform.position = Vector3.Lerp(transform.position, new Vector3(x, transform.position.y, z), speed);

                curMouse = Input.mousePosition;                
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Global.isPressed = false;
        }
    }

    void zoomCamera()
    {
        // The scroll axis is scaled by 10; a pinch replaces it with the change in finger spread,
        // positive when the fingers close. A negative z lowers the camera while it is above 25,
        // and a positive z raises it while it is below 52.
        float z = Input.GetAxis("Mouse ScrollWheel") * 10;

        if (Input.touchCount >= 2)
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touch0.position - touch0.deltaPosition;
            Vector2 touchOnePrevPos = touch1.position - touch1.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touch0.position - touch1.position).magnitude;

            // E.g. fingers moving 100 pixels apart at dpi 320 in a 0.02-second frame give 1000 ×
            // 0.02 × -100 / 320 = -6.25, which is clamped to -3.
            z = 1000 * Time.deltaTime * (prevTouchDeltaMag - touchDeltaMag) / Screen.dpi;
        }
        else
        {
            // isZoom clears whenever fewer than two touches are down, so panning can resume.
            isZoom = false;
        }

        if (z > 3.0f)
        {
            z = 3.0f;
        }
        else if (z < -3.0f)
        {
            z = -3.0f;
        }
        
        if(z < 0)
        {            
            if(transform.position.y > 25)
            {
                if (Input.touchCount >= 2)
                {
                    isZoom = true;
                }
                Vector3 pos = transform.position;
                pos.y += z;
                transform.position = pos;

                PlayerPrefs.SetFloat("CameraPos",pos.y);
                PlayerPrefs.SetFloat("CameraPosX", pos.x);
                PlayerPrefs.SetFloat("CameraPosZ", pos.z);

                // The markers are recomputed at ground level from the new camera height.
                pos.y = 0;
                pos.x = transform.position.x + transform.position.y * rateX;
                pos.z = transform.position.z + transform.position.y * rateY;
                mTopPosPre.position = pos;

                pos.x = transform.position.x - transform.position.y * rateX;
                pos.z = transform.position.z - transform.position.y * rateY;
                mBottomPosPre.position = pos;
            }
        }
        else if (z > 0)
        {
            if (transform.position.y < 52)
            {
                if (Input.touchCount >= 2)
                {
                    isZoom = true;
                }
                // Maps up to 9 stop raising once the height passes 32, matching the cap in Awake.
                if (Global.sMap <= 9)
                {
                    if (transform.position.y > 32)
                    {
                        return;
                    }
                }
                Vector3 pos = transform.position;
                pos.y += z;
                transform.position = pos;

                PlayerPrefs.SetFloat("CameraPos", pos.y);

                pos.y = 0;
                pos.x = transform.position.x + transform.position.y * rateX;
                pos.z = transform.position.z + transform.position.y * rateY;
                mTopPosPre.position = pos;

                pos.x = transform.position.x - transform.position.y * rateX;
                pos.z = transform.position.z - transform.position.y * rateY;
                mBottomPosPre.position = pos;

                // A higher camera sees more ground, so a marker may pass the bounds; the camera is
                // then shifted back by that overshoot. E.g. a top marker at X 64 with a limit of
                // 62 moves the camera 2 units toward lower X.
                pos = transform.position;

                if (mTopPosPre.position.x > mLimitMax)
                {
                    pos.x = transform.position.x + (mLimitMax - mTopPosPre.position.x );
                }else if (mBottomPosPre.position.x < mLimitMin)
                {
                    pos.x = transform.position.x + (mLimitMin - mBottomPosPre.position.x);
                }

                if (mTopPosPre.position.z > mLimitMax)
                {
                    pos.z = transform.position.z + (mLimitMax - mTopPosPre.position.z );
                }
                else if (mBottomPosPre.position.z < mLimitMin)
                {
                    pos.z =  transform.position.z + (mLimitMin - mBottomPosPre.position.z );
                }
                transform.position = pos;                
                PlayerPrefs.SetFloat("CameraPosX", pos.x);
                PlayerPrefs.SetFloat("CameraPosZ", pos.z);
            }
        }
    }

    void Update()
    {
        // Drag panning runs only with at most one touch down, and zoom input is read every frame.
        if (Input.touchCount <= 1)
        {
            moveCamera();
        }        
        zoomCamera();
    }
}
