/*
 * Shows a menu of text buttons beside the mouse pointer and hides it at the next left-button
 * release. Callers add entries with addButton, each bound to a parameterless callback, and then
 * call show. Disabling the object destroys all of its children, so the buttons must be added again
 * for each opening.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ContextHandler : MonoBehaviour
{
    public delegate void ButtonFunction();
    public GameObject button;
    public Item item;

    public void show()
    {
        // Converts the pointer to local units: the screen width spans 800 and the height 600/1.3,
        // both centred. On 1920×1080, a pointer at (1440, 810) gives about (200, 115).
        transform.localPosition = new Vector3((Input.mousePosition.x - Screen.width / 2f) / Screen.width * 800, (Input.mousePosition.y - Screen.height / 2f) / Screen.height / 1.3f * 600, 0);
        // The pivot takes the corner that faces the screen centre, so in the upper-right quarter
        // the menu hangs down and to the left of the pointer.
        if (Input.mousePosition.y > Screen.height / 2f)
        {
            GetComponent<RectTransform>().pivot = new Vector2(GetComponent<RectTransform>().pivot.x, 1);
        }
        else
        {
            GetComponent<RectTransform>().pivot = new Vector2(GetComponent<RectTransform>().pivot.x, 0);
        }
        if (Input.mousePosition.x > Screen.width / 2f)
        {
            GetComponent<RectTransform>().pivot = new Vector2(1, GetComponent<RectTransform>().pivot.y);
        }
        else
        {
            GetComponent<RectTransform>().pivot = new Vector2(0, GetComponent<RectTransform>().pivot.y);
        }
        gameObject.SetActive(true);
    }
    public void OnDisable()
    {
        clear();
    }
    public void clear()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed and the
            // forward loop reaches every child.
            Destroy(transform.GetChild(i).gameObject);
        }
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Input.GetMouseButtonUp(0))
            gameObject.SetActive(false);
    }
    public void addButton(string name_, ButtonFunction function_)
    {
        GameObject instance = Instantiate(button, transform);
        instance.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        instance.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        instance.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        instance.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        instance.GetComponent<Text>().text = "" + name_;
        instance.GetComponent<RectTransform>().localPosition = new Vector3(instance.GetComponent<RectTransform>().localPosition.x, instance.GetComponent<RectTransform>().localPosition.y, 0);
        EventTrigger.Entry entry = new EventTrigger.Entry() { eventID = EventTriggerType.PointerClick };
        entry.callback.AddListener((eventData) => { function_(); });
        instance.GetComponent<EventTrigger>().triggers.Add(entry);
    }
    public void deleteItem()
    {
        Destroy(item.gameObject);
    }
}
