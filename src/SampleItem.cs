using UnityEngine;
using UnityEngine.UI;

/*
 * This script is just an example, one that might not even be used.
 */
public class SampleItem : Item
{
    void Start()
    {
        init();
    }
    /*
     * See Item.updateItem() for full Update details.
     */
    void Update()
    {
        updateItem();

        // The flag is cleared every frame; a real item would open its context menu here first.
        if (rightClicked)
        {
            rightClicked = false;
        }
    }
}
