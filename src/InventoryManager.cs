/*
 * Keeps a grid of item slots in step with an encrypted text file,
 * Inventories/<name>_Inventory.txt, read and written through GameManager. Enabling the object runs
 * init, which destroys the old slots and items and rebuilds them from the file; disabling or
 * destroying it writes the slots back. The file holds a record per slot, in slot order: '{-' and
 * '}' for an empty slot, one 'X<id>/<quantity>/<size>' line for a stackable item, or '{+<id>'
 * followed by i, f and s value lines and nested records, closed by '}'. The static methods read or
 * edit such a file without a live grid.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    public string inventoryName;
    /// <summary>
    /// When set, loading an existing file tops the empty slots up to at least 12.
    /// </summary>
    public bool expands;
    public GameManager gm;
    /// <summary>
    /// Slot prefab; each instance gets its ItemSlot's gm and im and its Image sprite set, so it
    /// needs both components.
    /// </summary>
    public GameObject slot;
    /// <summary>
    /// Parent of the slots; its GridLayoutGroup cell size and spacing set the content height in
    /// init.
    /// </summary>
    public GameObject inventory;
    public GameObject viewPort;
    public Sprite slotSprite;
    /// <summary>
    /// Decides how many slots are made when no file exists, is recounted from the records when one
    /// does, and sets the content height.
    /// </summary>
    public int size;
    public string[] allowedTags;
    public bool requireAllTags;
    /// <summary>
    /// Frames left until Update calls init; zero or less means no rebuild is pending.
    /// </summary>
    public int initInFrames;

    public void init()
    {
        gm = GameManager.gm;
        if (!GameManager.itemsIdentified)
            GameManager.gm.identifyItems();
        // DestroyImmediate is used so the old slots are gone before new ones are instantiated in
        // the same call; the loop runs backwards, since each call removes a child.
        for(int i = inventory.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(inventory.transform.GetChild(i).gameObject);
        }
        // Item objects under this object but outside the slots, such as those spawnItemForThis
        // creates, are destroyed before the file is read again.
        foreach (Item subItem in GetComponentsInChildren<Item>())
        {
            DestroyImmediate(subItem.gameObject);
        }
        // Loading first recounts size from the file, so the height below fits the slots it made.
        loadInventory();
        RectTransform invRT = inventory.GetComponent<RectTransform>();
        // size is an int, but Mathf.Floor returns a float, so the division is done in floats and
        // Mathf.Ceil can round a partial row up.
        float scrollWidth = viewPort.GetComponent<RectTransform>().rect.width;
        // Content height = row height × rows, where rows = ceil(size / columns). For example, a
        // width of 400 with cell width plus spacing of 100 gives 4 columns, and size 10 gives 3
        // rows, the last one partial.
        invRT.sizeDelta = new Vector2(viewPort.GetComponent<RectTransform>().rect.width, (invRT.GetComponent<GridLayoutGroup>().cellSize.y + invRT.GetComponent<GridLayoutGroup>().spacing.y) * (Mathf.Ceil(size/Mathf.Floor(scrollWidth/(invRT.GetComponent<GridLayoutGroup>().cellSize.x+invRT.GetComponent<GridLayoutGroup>().spacing.x)))));
    }
    /// <summary>
    /// Switches this grid to another file and rebuilds it. size_ only matters if that file does not
    /// exist yet, since loading an existing one recounts size.
    /// </summary>
    public void reInit(string newName_, int size_)
    {
        size = size_;
        // Concatenating with an empty string turns a null name into an empty one, which
        // loadInventory refuses with a log message.
        inventoryName = newName_ + "";
        init();
    }
    public void reInit(string newName_)
    {
        reInit(newName_, size);
    }
    /// <summary>
    /// When an enabled object is destroyed, Unity calls OnDisable and then OnDestroy, so the file
    /// is written twice.
    /// </summary>
    public void OnDestroy()
    {
        saveInventory();
    }
    public void OnDisable()
    {
        saveInventory();
    }
    public void OnEnable()
    {
        init();
    }
    public void loadInventory()
    {
        loadInventory(inventoryName);
    }
    public void saveInventory()
    {
        saveInventory(inventoryName);
    }
    public void saveInventory(string name_)
    {
        List<string> data = new List<string>();
        // Slots are written in child order, the order loadInventory recreates them in. Only a
        // slot's first child is saved, as its item.
        for (int i = 0; i < inventory.transform.childCount; i++)
        {
            if (inventory.transform.GetChild(i).childCount > 0)
                saveItem(ref data, inventory.transform.GetChild(i).GetChild(0).gameObject);
            else
            {
                data.Add("{-");
                data.Add("}");
            }
        }
        GameManager.saveStringsEncrypted("Inventories/" + name_ + "_Inventory.txt", data.ToArray());
    }

    /// <summary>
    /// Appends one record for item_ and its nested items to list_. An object without an Item
    /// component only logs and adds nothing.
    /// </summary>
    public static void saveItem(ref List<string> list_, GameObject item_)
    {
        if (item_.GetComponent<Item>() == null)
        {
            Debug.Log("Saving error! The proposed item did not have an item component!");
            return;
        }
        Item relativeItem = item_.GetComponent<Item>();
        // A stackable item is a single line with no closing '}', and its values and nested items
        // are not written. For example, id 4 with quantity 7 and size 20 gives 'X4/7/20'.
        if (relativeItem.stackable)
        {
            list_.Add("X" + relativeItem.id + "/" + relativeItem.quantity + "/" + relativeItem.size);
            return;
        }
        // Ints, then floats, then strings are written, each with a one-letter prefix, followed by
        // the nested records. For example, id 2 holding int 5, string 'a' and that stack gives
        // '{+2', 'i5', 'sa', 'X4/7/20', '}'.
        list_.Add("{+" + relativeItem.id);
        for (int i = 0; i < relativeItem.intVal.Length; i++)
        {
            list_.Add("i" + relativeItem.intVal[i]);
        }
        for (int i = 0; i < relativeItem.floatVal.Length; i++)
        {
            list_.Add("f" + relativeItem.floatVal[i]);
        }
        for (int i = 0; i < relativeItem.stringVal.Length; i++)
        {

            list_.Add("s" + relativeItem.stringVal[i]);
        }
        for (int i = 0; i < relativeItem.itemVal.Length; i++)
        {
            saveItem(ref list_, relativeItem.itemVal[i].gameObject);
        }
        list_.Add("}");
    }
    /// <summary>
    /// Rebuilds the item in slot index_ as a loose Item, without instantiating a prefab. A blank
    /// name, a missing or empty file, or an empty slot each give a new Item, and an index past the
    /// last record gives null.
    /// </summary>
    public static Item getSavedItem(string name_, int index_)
    {
        if (name_ == null || name_.Length <= 0)
        {
            Debug.Log("Couldn't load inventory because the name of the inventory was blank!");
            return new Item();
        }
        string[] loadData = GameManager.loadStringsEncrypted("Inventories/" + name_ + "_Inventory.txt");
        // Counts top-level records; the '}' after each '{-' matches no branch and is passed over.
        // For example, with lines '{-', '}', 'X4/7/20', '{+2', 'i5', '}', index 2 is the '{+2'
        // record.
        int itemIndex = 0;
        if (loadData == null || loadData.Length <= 0 )
        {
            return new Item();
        }
        else
        {
            for (int i = 0; i < loadData.Length; i++)
            {
                // Nested "{+" lines are skipped because loadItem moves i past the whole block
                // before the loop continues, for every slot on the way.
                if (loadData[i].StartsWith("{+"))
                {
                    // Every '{+' record is parsed, even before the wanted index, because parsing
                    // is what moves i past its lines; an 'X' record is one line and needs no
                    // parsing to be skipped.
                    Item loaded = loadItem(ref i, loadData, name_);
                    if (itemIndex == index_)
                    {
                        return loaded;
                    }
                    itemIndex++;
                }
                else if (loadData[i].StartsWith("{-"))
                {
                    if (itemIndex == index_)
                    {
                        return new Item();
                    }
                    itemIndex++;
                }
                else if (loadData[i].StartsWith("X"))
                {
                    if (itemIndex == index_)
                    {
                        return loadItem(ref i, loadData, name_);
                    }
                    itemIndex++;
                }
            }
        }
        //If the position was out of range, return null;
        return null;
    }
    /// <summary>
    /// Parses a single item starting at data_[i]. On return, i points at the item's closing "}", or
    /// at its "X" line. The caller's own i++ then steps past it.
    /// </summary>
    public static Item loadItem(ref int i, string[] data_, string name_)
    {
        int id = 0;
        Item relativeItem = new Item();
        if (data_[i].StartsWith("{+"))
        {
            string header = data_[i].Substring(2);
            if (!int.TryParse(header, out id))
            {
                Debug.Log("Syntax error in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": the value immediately after {+ was not an integer number.");
                // i is not advanced here, so the caller resumes at the line after the header.
                return new Item();
            }
        }
        else if (data_[i].StartsWith("X"))
        {
            string[] split = data_[i].Substring(1).Split('/');
            int id_ = 0;
            int quant = 0;
            int size_ = 0;
            if (int.TryParse(split[0], out id_) && int.TryParse(split[1], out quant) && int.TryParse(split[2], out size_))
            {
                id = id_;
                relativeItem.id = id;
                relativeItem.quantity = quant;
                relativeItem.size = size_;
                relativeItem.stackable = true;
                return relativeItem;
            }
        }
        i++;
        // The add calls are made only between dataInit and convertToArrays.
        relativeItem.dataInit();
        // Stops at the first '}' on this level or at the end of the data. Without a closing brace,
        // the item holds whatever was read so far.
        while (i < data_.Length && !data_[i].StartsWith("}"))
        {
            if (data_[i].StartsWith("i"))
            {
                int value = 0;
                // A value that fails to parse is logged and still added as 0.
                if (!int.TryParse(data_[i].Substring(1), out value))
                    Debug.Log("Syntax error in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": the value immediately after i was not an integer number.");
                relativeItem.addInt(value);
            }
            else if (data_[i].StartsWith("f"))
            {
                float value = 0;
                if (!float.TryParse(data_[i].Substring(1), out value))
                    Debug.Log("Syntax error in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": the value immediately after f was not a float number.");
                relativeItem.addFloat(value);
            }
            else if (data_[i].StartsWith("s"))
            {
                relativeItem.addString(data_[i].Substring(1));
            }
            else if (data_[i].StartsWith("{+") || data_[i].StartsWith("X"))
            {
                // The nested call returns with i on its own '}' or 'X' line, and the i++ below
                // steps past it, so a nested closing brace never ends this loop.
                Item newItem = loadItem(ref i, data_, name_);
                relativeItem.addItem(newItem);
            }
            else
            {
                Debug.Log("Found incorrect formatting in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": value lines must either start with i,f, or s.");
            }
            i++;
        }
        relativeItem.id = id;
        relativeItem.convertToArrays();
        return relativeItem;
    }

    /// <summary>
    /// With no file, size empty slots are created and saved at once, so the file then exists.
    /// Otherwise size is reset and one slot is made for each top-level record.
    /// </summary>
    public void loadInventory(string name_)
    {
        if(name_ == null || name_.Length <= 0)
        {
            Debug.Log("Couldn't load inventory because the name of the inventory was blank!");
            return;
        }
        string[] loadData = GameManager.loadStringsEncrypted("Inventories/" + name_ + "_Inventory.txt");
        int itemCount = 0;
        if (loadData == null || loadData.Length <= 0 )
        {
            for (int i = 0; i < size; i++)
            {
                GameObject instance = Instantiate(slot, inventory.transform);
                instance.GetComponent<ItemSlot>().gm = gm;
                instance.GetComponent<ItemSlot>().im = this;
                instance.SetActive(true);
                instance.GetComponent<Image>().sprite = slotSprite;
            }
            saveInventory();
        }
        else
        {
            size = 0;
            int emptySlots = 0;
            for (int i = 0; i < loadData.Length; i++)
            {
                if (loadData[i].StartsWith("{+"))
                {
                    GameObject slotInstance = Instantiate(slot, inventory.transform);
                    slotInstance.GetComponent<ItemSlot>().gm = gm;
                    slotInstance.GetComponent<ItemSlot>().im = this;
                    slotInstance.SetActive(true);
                    slotInstance.GetComponent<Image>().sprite = slotSprite;
                    loadItem(ref i, loadData, name_, slotInstance.transform);
                    size++;
                    itemCount++;
                }
                else if (loadData[i].StartsWith("{-"))
                {
                    // An empty record makes a slot with no item; its '}' line is passed over by
                    // the loop.
                    GameObject slotInstance = Instantiate(slot, inventory.transform);
                    slotInstance.GetComponent<ItemSlot>().gm = gm;
                    slotInstance.GetComponent<ItemSlot>().im = this;
                    slotInstance.SetActive(true);
                    slotInstance.GetComponent<Image>().sprite = slotSprite;
                    size++;
                    emptySlots++;
                    itemCount++;
                }
                else if (loadData[i].StartsWith("X"))
                {
                    string[] split = loadData[i].Substring(1).Split('/');
                    int id = 0;
                    int quant = 0;
                    int size_ = 0;
                    // An 'X' line whose three fields do not all parse makes no slot and is not
                    // counted in size.
                    if (int.TryParse(split[0], out id) && int.TryParse(split[1], out quant) && int.TryParse(split[2], out size_))
                    {
                        GameObject slotInstance = Instantiate(slot, inventory.transform);
                        slotInstance.GetComponent<ItemSlot>().gm = gm;
                        slotInstance.GetComponent<ItemSlot>().im = this;
                        slotInstance.SetActive(true);
                        slotInstance.GetComponent<Image>().sprite = slotSprite;
                        GameObject loadedInstance = loadItem(ref i, loadData, name_, slotInstance.transform);
                        loadedInstance.GetComponent<Item>().quantity = quant;
                        size++;
                        itemCount++;
                    }
                }
            }
            // An expanding inventory always gets 12 extra empty slots beyond those already saved,
            // minus the number of saved empty slots. Example: 3 saved empty slots means 9 new ones
            // are added, and counted in size.
            if (emptySlots < 12 && expands)
            {
                for(int i = 0; i < (12 - emptySlots); i++)
                {
                    size++;
                    GameObject slotInstance = Instantiate(slot, inventory.transform);
                    slotInstance.GetComponent<ItemSlot>().gm = gm;
                    slotInstance.GetComponent<ItemSlot>().im = this;
                    slotInstance.SetActive(true);
                    slotInstance.GetComponent<Image>().sprite = slotSprite;
                }
            }
        }
    }
    /// <summary>
    /// Instantiates the prefab gm.item[id] under parent_ and fills it from a record. For a '{+'
    /// header with an unreadable id, it logs, moves i on by one and returns parent_ itself.
    /// </summary>
    public GameObject loadItem(ref int i, string[] data_, string name_, Transform parent_)
    {
        int id = 0;
        if (data_[i].StartsWith("{+"))
        {
            string header = data_[i].Substring(2);
            if (!int.TryParse(header, out id))
            {
                Debug.Log("Syntax error in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": the value immediately after {+ was not an integer number.");
                i++;
                return parent_.gameObject;
            }
        }
        else if (data_[i].StartsWith("X")) 
        {
            string[] split = data_[i].Substring(1).Split('/');
            int id_ = 0;
            int quant = 0;
            int size_ = 0;
            if (int.TryParse(split[0], out id_) && int.TryParse(split[1], out quant) && int.TryParse(split[2], out size_ ))
            {
                id = id_;
                // id indexes gm.item directly, so it must be a valid index of that array.
                GameObject instance = Instantiate(gm.item[id], parent_);
                Item myItem = instance.GetComponent<Item>();
                myItem.im = this;
                myItem.init();
                instance.transform.localPosition = new Vector3(0, 0, -0.1f);
                myItem.id = id;
                myItem.quantity = quant;
                myItem.size = size_;
                myItem.stackable = true;
                return instance;

            }
        }
        i++;
        GameObject obj = Instantiate(gm.item[id], parent_);
        Item item = obj.GetComponent<Item>();
        item.im = this;
        item.init();
        obj.transform.localPosition = new Vector3(0, 0, -0.1f);
        while (i < data_.Length && !data_[i].StartsWith("}"))
        {
            if (data_[i].StartsWith("i"))
            {
                int value = 0;
                if (!int.TryParse(data_[i].Substring(1), out value))
                    Debug.Log("Syntax error in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": the value immediately after i was not an integer number.");
                item.addInt(value);
            }
            else if (data_[i].StartsWith("f"))
            {
                float value = 0;
                if (!float.TryParse(data_[i].Substring(1), out value))
                    Debug.Log("Syntax error in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": the value immediately after f was not a float number.");
                item.addFloat(value);
            }
            else if (data_[i].StartsWith("s"))
            {
                item.addString(data_[i].Substring(1));
            }
            else if (data_[i].StartsWith("{+") || data_[i].StartsWith("X"))
            {
                // Nested items are instantiated as children of this item and deactivated, so they
                // stay in the hierarchy and in its item list without being shown.
                GameObject subInstance = loadItem(ref i, data_, name_, obj.transform);
                item.addItem(subInstance.GetComponent<Item>());
                subInstance.SetActive(false);
            }
            else
            {
                Debug.Log("Found incorrect formatting in file Inventories/" + name_ + "_Inventory.txt at line " + i + ": \"" + data_[i] + "\": value lines must either start with i,f, or s.");
            }
            i++;
        }
        item.convertToArrays();
        return obj;
    }

    public static string[] loadInventoryData(string name_)
    {
        if (name_ == null || name_.Length <= 0)
        {
            Debug.Log("Couldn't load inventory because the name of the inventory was blank!");
            return new string[0];
        }
        return GameManager.loadStringsEncrypted("Inventories/" + name_ + "_Inventory.txt");
    }
    /// <summary>
    /// Adds item_ to a saved inventory file by editing its lines, without touching any live grid.
    /// With tryStack_ set, a stackable item is first merged into 'X' stacks of the same id, and
    /// empty slots are skipped. If no stack takes it, the call repeats with tryStack_ false, which
    /// uses the first empty slot. A non-stackable item goes straight to the first empty slot, and
    /// with none free its record is appended as a new slot.
    /// </summary>
    public static void addItem(string name_, GameObject item_, bool tryStack_ = true)
    {
        Item relativeItem = item_.GetComponent<Item>();
        string[] inventoryData = loadInventoryData(name_);
        // An inventory with no file yet has no lines, so the item becomes its first slot.
        List<string> newData = new List<string>(inventoryData ?? new string[0]);
        List<string> serializedData = new List<string>();
        // The record reflects item_ as it is now; a recursive call after a quantity change
        // rebuilds it.
        saveItem(ref serializedData, item_);
        bool success = false;
        for(int i = 0; i < newData.Count; i++)
        {
            if (newData[i].StartsWith("X"))
            {
                string[] split = newData[i].Substring(1).Split('/');
                int id = 0;
                int quant = 0;
                int size_ = 0;
                if (int.TryParse(split[0], out id) && int.TryParse(split[1], out quant) && int.TryParse(split[2], out size_))
                {
                    if (id == relativeItem.id)
                    {
                        // The whole quantity fits, so the line gets the summed quantity: 'X4/7/20'
                        // plus 5 becomes 'X4/12/20'.
                        if ((quant + relativeItem.quantity) <= size_)
                        {
                            newData.RemoveAt(i);
                            newData.Insert(i, "X" + id + "/" + (quant + relativeItem.quantity) + "/" + size_);
                            success = true;
                            break;
                        }
                        else if (quant < size_)
                        {
                            // Fills this stack and carries the rest on: 'X4/15/20' plus 8 becomes
                            // 'X4/20/20', and item_'s quantity is set to 3. The file is saved and
                            // addItem runs again on it, where the full stack is passed over.
                            int left = relativeItem.quantity - (size_ - quant);
                            newData.RemoveAt(i);
                            newData.Insert(i, "X" + id + "/" + size_ + "/" + size_);
                            success = true;
                            relativeItem.quantity = left;
                            GameManager.saveStringsEncrypted("Inventories/" + name_ + "_Inventory.txt", newData.ToArray());
                            addItem(name_, item_);
                            return;
                        }
                    }
                }
            }
            else if (newData[i] == "{-")
            {
                // An empty slot is two lines, '{-' and '}', so both are removed and the item's
                // record is put in their place.
                if (!tryStack_ || !relativeItem.stackable)
                {
                    newData.RemoveRange(i, 2);
                    newData.InsertRange(i, serializedData);
                    success = true;
                    break;
                }
            }
        }
        if (!success)
        {
            if (relativeItem.stackable && tryStack_)
            {
                addItem(name_, item_, false);
                return;
            }
            else
                newData.AddRange(serializedData);
        }
        GameManager.saveStringsEncrypted("Inventories/" + name_ + "_Inventory.txt", newData.ToArray());
    }

    public void spawnItemForThis(int id_)
    {
        // Instantiated directly under this object, not in a slot, so init's cleanup of stray Item
        // objects destroys it when the grid rebuilds.
        GameObject instance = Instantiate(GameManager.gm.item[id_], transform);
        // The new item is told which inventory it belongs to. It adds itself to the saved file on
        // its sixth update (Item.updateItem), so the grid rebuilds eight frames later, through Update.
        instance.GetComponent<Item>().addOnSpawn = inventoryName + "";
        // A second spawn before the countdown ends restarts it at 8.
        initInFrames = 8;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down one step per frame; init runs on the frame the counter reaches zero, and
        // then the counter stays idle.
        if (initInFrames > 0)
        {
            initInFrames--;
            if (initInFrames <= 0)
            {
                init();
            }
        }
    }
}
