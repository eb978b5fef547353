/*
 * Checks how the inventory manager builds slots from encrypted save files, writes them back, and
 * adds items to inventories that are not on screen. Each test writes lines with save, starts the
 * example scene, and then compares the slot layout, the item fields and the lines that
 * loadInventoryData returns. An empty slot takes the two lines "{-" and "}". An item takes a
 * brace-enclosed block that may nest further items. A stack takes one line whose middle field
 * follows its quantity.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class InventoryTests : SceneTest
{
    internal static void save(string name_, params string[] lines_)
    {
        GameManager.saveStringsEncrypted("Inventories/" + name_ + "_Inventory.txt", lines_);
    }

    internal static string[] saved(string name_)
    {
        return InventoryManager.loadInventoryData(name_);
    }

    internal static Transform slot(InventoryManager im_, int i_)
    {
        return im_.inventory.transform.GetChild(i_);
    }

    internal static Item item(InventoryManager im_, int i_)
    {
        return slot(im_, i_).childCount > 0 ? slot(im_, i_).GetChild(0).GetComponent<Item>() : null;
    }

    // An item of the given prefab, kept out of the running scene.
    GameObject make(int id_, int quantity_ = 1)
    {
        GameObject g = UnityEngine.Object.Instantiate(GameManager.gm.item[id_], scene.prefabs.transform);
        g.GetComponent<Item>().quantity = quantity_;
        return g;
    }

    [Fact]
    public void InventoryStartsEmptyTakesASpawnedItemAndKeepsIt()
    {
        start();
        InventoryManager im = scene.inventory;
        // A fresh Backpack has eight empty slots, so its file holds sixteen lines, two for each
        // empty slot.
        Assert.Equal("--------", slots(im));
        Assert.Equal(16, saved("Backpack").Length);
        im.spawnItemForThis(1);
        frames(10);
        Assert.Equal("1-------", slots(im));
        // The spawned stack is saved at once, before the inventory is ever disabled.
        Assert.Equal("X1/1/10", saved("Backpack")[0]);
        item(im, 0).quantity = 4;
        // Disabling the inventory saves the changed quantity, and enabling it again rebuilds the
        // slots from that file.
        im.gameObject.SetActive(false);
        Assert.Equal("X1/4/10", saved("Backpack")[0]);
        im.gameObject.SetActive(true);
        Assert.Equal("1-------", slots(im));
        Assert.Equal(4, item(im, 0).quantity);
    }

    [Fact]
    public void SavedValuesNestedItemsAndStacksComeBackAndBadLinesAreSkipped()
    {
        string[] good = { "{+0", "i5", "f1.5", "sx", "{+0", "i7", "}", "X1/2/10", "}", "X1/3/10", "{-", "}" };
        save("Backpack", good.Concat(new[] { "{+0", "q", "}", "Xa/b/c", "{+z", "}" }).ToArray());
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        start();
        Console.SetOut(console);
        // The reported numbers are zero-based indexes into the saved lines: index 13 is "q" and
        // index 16 is "{+z".
        Assert.Contains("line 13: \"q\"", log.ToString());
        Assert.Contains("line 16: \"{+z\"", log.ToString());
        InventoryManager im = scene.inventory;
        // Five slots result: the three good entries, the item whose "q" line was skipped, and a
        // single empty slot for the remaining bad entries.
        Assert.Equal("01-0-", slots(im));
        Item a = item(im, 0);
        Assert.Equal(new[] { 5 }, a.intVal);
        Assert.Equal(new[] { 1.5f }, a.floatVal);
        Assert.Equal(new[] { "x" }, a.stringVal);
        Assert.Equal(new[] { 7 }, a.itemVal[0].intVal);
        Assert.False(a.itemVal[0].gameObject.activeSelf);
        Assert.Equal(2, a.itemVal[1].quantity);
        Assert.Equal(3, item(im, 1).quantity);
        Assert.Empty(item(im, 3).intVal);
        im.gameObject.SetActive(false);
        // Resaving writes back only what loaded: the good lines unchanged, the "q" item as a bare
        // entry, and one empty slot.
        Assert.Equal(good.Concat(new[] { "{+0", "}", "{-", "}" }), saved("Backpack"));
    }

    [Fact]
    public void ReInitSwitchesInventoriesExpandingAddsEmptySlotsAndDestroySaves()
    {
        save("Backpack", "{+0", "}", "{-", "}", "{-", "}");
        start();
        InventoryManager im = scene.inventory;
        // Passing a slot count for a name with no file creates that file with that many empty
        // slots, at two lines each.
        im.reInit("Chest", 2);
        Assert.Equal("--", slots(im));
        Assert.Equal(4, saved("Chest").Length);
        Assert.Equal(52, im.inventory.GetComponent<RectTransform>().sizeDelta.y);
        im.expands = true;
        im.reInit("Backpack");
        Assert.Equal("0--" + new string('-', 10), slots(im));
        im.gameObject.SetActive(false);
        // The item moves to slot 1 while the inventory is inactive, so only the destroy can have
        // saved the layout checked below.
        slot(im, 0).GetChild(0).SetParent(slot(im, 1));
        UnityEngine.Object.Destroy(im.gameObject);
        frames(1);
        Assert.Equal(new[] { "{-", "}", "{+0", "}" }, saved("Backpack").Take(4));
    }

    [Fact]
    public void AddedItemsFillTheSavedInventoryAndShowOnRebuild()
    {
        start();
        InventoryManager.addItem("Backpack", make(1, 5));
        InventoryManager.addItem("Backpack", make(1, 7));
        InventoryManager.addItem("Backpack", make(0));
        // Pouch has no file yet, so this add creates one holding just this item.
        InventoryManager.addItem("Pouch", make(0));
        Assert.Equal(new[] { "{+0", "}" }, saved("Pouch"));
        // init rebuilds the open inventory from its file: the stacks of 5 and 7 fill one stack of
        // 10 and leave 2 in the next slot.
        scene.inventory.init();
        Assert.Equal("110-----", slots(scene.inventory));
        Assert.Equal(new[] { 10, 2 }, new[] { item(scene.inventory, 0).quantity, item(scene.inventory, 1).quantity });
        Assert.Equal(2, InventoryManager.getSavedItem("Backpack", 1).quantity);
    }

    [Fact]
    public void StacksComeFirstOverflowGoesOnAndSavedItemsAreReadBySlot()
    {
        start();
        // Adding 5 first tops up the 9-stack in slot 1 to 10, and the remaining 4 go into the
        // empty slot 0.
        save("Box", "{-", "}", "X1/9/10", "X1/10/10");
        InventoryManager.addItem("Box", make(1, 5));
        Assert.Equal("X1/4/10", saved("Box")[0]);
        InventoryManager.addItem("Box", make(0));
        InventoryManager.addItem("Box", make(1, 7));
        // With no empty slot left, the lone item and the 1 left over from 4 plus 7 are appended as
        // new slots.
        Assert.Equal(new[] { "X1/10/10", "X1/10/10", "X1/10/10", "{+0", "}", "X1/1/10" }, saved("Box"));
        Assert.Equal(1, InventoryManager.getSavedItem("Box", 4).quantity);
        Assert.Null(InventoryManager.getSavedItem("Box", 5));
        save("Box", "{-", "}", "{+0", "i5", "q", "{+0", "s7", "}", "}");
        // An empty slot still yields an item, but one whose values were never initialized.
        Assert.False(InventoryManager.getSavedItem("Box", 0).valInitialized);
        Item a = InventoryManager.getSavedItem("Box", 1);
        Assert.Equal(new[] { 5 }, a.intVal);
        Assert.Equal(new[] { "7" }, a.itemVal[0].stringVal);
    }

    [Fact]
    public void SavedItemIsFoundPastANestedOne()
    {
        save("Box", "{+0", "{+0", "}", "X1/2/10", "}", "X1/3/10");
        // Index 1 is found only if the nested item's braces are skipped as part of slot 0.
        Assert.Equal(2, InventoryManager.getSavedItem("Box", 0).itemVal[1].quantity);
        Assert.Equal(3, InventoryManager.getSavedItem("Box", 1).quantity);
        Assert.Null(InventoryManager.getSavedItem("Box", 2));
    }
}
