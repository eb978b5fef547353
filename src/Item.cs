using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/*
 * One of the most important scripts in the game: Item is the base script for an item that can be used in an InventoryManager.
 */
public class Item : MonoBehaviour
{
    public int id;                              //This item's unique ID.
    public int inventoryType;                   //The inventory type that this item belongs to.
    public string addOnSpawn;                   //Adds the value of this string to the player inventory upon spawn.
    public string forCharacter;                 //Item that is only allowed to be dragged by a certain character.
    public bool disableContext;                 //Whether or not this item has a context menu.
    public bool stackable;                      //Whether or not this item can stack with others of its type and be added to quantities.
    public bool unDraggable;                    //Whether or not this item can be dragged away from its slot.
    public int size;                            //The slot size this item takes up.
    public int quantity;                        //How many items are stacked in this slot.
    public Text quantityText;                   //UI text object used to display quantity.
    [HideInInspector] public bool valInitialized; //Whether or not values have been initialized from addition via lists.
    public GameManager gm;                      //Reference to the gm.
    public InventoryManager im;                 //Reference to the host InventoryManager.
    public string[] tags;                       //Slots can have their contents limited via tags that an item must have.
    [HideInInspector] public ContextHandler context; //Reference to the context menu.

    //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    //Currently, these can only be filled via item.add[Int/Float/String/Item](i_);
    //as the database for items is handled via an external class that inherits from this one.
    public int[] intVal;        //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    public float[] floatVal;    //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    public string[] stringVal;  //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    public Item[] itemVal;      //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    List<int> intList;          //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    List<float> floatList;      //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    List<string> stringList;    //Universal lists for inter-inventory stuff, like crafting bench recipes and such.
    List<Item> itemList;        //Universal lists for inter-inventory stuff, like crafting bench recipes and such.

    public GameObject hover;        //Object to spawn when hovering (Tooltip).
    [HideInInspector] public bool hovering;         //Whether or not the mouse is currently hovering over this item.
    [HideInInspector] public bool dragging;         //Whether or not this item is currently being dragged with the mouse.
    [HideInInspector] public Vector3 dragPos;       //Current position while being dragged (world space coordinate, centered about 0,0).
    [HideInInspector] public GameObject parentSlot; //The host slot for this item.
    [HideInInspector] public int dragDelay;         //Used internally to check for dragging.
    [HideInInspector] public BoxCollider2D box;     //Reference to the BoxCollider2D.
    [HideInInspector] bool initialized;             //Whether or not manual initialization has been performed.
    [HideInInspector] public bool rightClicked;     //Whether or not this item has been right-clicked.
    public int clearFrames;                         //Number of frames this item has endured (to comply with children classes' initialization). Needed for dataInit.

    /*
     * Initializes lists of this item (to comply with children classes' initialization). This must be called or else null reference causes failure.
     */
    public void dataInit()
    {
        // Lists that already exist (from init or an earlier call) are kept; the initialized flag
        // stays init's own, so init still runs its setup after dataInit.
        if (intList != null) { return; }

        intList = new List<int>();
        floatList = new List<float>();
        stringList = new List<string>();
        itemList = new List<Item>();
    }
    /*
     * Initializes manual initialization from children. This must be called by children, otherwise item core cannot function as intended.
     */
    public void init()
    {
        // The quantity label is refreshed before the initialized check, so calling init again only
        // updates the text and re-runs none of the setup below.
        if (stackable && quantityText != null)
        {
            quantityText.text = "" + quantity;
        }
        if (initialized) { return; }

        gm = GameManager.gm;
        intList = new List<int>();
        floatList = new List<float>();
        stringList = new List<string>();
        itemList = new List<Item>();
        if (hover != null)
        {
            // The tooltip is moved under the hover canvas so it draws above every slot and is not
            // clipped or moved by the item's own parent; gm must already be set here.
            hover.transform.SetParent(gm.hoverCanvas.transform);    // do not change parent
            hover.transform.localScale = Vector3.one;               // reinit scale
        }

        dragPos = Vector3.zero;
        box = GetComponent<BoxCollider2D>();
        // The parent at init time becomes the home slot that a cancelled drag snaps back to, so
        // the item must already sit inside its slot when init runs.
        parentSlot = transform.parent.gameObject;

        transform.localScale = Vector3.one;                         // weird stuff happens to scale, so reset it
        GetComponent<RectTransform>().sizeDelta = new Vector2(32, 32);  // make sure size is normal

        // This only resolves when gm.context carries a ContextHandler; updateItem's right-click
        // branch depends on it.
        context = gm.context.GetComponent<ContextHandler>();

        initialized = true;
    }
    /*
     * Add an integer to the item list.
     */
    public void addInt(int i_)
    {
        intList.Add(i_);
    }
    /*
     * Add a float to the item list.
     */
    public void addFloat(float f_)
    {
        floatList.Add(f_);
    }
    /*
     * Add a string to the item list.
     */
    public void addString(string s_)
    {
        stringList.Add(s_);
    }
    /*
     * Add an item to the item list.
     */
    public void addItem(Item i_)
    {
        itemList.Add(i_);
    }
    /*
     * Clear item lists.
     */
    public void clearLists()
    {
        // This walks itemVal recursively and needs convertToArrays to have run, since itemVal is
        // null before that and again after a clear.
        for (int i = 0; i < itemVal.Length; i++)
        {
            itemVal[i].clearLists();
        }
        stringVal = null;
        intVal = null;
        floatVal = null;
        itemVal = null;
        intList.Clear();
        floatList.Clear();
        stringList.Clear();
        itemList.Clear();
        // Resetting clearFrames restarts the five-frame wait that addOnSpawn checks in updateItem.
        clearFrames = 0;
    }
    /*
     * Converts universal lists into general arrays for ease of access.
     */
    public void convertToArrays()
    {
        // The arrays are snapshots, so values added with add[Int/Float/String/Item] afterwards
        // show up only after another convertToArrays.
        valInitialized = true;
        intVal = intList.ToArray();
        floatVal = floatList.ToArray();
        stringVal = stringList.ToArray();
        itemVal = itemList.ToArray();
    }
    /*
     * Update. Called by children.
     */
    public void updateItem()
    {
        clearFrames++;
        if (stackable)
        {
            // A stack at zero or below destroys itself; quantityText must be set for every
            // stackable item, or the else branch throws.
            if (quantity <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                quantityText.text = "" + quantity;
            }
        }
        // Waiting more than five frames gives child classes time to finish their own
        // initialization before the item is added to the inventory.
        if (addOnSpawn != null && addOnSpawn.Length > 0 && clearFrames > 5)
        {
            InventoryManager.addItem(addOnSpawn, gameObject, true);
            addOnSpawn = null;      //don't add this more than once
        }
        // While any item is dragged, every item's collider is switched off so the slot under the
        // cursor, not another item, gets the mouse events; they come back once the drag ends.
        if (!GameManager.draggingItem && !box.enabled)
        {
            box.enabled = true;
        }
        if (!GameManager.draggingItem)
        {
            checkHover();
        }
        else if (hover.activeSelf)
        {
            hover.SetActive(false);
        }
        if (GameManager.draggingItem && box.enabled)
        {
            box.enabled = false;
        }
        #region Dragging
        // OnMouseDrag sets dragDelay back to 0 each frame the mouse is held; two frames with the
        // button up (dragDelay > 1) count as a drop that no slot accepted.
        if (!Input.GetMouseButton(0))
        {
            dragDelay++;
        }
        if (dragDelay > 1)
        {
            // The item only returns to its home slot if a drag is still marked as active; when
            // ItemSlot already took it, draggingItem is false and the item stays put.
            if (GameManager.draggingItem && dragging)
            {
                transform.SetParent(parentSlot.transform);      //Goes back to its host position.
                transform.localPosition = new Vector3(0, 0, -0.1f);
                GameManager.draggingItem = false;
            }
            dragging = false;
        }
        #endregion
        // The right-click is read only when neither this item nor any other is being dragged, so a
        // drop is never taken as a context request; subclasses read and reset rightClicked.
        if (!GameManager.draggingItem && !dragging && hovering && Input.GetMouseButtonUp(1) && !disableContext)
        {
            // The previous menu is cleared first so an earlier request cannot still be shown
            // alongside the new one.
            context.clear();    // prevent condition overlap
            rightClicked = true;
        }
    }
    /*
     * Check for hover and set tooltip position accordingly.
     */
    public void checkHover()
    {
        // check toolip hover
        if (hovering && !hover.activeSelf && !gm.context.activeSelf)
        {
            hover.SetActive(true);
        }
        else if (!hovering || gm.context.activeSelf)
        {
            if (hover.activeSelf)
            {
                hover.SetActive(false);
            }
        }

        // update mouse position
        if (hovering && !gm.context.activeSelf)
        {
            // execute pivot drift to fit screen
            hover.transform.localPosition = new Vector3((Input.mousePosition.x - Screen.width / 2f) / Screen.width * 800f,
                (Input.mousePosition.y - Screen.height / 2f) / Screen.height / 1.3f * 600f, 0);
            // The pivot flips to whichever side faces the screen centre, so the tooltip grows
            // inward and stays on screen in every quadrant.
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

    #region Drag Handler
    /*
     * On mouse enter, set hovering true.
     */
    public virtual void OnMouseEnter()
    {
        hovering = true;
    }
    /*
     * On mouse exit, set hovering false.
     */
    public virtual void OnMouseExit()
    {
        hovering = false;
    }
    /*
     * On mouse drag, set dragPos and move the item with the mouse.
     */
    public virtual void OnMouseDrag()
    {
        // Items that cannot be dragged ignore the drag completely and never set the global
        // draggingItem flag.
        if (unDraggable) { return; }

        dragDelay = 0;
        dragging = true;
        // The first drag frame claims the single global drag slot and detaches the item; later
        // frames just follow the cursor.
        if (!GameManager.draggingItem)
        {
            dragPos.Set(Input.mousePosition.x, Input.mousePosition.y, 0);
            hovering = false;
            GameManager.draggingItem = true;
            gm.draggedItem = this;

            // workaround w/ UI schenanigans
            while (transform.parent != null && transform.parent.GetComponent<Canvas>() == null)
            {
                transform.SetParent(transform.parent.parent);
            }
            transform.SetAsLastSibling();       //render on highest layer while dragging
        }
        else
        {
            Vector3 wp;
            // The cursor is projected onto the parent's plane through the camera on the
            // GameManager object, which has to be the camera that renders this canvas.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent.GetComponent<RectTransform>(),
                Input.mousePosition, gm.GetComponent<Camera>(), out wp);     // and when you do, rejoyce
            // The z of -0.1 keeps the dragged item in front of the slots, the same depth used when
            // it is placed in a slot.
            transform.position = new Vector3(wp.x, wp.y, -0.1f);
        }
    }
    #endregion
    /*
     * Removes this item from the game.
     */
    public void remove()
    {
        // Detaching first takes the item out of its slot straight away, since Destroy only takes
        // effect at the end of the frame and childCount checks would otherwise still see it.
        transform.parent = null;
        Destroy(gameObject);
    }
}
