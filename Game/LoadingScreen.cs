using System.Collections;
using UnityEngine;

/// <summary>
/// Shows View for a fake load of LoadTime seconds, then hides it and calls back. Counts unscaled
/// time, since the game is paused under it.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public GameObject View;
    public float LoadTime = 1;

    static LoadingScreen inst;

    public static LoadingScreen Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
    }

    public void LoadFake(System.Action callback)
    {
        StartCoroutine(Load(callback));
    }

    IEnumerator Load(System.Action callback)
    {
        View.SetActive(true);
        for (float t = 0; t < LoadTime; t += Time.unscaledDeltaTime)
        {
            yield return null;
        }
        View.SetActive(false);
        callback();
    }
}
