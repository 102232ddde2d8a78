/*
 * Wraps one UI panel whose open state lives in its Animator's "IsOpen" bool. Setting IsOpen also
 * switches input and the panel's first child on or off, and Awake leaves the panel closed. The
 * object needs an Animator, a CanvasGroup, a RectTransform and at least one child.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour
{
    private Animator animator;
    private CanvasGroup canvasGroup;

    public bool IsOpen
    {
        get { return animator.GetBool("IsOpen"); }
        set
        {
            animator.SetBool("IsOpen", value);
            Toggle(value);
        }
    }

    public void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();

        RectTransform rect = GetComponent<RectTransform>();
        // Zero offsets make the rect edges sit exactly on its anchors.
        rect.offsetMin = rect.offsetMax = new Vector2(0f, 0f);
        canvasGroup.blocksRaycasts = canvasGroup.interactable = false;
        canvasGroup.gameObject.transform.GetChild(0).gameObject.SetActive(false);

    }

    private void Toggle(bool isOpen)
    {

        if (isOpen == false)
        {
            canvasGroup.interactable = canvasGroup.blocksRaycasts = false;
            canvasGroup.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            canvasGroup.interactable = canvasGroup.blocksRaycasts = true;
            canvasGroup.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

    }

    private IEnumerator SetInactive()
    {
        yield return new WaitForSeconds(1);
        canvasGroup.gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }
}
