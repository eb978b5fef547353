/*
 * Gives a menu text entry a background that turns light grey, with black text, while the mouse is
 * over it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextHover : MonoBehaviour
{
    public Image back;
    public Text text;
    public RectTransform rt;
    public bool hovered;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        rt = GetComponent<RectTransform>();
        // The background moves out to the entry's parent as its first sibling, so it is drawn
        // behind the text. It is placed once, at the entry's current position, with the top-centre
        // anchoring that addButton uses.
        transform.DetachChildren();
        back.transform.SetParent(transform.parent);
        back.transform.SetAsFirstSibling();
        back.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        back.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        back.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        back.transform.localScale = Vector3.one;
        back.GetComponent<RectTransform>().localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y, rt.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnMouseEnter()
    {
        text.color = Color.black;
        back.color = new Color(0.8f, 0.8f, 0.8f, 1);
        hovered = true;
    }
    public void OnMouseExit()
    {
        text.color = Color.white;
        back.color = Color.clear;
        hovered = false;
    }
}
