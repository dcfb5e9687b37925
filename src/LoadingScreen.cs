/*
 * Shows the localised loading text with a dot suffix that grows by one each second and cycles. A
 * coroutine started on Awake drives it, after the locale strings are reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public UILabel loading;

    private string dots = string.Empty;
    private const int minDots = 0;
    private const int maxDots = 3;
    private int numDots = 0;

    private void Awake()
    {
        LocaleManager.Instance.reload();
        loading.text = LocaleManager.Instance.getString("loading");
        StartCoroutine(changeDots());
    }

    IEnumerator changeDots()
    {
        while (true)
        {
            loading.text = LocaleManager.Instance.getString("loading") + dots;
            // The reset check runs after appending, so the label shows zero to three dots; the
            // fourth append is cleared before it is displayed.
            numDots++;
            dots = dots + ".";
            if (numDots > maxDots)
            {
                numDots = minDots;
                dots = string.Empty;
            }
            yield return new WaitForSeconds(1f);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
