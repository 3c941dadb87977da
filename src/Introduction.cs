/*
 * Runs the intro book as a state machine driven by the validate key: cover, open page, page-turn
 * animation, next open page, then back cover, after which SceneChanger.Grotte is called. Each
 * state change brings the new book object to the front and shows or hides one page object. While a
 * turn animation plays, input is blocked and a coroutine completes the turn by calling turnPage
 * itself. Sound is a separate serializable record of clip settings.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Serializable so its fields show in the Inspector when used as a field; the Range attributes
/// limit volume to 0–1 and pitch to 0.1–3.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0, 1)]
    public float volume;
    [Range(.1f, 3)]
    public float pitch;

    public bool loop;

    [HideInInspector]
    public AudioSource source;
}

public class Introduction : MonoBehaviour
{
    public SpriteRenderer[] images;
    public Text dialogueText;
    private int pageIndex = 0;
    private bool canTurnPage = true;
    /// <summary>
    /// Pages shown before the back cover; bookPages needs at least this many entries, indices 0 to
    /// nbPages - 1.
    /// </summary>
    private int nbPages = 5;

    public GameObject bookTurningPage;
    public GameObject bookOpen;
    public GameObject bookBackCover;
    public GameObject[] bookPages;

    int textsIndex = 0;

    /// <summary>
    /// Starts at COVER, the enum's default value.
    /// </summary>
    private bookState currentBookState;

    void Start()
    {
        foreach (GameObject g in bookPages)
        {
            g.SetActive(false);
        }
    }

    private void Update()
    {
        if (canTurnPage && Input.GetKeyDown(Controls.validate))
        {
            turnPage();
        }
    }


    /// <summary>
    /// With nbPages 5: COVER shows bookPages[0], then pageIndex becomes 1. Each press while OPEN
    /// with pageIndex below 5 hides the current page and starts a turn, which ends by showing
    /// bookPages[pageIndex] and incrementing. After bookPages[4] is shown pageIndex is 5, so the
    /// next press shows the back cover.
    /// </summary>
    void turnPage()
    {
        if (currentBookState == bookState.COVER)
        {

            changeBookState(this.gameObject, bookOpen, bookState.OPEN);
            pageIndex++;

        }
        else if (currentBookState == bookState.TURNINGPAGE)
        {
            changeBookState(bookTurningPage, bookOpen, bookState.OPEN);
            pageIndex++;
        }
        else
        {
            if (currentBookState == bookState.OPEN && pageIndex < nbPages)
            {
                changeBookState(bookOpen, bookTurningPage, bookState.TURNINGPAGE);
                StartCoroutine("deactivateCanTurnPageDuringAnimation");
            }
            else if (currentBookState == bookState.OPEN)
            {

                changeBookState(bookOpen, bookBackCover, bookState.BACKCOVER);
            }
            else if (currentBookState == bookState.BACKCOVER)
            {
                SceneChanger.Grotte();
            }
        }
    }
    void changeBookState(GameObject oldObj, GameObject newObj, bookState newState)
    {
        // z = -1 puts the new object in front; the old one drops back to z = 0.
        oldObj.transform.position = new Vector3(0,0,0);
        newObj.transform.position = new Vector3(0, 0, -1);
        currentBookState = newState;
        if (newState == bookState.OPEN)
        {
            displayPage();
        }
        else
        {
            removePage();
        }

    }

    /// <summary>
    /// Presses are ignored until the turn animation's sprite reaches the named frame, polled every
    /// 0.01 s.
    /// </summary>
    IEnumerator deactivateCanTurnPageDuringAnimation()
    {
        canTurnPage = false;
        bookTurningPage.GetComponent<Animator>().Play("book turn page", -1, 0f);
        yield return new WaitForSeconds(0.1f);
        SpriteRenderer turningPageSpriteRenderer = bookTurningPage.GetComponent<SpriteRenderer>();
        while (turningPageSpriteRenderer.sprite.name != "pageTurn_5")
        {
            yield return new WaitForSeconds(0.01f);
        }
        canTurnPage = true;
        // The state is now TURNINGPAGE, so this call completes the turn to OPEN and shows the next
        // page.
        turnPage();
    }

    void displayPage()
    {
        bookPages[pageIndex].SetActive(true);
    }

    void removePage()
    {
        // Hides the page that was shown before pageIndex was advanced.
        if(bookPages.Length > pageIndex - 1)
        {
            bookPages[pageIndex - 1].SetActive(false);
        }
    }


    private enum bookState
    {
        COVER,
        TURNINGPAGE,
        OPEN,
        BACKCOVER
    }

    private enum textType
    {
        MUSHI,
        KABUTO,
        DESCRIPTION
    }
}
