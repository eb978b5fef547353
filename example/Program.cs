using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene, runs its frames with a short scripted input standing in
/// for the user, and prints what the game's own objects and files hold afterwards.
/// </summary>
public static class Program
{
    public static void Main()
    {
        ExampleScene scene = ExampleScene.build();
        frames(1);

        CubeArena arena = scene.arena;
        Console.WriteLine("Arena (# solid, s stealth, . plain):");
        for (int y = arena.size - 1; y >= 0; y--)
        {
            Console.WriteLine("  " + string.Concat(Enumerable.Range(0, arena.size).Select(x =>
                arena.isTileSolid(x, y) ? '#' : GameManager.gm.getTile(x, y).hasTag("Stealth") ? 's' : '.')));
        }

        // Run right and fire for a second, standing on a tile.
        Combat player = scene.player;
        Console.WriteLine("Player at " + player.transform.position);
        Input.setAxis("Horizontal", 1);
        Input.setAxis("Fire1", 1);
        Collision2D ground = new Collision2D { gameObject = arena.grid[0], contacts = new[] { new ContactPoint2D { normal = new Vector2(0, 1) } } };
        for (int i = 0; i < 60; i++)
        {
            Host.reportCollision(player.gameObject, "OnCollisionStay2D", ground);
            frames(1);
        }
        Input.setAxis("Horizontal", 0);
        Input.setAxis("Fire1", 0);
        Console.WriteLine("Player at " + player.transform.position + ", shots in flight: " + UnityEngine.Object.FindObjectsOfType(typeof(Proj)).Length);

        frames(90);
        foreach (Powerup p in UnityEngine.Object.FindObjectsOfType(typeof(Powerup)))
        {
            Console.WriteLine("Power-up on tile " + p.x + ", " + p.y);
        }

        // Drag the first item in the inventory to the first empty slot.
        InventoryManager im = scene.inventory;
        if (im.GetComponentsInChildren<Item>().Length == 0)
        {
            im.spawnItemForThis(0);
            frames(10);
        }
        Console.WriteLine("Inventory " + im.inventoryName + " before the drag: " + slots(im));
        Item item = im.GetComponentsInChildren<Item>()[0];
        Transform target = im.GetComponentsInChildren<ItemSlot>().First(s => s.transform.childCount == 0).transform;
        Input.mousePosition = item.transform.position;
        Input.setMouseButton(0, true);
        for (int i = 0; i < 5; i++)
        {
            item.gameObject.SendMessage("OnMouseDrag");
            Input.mousePosition = Input.mousePosition + new Vector3(10, -5, 0);
            frames(1);
        }
        target.gameObject.SendMessage("OnMouseEnter");
        Input.setMouseButton(0, false);
        frames(2);
        Console.WriteLine("Inventory " + im.inventoryName + " after the drag:  " + slots(im));

        // Quitting disables the inventory, which saves it beside the program.
        im.gameObject.SetActive(false);
        Console.WriteLine("Saved to " + Application.streamingAssetsPath + "/Inventories/" + im.inventoryName + "_Inventory.txt");
    }

    static void frames(int count_)
    {
        for (int i = 0; i < count_; i++) Host.runFrame(1 / 60f);
    }

    // One character a slot: the item's id, or - for an empty slot.
    public static string slots(InventoryManager im_)
    {
        string line = "";
        for (int i = 0; i < im_.inventory.transform.childCount; i++)
        {
            Transform slot = im_.inventory.transform.GetChild(i);
            line += slot.childCount > 0 ? "" + slot.GetChild(0).GetComponent<Item>().id : "-";
        }
        return line;
    }
}
