/*
 * Shows the scrollbar only while the content is taller than its container; the size check runs on
 * rect changes, and Update applies the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarEnabler : MonoBehaviour {
    
    public RectTransform container;
    public RectTransform content;
    public Scrollbar scrollbar;


    private bool enableScrollbar = false;

    void Update()
    {
        if (enableScrollbar != scrollbar.gameObject.activeSelf)
        {
            scrollbar.gameObject.SetActive(enableScrollbar);
        }
    }

    void OnRectTransformDimensionsChange()
    {
        enableScrollbar = container.rect.height < content.rect.height;
    }
}
