using UnityEngine;
using UnityEngine.UI;

public class SmartScrollOnDrag : MonoBehaviour
{
    public GameManager gm;  //Reference to the GameManager.
    public ScrollRect sr;   //Reference to the ScrollRect that this scrolls.
    public RectTransform rt;//Reference to the RectTransform
    public InventoryManager im; //Reference to the parent InventoryManager
    public float speed;     //Current speed of this scroll pane (increases over duration of drag in a certain direction)

    void Start()
    {
        gm = GameManager.gm;
        sr = GetComponent<ScrollRect>();
        im = transform.parent.GetComponent<InventoryManager>();
        rt = im.GetComponent<RectTransform>();
    }
    /*
     * Checks if dragging an item, and if so will shift the scroll according to speed.
     * May also handle mouse wheel movement for lack of a better script.
     */
    void Update()
    {
        // Edge scrolling applies only to the pane belonging to the inventory the dragged item came
        // from; gm.draggedItem must be set whenever draggingItem is true.
        if (GameManager.draggingItem && gm.draggedItem.im == im)
        {
            Vector2 point;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, Input.mousePosition,
                gm.GetComponent<Camera>(), out point);
            // point is relative to the centre of the inventory rect, so anything past half its
            // height is outside the rect, below or above it.
            if (point.y < rt.sizeDelta.y / -2)      // if moving closer to the bottom
            {
                //Shift down scroll by 1 per second by using Vector2s and DeltaMagnitudes
                Canvas.ForceUpdateCanvases();
                // The step is divided by the pane height to turn pixels into the scrollbar's 0 to
                // 1 range, so taller panes move proportionally slower.
                sr.verticalScrollbar.value -= Time.deltaTime * 20 * speed / rt.sizeDelta.y;
                Canvas.ForceUpdateCanvases();
                // Speed grows every frame the cursor stays out, and grows faster the further out
                // it is. Example: on a 200-high pane, 50 units below the edge adds 1.5 per second.
                speed += Time.deltaTime * (1 + (rt.sizeDelta.y / -2f - point.y) / (rt.sizeDelta.y * 0.5f));
            }
            else if (point.y > rt.sizeDelta.y / 2)  // if moving closer to the top
            {
                //Shift up scroll by 1 per second by using Vector2s and DeltaMagnitudes
                Canvas.ForceUpdateCanvases();
                sr.verticalScrollbar.value += Time.deltaTime * 20 * speed / rt.sizeDelta.y;
                Canvas.ForceUpdateCanvases();
                speed += Time.deltaTime * (1 + (point.y - rt.sizeDelta.y / 2f) / (rt.sizeDelta.y * 0.5f));
            }
            else
            {
                // Coming back inside the pane resets acceleration, so every edge approach starts
                // slowly.
                speed = 1;
            }
        }
        else
        {
            speed = 1;
            if (Input.mouseScrollDelta.y != 0)
            {
                Canvas.ForceUpdateCanvases();
                sr.verticalScrollbar.value += Input.mouseScrollDelta.y / rt.sizeDelta.y * 2;
                Canvas.ForceUpdateCanvases();
            }
        }
    }
}
