/*
 * Drives items through the engine's mouse messages to check dragging between slots and
 * inventories, tag filtering, tooltips and stack labels. hold presses the left button and sends
 * OnMouseDrag once per frame. drop hovers the target slot around the release of the button, and
 * drag chains the two. A null slot means the release happens over nothing. Results are read back
 * through the inventory tests' slot helpers and saved files.
 */
using UnityEngine;
using Xunit;
using static InventoryTests;
using static Program;

public class ItemTests : SceneTest
{
    // The left button held on item_ for count_ frames, as the engine sends OnMouseDrag.
    internal static void hold(Item item_, int count_)
    {
        Input.setMouseButton(0, true);
        for (int i = 0; i < count_; i++)
        {
            item_.gameObject.SendMessage("OnMouseDrag");
            frames(1);
        }
    }

    internal static void drop(Transform slot_)
    {
        if (slot_ != null) slot_.gameObject.SendMessage("OnMouseEnter");
        Input.setMouseButton(0, false);
        frames(2);
        if (slot_ != null) slot_.gameObject.SendMessage("OnMouseExit");
    }

    static void drag(Item item_, Transform slot_)
    {
        hold(item_, 2);
        drop(slot_);
    }

    [Fact]
    public void DraggedItemFollowsTheMouseAndSwapsAcrossInventories()
    {
        save("Backpack", "{+0", "i1", "}", "{-", "}");
        save("Chest", "X1/3/10");
        start();
        InventoryManager bag = scene.inventory, chest = ExampleScene.makeInventory("Chest", bag.transform.parent);
        frames(1);
        Item a = item(bag, 0), b = item(chest, 0);
        Input.mousePosition = new Vector3(430, 285, 0);
        hold(a, 2);
        // While held, the item tracks the mouse position, with z set to -0.1.
        Assert.Equal(new Vector3(430, 285, -0.1f), a.transform.position);
        drop(slot(chest, 0));
        // Dropping onto an occupied slot of another inventory swaps the two items, and each item
        // then belongs to its new inventory.
        Assert.Same(a, item(chest, 0));
        Assert.Same(b, item(bag, 0));
        Assert.Same(chest, a.im);
        Assert.Same(bag, b.im);
        bag.gameObject.SetActive(false);
        chest.gameObject.SetActive(false);
        Assert.Equal(new[] { "X1/3/10", "{-", "}" }, saved("Backpack"));
        Assert.Equal(new[] { "{+0", "i1", "}" }, saved("Chest"));
    }

    [Fact]
    public void RefusedMissedAndUndraggableItemsStayAndTagsFilterAnyOrAll()
    {
        save("Backpack", "{+0", "}", "{-", "}", "{-", "}");
        start();
        InventoryManager im = scene.inventory;
        Item a = item(im, 0);
        im.allowedTags = new[] { "a", "b" };
        a.tags = new[] { "c", "d" };
        // Neither "c" nor "d" is allowed, so the item returns to its slot and the dragging flag is
        // cleared.
        drag(a, slot(im, 1));
        Assert.Equal("0--", slots(im));
        Assert.False(GameManager.draggingItem);
        a.tags = new[] { "c", "a" };
        // One matching tag is enough while requireAllTags is off, but a release over no slot still
        // leaves the item where it was.
        drag(a, null);
        Assert.Equal("0--", slots(im));
        a.unDraggable = true;
        drag(a, slot(im, 1));
        Assert.Equal("0--", slots(im));
        a.unDraggable = false;
        drag(a, slot(im, 1));
        Assert.Equal("-0-", slots(im));
        // Now every allowed tag must be present: "c", "a" lacks "b", while "b", "a" passes in any
        // order.
        im.requireAllTags = true;
        drag(a, slot(im, 2));
        Assert.Equal("-0-", slots(im));
        a.tags = new[] { "b", "a" };
        drag(a, slot(im, 2));
        Assert.Equal("--0", slots(im));
    }

    [Fact]
    public void HoveredItemShowsItsTooltipAtTheMouseUnlessMenuOpenOrDragging()
    {
        save("Backpack", "{+0", "}", "{+0", "}");
        start();
        Item a = item(scene.inventory, 0);
        Input.mousePosition = new Vector3(600, 450, 0);
        a.gameObject.SendMessage("OnMouseEnter");
        frames(1);
        // Hovering shows the tooltip on the hover canvas at the cursor, with a top-right pivot, so
        // it opens toward the centre.
        Assert.True(a.hover.activeSelf);
        Assert.Same(GameManager.gm.hoverCanvas.transform, a.hover.transform.parent);
        Assert.Equal(200, a.hover.transform.localPosition.x, 3);
        Assert.Equal(115.385, a.hover.transform.localPosition.y, 3);
        Assert.Equal(new Vector2(1, 1), a.hover.GetComponent<RectTransform>().pivot);
        ContextHandler menu = GameManager.gm.context.GetComponent<ContextHandler>();
        menu.show();
        menu.addButton("Use", () => { });
        frames(2);
        Assert.False(a.hover.activeSelf);
        Input.setMouseButton(1, true);
        frames(1);
        Input.setMouseButton(1, false);
        frames(1);
        // A right click while the menu is open clears its entries without marking the item as
        // right-clicked.
        Assert.Equal(0, menu.transform.childCount);
        Assert.False(a.rightClicked);
        menu.gameObject.SetActive(false);
        frames(1);
        Assert.True(a.hover.activeSelf);
        hold(item(scene.inventory, 1), 1);
        Assert.False(a.hover.activeSelf);
    }

    [Fact]
    public void StacksLabelAndEmptyAndSpawnedItemsAddThemselvesOnce()
    {
        save("Backpack", "X1/3/10", "{+0", "}", "{-", "}");
        start();
        Item coin = item(scene.inventory, 0), a = item(scene.inventory, 1);
        Assert.Equal("3", coin.quantityText.text);
        coin.quantity = 2;
        frames(1);
        Assert.Equal("2", coin.quantityText.text);
        // A quantity of zero destroys the item by the next frame.
        coin.quantity = 0;
        frames(1);
        Assert.True(coin == null);
        // remove detaches the item from its slot at once, and the object itself is gone a frame
        // later.
        a.remove();
        Assert.Equal(0, slot(scene.inventory, 1).childCount);
        frames(1);
        Assert.True(a == null);
        GameObject spawned = UnityEngine.Object.Instantiate(GameManager.gm.item[0], scene.inventory.transform.parent);
        // The spawned item is told to add itself to Backpack before its data is initialised.
        spawned.GetComponent<Item>().addOnSpawn = "Backpack";
        spawned.GetComponent<Item>().dataInit();
        frames(20);
        Assert.Same(GameManager.gm, spawned.GetComponent<Item>().gm);
        // Exactly one copy is added, into the saved empty slot; the coin's removal and a's removal
        // were never written to the file.
        Assert.Equal(new[] { "X1/3/10", "{+0", "}", "{+0", "}" }, saved("Backpack"));
    }
}
