using UnityEngine;
using UnityEngine.UI;

/*
 * This class just manages InventoryManager slot settings, such as locking items to slots.
 */
public class ItemSlot : MonoBehaviour
{
    public GameManager gm;                  //Reference to the GameManager
    public bool hover;                      //Whether or not the mouse is hovering over this slot
    public InventoryManager im;             //Reference to the parent inventory

    void Start()
    {
        gm = GameManager.gm;
    }
    void Update()
    {
        // A drop is claimed by the slot under the cursor on mouse-up; the flag is cleared before
        // swapWith, which sets it again if the filter rejects the item.
        if (GameManager.draggingItem && hover && Input.GetMouseButtonUp(0))
        {
            GameManager.draggingItem = false;
            swapWith(gm.draggedItem);
        }
    }

    #region Slot Mouse Functions
    /*
     * On mouse enter, hover == true
     */
    public virtual void OnMouseEnter()
    {
        hover = true;
    }
    /*
     * On mouse exit, hover == false
     */
    public virtual void OnMouseExit()
    {
        hover = false;
    }
    #endregion

    /*
     * Grabs the current item from the slot and puts it onto the hand.
     * Swaps with the item currently on the destination slot, if applicable.
     *      item_   -   the item that is specified to swap with (usually done for items entering this slot)
     */
    public void swapWith(Item item_)
    {
        /*          PACK TAG FILTERING          */
        bool allowed = im.allowedTags.Length == 0;
        foreach (string tag in im.allowedTags)
        {
            if (im.requireAllTags) { allowed = false; }
            foreach (string tag_ in item_.tags)
            {
                if (tag == tag_)
                {
                    allowed = true;
                    break;
                }
            }
            if (allowed)
            {
                if (!im.requireAllTags) { break; }
            }
            else
            {
                if (im.requireAllTags) { break; }
            }
        }
        if (!allowed)
        {
            // Turning the flag back on leaves the item marked as dragged, so Item.updateItem then
            // returns it to its home slot.
            GameManager.draggingItem = true;     // keep dragging item (failed swap)
            return;
        }

        Transform aux = item_.transform;
        // The slot's current item, if any, goes to the dragged item's home slot and takes on that
        // slot's inventory, making the move a two-way swap.
        if (transform.childCount > 0)
        {
            Transform otherItem = transform.GetChild(0);
            otherItem.SetParent(item_.GetComponent<Item>().parentSlot.transform);
            otherItem.localPosition = new Vector3(0, 0, -0.1f);
            otherItem.GetComponent<Item>().parentSlot = item_.GetComponent<Item>().parentSlot;

            otherItem.GetComponent<Item>().im = item_.GetComponent<Item>().im;
        }

        // The dropped item becomes the first child, so later swaps, which only read child 0, find
        // it.
        aux.SetParent(transform);
        aux.localPosition = new Vector3(0, 0, -0.1f);
        aux.GetComponent<Item>().parentSlot = gameObject;

        aux.GetComponent<Item>().im = im;
    }
}
