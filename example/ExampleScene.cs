using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>
/// The scene the engine would load, built in code through the engine stand-in: every object is made
/// inactive, gets its components and fields, and is then woken; prefabs sit under an inactive root.
/// </summary>
public class ExampleScene
{
    public GameObject prefabs;          //Inactive root of every prefab
    public GameObject gameManager;      //The GameManager prefab ("Camera") that Initialize creates
    public Initialize initialize;
    public CubeArena arena;
    public Combat player;
    public InventoryManager inventory;
    public HoverManager hoverManager;

    public static ExampleScene build()
    {
        ExampleScene scene = new ExampleScene();
        NetworkServer.active = true;    // this host runs as the server
        scene.prefabs = make("Prefabs", null);

        // The GameManager prefab with its menu camera, hover canvas and context menu.
        GameObject gm = scene.gameManager = make("Camera", scene.prefabs.transform);
        gm.AddComponent<Camera>();
        GameManager manager = gm.AddComponent<GameManager>();
        CameraFX fx = gm.AddComponent<CameraFX>();
        fx.distance = 10;
        fx.scrollEffect = 5;
        MiniSound sound = gm.AddComponent<MiniSound>();
        sound.id = "click";
        sound.sound = new AudioClip();
        sound.sound2 = new AudioClip();
        sound.sound3 = new AudioClip();
        sound.sound4 = new AudioClip();
        manager.menuCamera = make("MenuCamera", gm.transform);
        manager.hoverCanvas = make("HoverCanvas", gm.transform, typeof(RectTransform));
        manager.hoverCanvas.AddComponent<Canvas>();
        manager.songs = new[] { new AudioClip() };
        manager.defaultCursor = new Texture2D(16, 16);
        GameObject footstep = make("Footstep", scene.prefabs.transform);
        Fade fade = footstep.AddComponent<Fade>();
        fade.duration = 1;
        fade.spawnEuler = new Vector3(90, 0, 0);
        manager.particle = new[] { footstep, make("Spark", scene.prefabs.transform) };
        GameObject label = make("PlayerUI", scene.prefabs.transform, typeof(RectTransform));
        label.AddComponent<Text>();
        manager.playerUI = label.AddComponent<PlayerUI>();
        manager.context = makeContext(manager.hoverCanvas.transform, scene.prefabs.transform);
        manager.item = new[] { makeItem("SampleItem", false, scene.prefabs.transform), makeItem("Coin", true, scene.prefabs.transform) };

        // The arena, its tiles and its power-up.
        GameObject arena = make("Arena", null);
        scene.arena = arena.AddComponent<CubeArena>();
        scene.arena.size = 8;
        scene.arena.tiles = new[] { makeTile("Tile", false, scene.prefabs.transform), makeTile("Rock", true, scene.prefabs.transform) };
        GameObject stealth = makeTile("Grass", false, scene.prefabs.transform);
        stealth.GetComponent<Tile>().tags = new[] { "Stealth" };
        scene.arena.patchTiles = new[] { stealth };
        GameObject powerup = make("Powerup", scene.prefabs.transform);
        powerup.AddComponent<Powerup>();
        scene.arena.powerups = new[] { powerup };

        // The player and its projectile.
        GameObject player = make("Player", null);
        player.transform.position = new Vector3(4, 1, 0);
        scene.player = player.AddComponent<Combat>();
        scene.player.hpMax = 10;
        player.AddComponent<Rigidbody2D>();
        scene.player.shooterFX = player.AddComponent<PlayerShooterFX>();
        GameObject proj = make("Proj", scene.prefabs.transform);
        proj.AddComponent<Proj>();
        proj.AddComponent<Rigidbody2D>();
        proj.AddComponent<Explode>().boom = make("Boom", scene.prefabs.transform);
        scene.player.proj1 = proj;

        // The inventory under its canvas, and an object with a tooltip.
        GameObject canvas = make("Canvas", null, typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        scene.inventory = makeInventory("Backpack", canvas.transform);
        GameObject info = make("Info", canvas.transform, typeof(RectTransform));
        scene.hoverManager = info.AddComponent<HoverManager>();
        scene.hoverManager.hover = make("InfoTooltip", info.transform, typeof(RectTransform));
        scene.hoverManager.hover.AddComponent<Text>().text = "Info";

        GameObject start = make("Initialize", null);
        scene.initialize = start.AddComponent<Initialize>();
        scene.initialize.gm = gm;

        // Every part is set: wake the scene, the start first.
        foreach (GameObject g in new[] { start, arena, player, canvas })
        {
            g.SetActive(true);
        }
        return scene;
    }

    // An InventoryManager with its slot template, its viewport (scrolling) and its grid.
    public static InventoryManager makeInventory(string name_, Transform parent_)
    {
        GameObject g = make(name_, parent_, typeof(RectTransform));
        g.SetActive(false);
        g.transform.localPosition = new Vector3(400, 300, 0);
        g.GetComponent<RectTransform>().sizeDelta = new Vector2(208, 104);
        InventoryManager im = g.AddComponent<InventoryManager>();
        im.inventoryName = name_;
        im.size = 8;
        im.slotSprite = new Sprite();
        im.slot = make("Slot", g.transform, typeof(RectTransform));
        im.slot.SetActive(false);   // the template stays outside the grid
        im.slot.AddComponent<ItemSlot>();
        im.slot.AddComponent<Image>();
        im.viewPort = make("Viewport", g.transform, typeof(RectTransform));
        im.viewPort.GetComponent<RectTransform>().sizeDelta = new Vector2(208, 104);
        im.viewPort.AddComponent<SmartScrollOnDrag>();
        Scrollbar scrollbar = im.viewPort.AddComponent<Scrollbar>();
        scrollbar.value = 1;
        im.viewPort.AddComponent<ScrollRect>().verticalScrollbar = scrollbar;
        im.inventory = make("Grid", im.viewPort.transform, typeof(RectTransform));
        GridLayoutGroup grid = im.inventory.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(48, 48);
        grid.spacing = new Vector2(4, 4);
        g.SetActive(true);
        return im;
    }

    static GameObject makeContext(Transform parent_, Transform prefabs_)
    {
        GameObject button = make("ContextButton", prefabs_, typeof(RectTransform));
        button.AddComponent<Text>();
        button.AddComponent<EventTrigger>();
        GameObject back = make("Back", button.transform, typeof(RectTransform));
        back.AddComponent<Image>();
        button.AddComponent<ContextHover>().back = back.GetComponent<Image>();
        GameObject context = make("Context", parent_, typeof(RectTransform));
        context.AddComponent<ContextHandler>().button = button;
        context.SetActive(false);   // until shown
        return context;
    }

    static GameObject makeItem(string name_, bool stackable_, Transform prefabs_)
    {
        GameObject g = make(name_, prefabs_, typeof(RectTransform));
        SampleItem item = g.AddComponent<SampleItem>();
        g.AddComponent<BoxCollider2D>();
        item.hover = make(name_ + "Tooltip", g.transform, typeof(RectTransform));
        item.hover.AddComponent<Text>().text = name_;
        item.hover.SetActive(false);    // shown while hovered
        if (stackable_)
        {
            item.stackable = true;
            item.quantity = 1;
            item.size = 10;
            GameObject quantity = make("Quantity", g.transform, typeof(RectTransform));
            item.quantityText = quantity.AddComponent<Text>();
        }
        return g;
    }

    static GameObject makeTile(string name_, bool solid_, Transform prefabs_)
    {
        GameObject g = make(name_, prefabs_);
        g.AddComponent<Tile>().solid = solid_;
        return g;
    }

    // A root is made inactive and woken once its parts are set; a child wakes with its root.
    static GameObject make(string name_, Transform parent_, params Type[] components_)
    {
        GameObject g = new GameObject(name_, components_);
        if (parent_ == null) g.SetActive(false);
        g.transform.SetParent(parent_);
        return g;
    }
}
