using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the "Loading" panel while work runs, and hides it, after a delay when one is given.
/// </summary>
public class Loader : MonoBehaviour
{
    public static Loader Instance;
    [SerializeField] private GameObject LoadingPanel;

    private void Awake() { Instance = this; }

    public void LoaderActivation()
    {
        StopAllCoroutines();
        LoadingPanel.SetActive(true);
    }

    public void Loaderdeactivation(float delay = 0)
    {
        StopAllCoroutines();
        if (delay <= 0)
        {
            LoadingPanel.SetActive(false);
        }
        else
        {
            StartCoroutine(HideAfter(delay));
        }
    }

    private IEnumerator HideAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        LoadingPanel.SetActive(false);
    }
}
