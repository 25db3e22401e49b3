/*
 * Drives the Player's four move methods from either the arrow keys or an on-screen stick. Pointer
 * events set direction from where the knob is dragged, but only while isSelected is true, which
 * Selected sets unless Controller reports a pause. Update then calls the matching move method
 * every frame until OnPointerUp or UnSelected clears direction. The child image at index 0 is the
 * knob that follows the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VirtureJoyStick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Image bgJoyStick;
    private Image joyStickImage;
    private bool isSelected;
    
    private string direction;
    public Vector2 InputDirection { set; get; }

    private Player player;

    // Start is called before the first frame update
    void Start()
    {
        bgJoyStick     = GetComponent<Image>();
        joyStickImage  = transform.GetChild(0).GetComponent<Image>();
        player = FindObjectOfType<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        // Arrow keys move the player directly on each frame they are held and also overwrite
        // direction, so a key pressed while the stick is selected steers the stick-driven movement
        // too.
        if (Input.GetKey(KeyCode.UpArrow))
            {
                direction = "UP";
                player.moveUp();
            }
        if (Input.GetKey(KeyCode.DownArrow))
            {
                direction = "DOWN";
                player.moveDown();
            }
        if (Input.GetKey(KeyCode.LeftArrow))
             {
                direction = "LEFT";
                player.moveLeft();
             }
        if (Input.GetKey(KeyCode.RightArrow))
            {
                direction = "RIGHT";
                player.moveRight();
            }
        
        if (isSelected)
        {
            if(direction == "UP")
            {
                player.moveUp();
            }
            if (direction == "DOWN")
            {
                player.moveDown();
            }
            if (direction == "LEFT")
            {
                player.moveLeft();
            }
            if (direction == "RIGHT")
            {
                player.moveRight();
            }
        }
        
    }

    public virtual void OnDrag(PointerEventData point)
    {
        Vector2  localPoint = Vector2.zero;

        //point trên bg joyStick
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgJoyStick.rectTransform, point.position, point.pressEventCamera ,out localPoint))
        {
            if (isSelected)
            {
                // Dividing by the background size and doubling maps a point half the rect's width
                // or height from its pivot to 1. For example, width 300 and local x 75 give 0.25,
                // then x = 0.5, and after clamping the knob sits at 0.5 × 100 = 50.
                localPoint.x = localPoint.x / bgJoyStick.rectTransform.sizeDelta.x;
                localPoint.y = localPoint.y / bgJoyStick.rectTransform.sizeDelta.y;

                var x = localPoint.x * 2;
                var y = localPoint.y * 2;

                //set gioi han vung di chuyen
                InputDirection = Vector2.ClampMagnitude(new Vector2(x, y), 1);

                //set vi tri joyStick di chuyen
                joyStickImage.rectTransform.anchoredPosition = new Vector2(InputDirection.x * (bgJoyStick.rectTransform.sizeDelta.x / 3), InputDirection.y * (bgJoyStick.rectTransform.sizeDelta.y / 3));
                Debug.Log(InputDirection);
                // The larger axis decides the direction. When |x| equals |y|, the vertical branch
                // wins, and y exactly 0 reads as DOWN.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                    if (x > 0)
                    {
                        direction = "RIGHT";
                    }
                    else
                    {
                        direction = "LEFT"; 
                    }
                else
                    if (y > 0)
                    {
                        direction = "UP"; 
                    }
                else
                    {
                        direction = "DOWN";
                }
               
            }
        }
    
    }

    public virtual void OnPointerDown(PointerEventData point)
    {
        // A press is handled as a drag, so the knob and direction update on touch without waiting
        // for the pointer to move.
        OnDrag(point);
    }

    public virtual void OnPointerUp(PointerEventData point)
    {
        InputDirection = Vector2.zero;
        joyStickImage.rectTransform.anchoredPosition = Vector2.zero;
        direction = "";
    }

    public void Selected()
    {
        if (!Controller.instance.isGamePause)
        {
            isSelected = true;
        }
    }

    public void UnSelected()
    {
        isSelected = false;
        direction = "";
    }
}
