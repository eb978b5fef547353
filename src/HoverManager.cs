/*
 * Shows a hover panel next to the mouse pointer while the pointer is over this object. The panel
 * is hidden while an item is dragged or the context menu is open. Start moves the panel onto the
 * shared hover canvas, and Update calls checkHover each frame, which places it the same way
 * ContextHandler.show does.
 */
using UnityEngine;

public class HoverManager : MonoBehaviour
{
    public GameObject hover;
    public bool hovering;
    // Start is called before the first frame update
    void Start()
    {
        if (hover != null)
        {
            hover.transform.SetParent(GameManager.gm.hoverCanvas.transform);
            hover.transform.localScale = Vector3.one;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.draggingItem)
        {
            checkHover();
        }
        else
        {
            // Dragging hides the panel but leaves hovering as it is, so the panel reappears after
            // the drag if hovering is still set.
            if (hover.activeSelf)
                hover.SetActive(false);
        }
    }
    public void checkHover()
    {
        // The active state is only switched when it differs, and an open context menu overrides
        // hovering.
        if (hovering && !hover.activeSelf && !GameManager.gm.context.activeSelf)
        {
            hover.SetActive(true);
        }
        else if (!hovering || GameManager.gm.context.activeSelf)
        {
            if (hover.activeSelf)
                hover.SetActive(false);
        }
        if (hovering && !GameManager.gm.context.activeSelf)
        {
            hover.transform.localPosition = new Vector3((Input.mousePosition.x - Screen.width / 2f) / Screen.width * 800, (Input.mousePosition.y - Screen.height / 2f) / Screen.height / 1.3f * 600, 0);
            if (Input.mousePosition.y > Screen.height / 2f)
            {
                hover.GetComponent<RectTransform>().pivot = new Vector2(hover.GetComponent<RectTransform>().pivot.x, 1);
            }
            else
            {
                hover.GetComponent<RectTransform>().pivot = new Vector2(hover.GetComponent<RectTransform>().pivot.x, 0);
            }
            if (Input.mousePosition.x > Screen.width / 2f)
            {
                hover.GetComponent<RectTransform>().pivot = new Vector2(1, hover.GetComponent<RectTransform>().pivot.y);
            }
            else
            {
                hover.GetComponent<RectTransform>().pivot = new Vector2(0, hover.GetComponent<RectTransform>().pivot.y);
            }
        }
    }
    /// <summary>
    /// Unity sends these mouse messages only to objects with a collider.
    /// </summary>
    public void OnMouseEnter()
    {
        hovering = true;
    }
    public void OnMouseExit()
    {
        hovering = false;
    }
}
