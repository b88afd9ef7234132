/*
 * Shows or hides its own object on request, changing the active state only when it differs from
 * the one asked for.
 */
using UnityEngine;

public class CancelObj : MonoBehaviour
{
    public void CancelOn()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void CancelOff()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
