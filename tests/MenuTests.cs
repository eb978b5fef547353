/*
 * Checks the context menu, the tooltip and the scrolling of an inventory pane. click presses the
 * left button for a frame, sends OnPointerClick to an entry and then releases. at moves the mouse,
 * and assertAt compares a local position to three decimals along with a uniform pivot. steps holds
 * an item at a given height for a number of frames and records how far the pane's vertical
 * scrollbar moves in each, so tests can compare directions and speeds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static InventoryTests;
using static ItemTests;

public class MenuTests : SceneTest
{
    static ContextHandler menu()
    {
        return GameManager.gm.context.GetComponent<ContextHandler>();
    }

    // A left click on entry_: pressed, the event system's click, released.
    static void click(Component entry_)
    {
        Input.setMouseButton(0, true);
        frames(1);
        entry_.gameObject.SendMessage("OnPointerClick", new BaseEventData());
        Input.setMouseButton(0, false);
        frames(1);
    }

    static void at(float x_, float y_)
    {
        Input.mousePosition = new Vector3(x_, y_, 0);
    }

    static void assertAt(Transform t_, float x_, float y_, float pivot_)
    {
        Assert.Equal(x_, t_.localPosition.x, 3);
        Assert.Equal(y_, t_.localPosition.y, 3);
        Assert.Equal(new Vector2(pivot_, pivot_), t_.GetComponent<RectTransform>().pivot);
    }

    [Fact]
    public void MenuOpensAtTheCursorAndItsDeleteEntryDestroysTheItem()
    {
        save("Backpack", "{+0", "}");
        start();
        Item a = item(scene.inventory, 0);
        ContextHandler m = menu();
        at(600, 450);
        m.item = a;
        m.show();
        // The entry runs deleteItem on the item assigned just above.
        m.addButton("Delete", m.deleteItem);
        frames(1);
        Assert.True(m.gameObject.activeSelf);
        assertAt(m.transform, 200, 115.385f, 1);
        Text entry = m.GetComponentsInChildren<Text>().Single();
        Assert.Equal("Delete", entry.text);
        // Clicking the entry destroys the item, hides the menu and clears its entries.
        click(entry);
        Assert.True(a == null);
        Assert.False(m.gameObject.activeSelf);
        Assert.Equal(0, m.transform.childCount);
    }

    [Fact]
    public void MenuFlipsTowardTheCentreHighlightsAndRunsOnlyTheClickedEntry()
    {
        start();
        ContextHandler m = menu();
        int[] runs = new int[2];
        at(600, 450);
        m.show();
        // Only the last show counts: the menu is placed at 100, 100, down-left of centre, with
        // pivot 0 so it opens toward the centre.
        at(100, 100);
        m.show();
        m.addButton("A", () => runs[0]++);
        m.addButton("B", () => runs[1]++);
        frames(1);
        assertAt(m.transform, -300, -153.846f, 0);
        ContextHover b = m.GetComponentsInChildren<ContextHover>()[1];
        // The background of the hovered entry is the menu's first child.
        Assert.Same(b.back.transform, m.transform.GetChild(0));
        // Hovering turns the text black on a light grey back, and leaving restores white text on a
        // clear back.
        b.gameObject.SendMessage("OnMouseEnter");
        Assert.Equal(new Color(0, 0, 0, 1), b.text.color);
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1), b.back.color);
        b.gameObject.SendMessage("OnMouseExit");
        Assert.Equal(new Color(1, 1, 1, 1), b.text.color);
        Assert.Equal(new Color(0, 0, 0, 0), b.back.color);
        click(b);
        // Only B ran, and it ran only once.
        Assert.Equal(new[] { 0, 1 }, runs);
    }

    [Fact]
    public void TooltipFollowsTheMouseWhileHovered()
    {
        start();
        GameObject tip = scene.hoverManager.hover;
        Assert.Same(GameManager.gm.hoverCanvas.transform, tip.transform.parent);
        Assert.False(tip.activeSelf);
        at(600, 450);
        scene.hoverManager.gameObject.SendMessage("OnMouseEnter");
        frames(1);
        Assert.True(tip.activeSelf);
        assertAt(tip.transform, 200, 115.385f, 1);
        // The tooltip follows the mouse on the next frame and flips its pivot once the cursor is
        // down-left of centre.
        at(200, 150);
        frames(1);
        assertAt(tip.transform, -200, -115.385f, 0);
        scene.hoverManager.gameObject.SendMessage("OnMouseExit");
        frames(1);
        Assert.False(tip.activeSelf);
    }

    [Fact]
    public void TooltipHidesWhileAnItemIsDraggedOrTheMenuIsOpen()
    {
        save("Backpack", "{+0", "}");
        start();
        GameObject tip = scene.hoverManager.hover;
        scene.hoverManager.gameObject.SendMessage("OnMouseEnter");
        frames(1);
        Assert.True(tip.activeSelf);
        hold(item(scene.inventory, 0), 2);
        Assert.False(tip.activeSelf);
        // After a release over nothing, the tooltip reappears a frame later, and an opened menu
        // hides it again.
        drop(null);
        frames(1);
        Assert.True(tip.activeSelf);
        menu().show();
        frames(2);
        Assert.False(tip.activeSelf);
    }

    static Scrollbar bar(InventoryManager im_)
    {
        return im_.viewPort.GetComponent<ScrollRect>().verticalScrollbar;
    }

    // The pane's scroll in each of count_ frames with the item held at y_.
    static float[] steps(Item item_, float y_, int count_)
    {
        at(400, y_);
        float[] s = new float[count_];
        for (int i = 0; i < count_; i++)
        {
            float before = bar(item_.im).value;
            hold(item_, 1);
            // Each entry is the scrollbar change across one frame of holding.
            s[i] = bar(item_.im).value - before;
        }
        return s;
    }

    [Fact]
    public void PaneScrollsWhileAnItemIsDraggedPastItsEdgesAndWithTheWheel()
    {
        save("Backpack", "{+0", "}");
        start();
        Scrollbar b = bar(scene.inventory);
        Item a = item(scene.inventory, 0);
        // Held at y 200, the scrollbar value falls, faster with each frame; held at 400, it rises
        // and also speeds up.
        float[] down = steps(a, 200, 30);
        Assert.True(down[0] < 0 && down[29] < down[0]);
        float[] up = steps(a, 400, 10);
        Assert.True(up[0] > 0 && up[9] > up[0]);
        drop(null);
        float before = b.value;
        // With nothing dragged, a wheel delta of -13 lowers the value by 0.25 in one frame.
        Input.mouseScrollDelta = new Vector2(0, -13);
        frames(1);
        Assert.Equal(before - 0.25f, b.value, 4);
    }

    [Fact]
    public void ScrollIsFasterFurtherOutAndOnlyInTheDraggedItemsPane()
    {
        save("Backpack", "X1/3/10");
        start();
        InventoryManager chest = ExampleScene.makeInventory("Chest", scene.inventory.transform.parent);
        Item a = item(scene.inventory, 0);
        // At y 100 the ten-frame fall is larger than at 240.
        float far = steps(a, 100, 10).Sum();
        steps(a, 300, 1);
        float near = steps(a, 240, 10).Sum();
        Assert.True(far < near && near < 0);
        // The chest's scrollbar stays at 1, because only the dragged item's pane scrolls.
        Assert.Equal(1, bar(chest).value);
    }
}
