/*
 * Runs paged tutorial overlays. CheckPage shows a tutorial when its saved flag is missing or
 * false, and it pauses the game. NextPage and PrevPage then move curPage, and SortPages shows only
 * that page. Finishing the last page saves the flag and restores time scale. Every paging method
 * acts on tutorials[curTutorial], so CheckPage must set curTutorial before paging starts, and
 * ResetTutoria clears all flags so each tutorial can show again.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorial : MonoBehaviour
{
    
    public gameManager main;
    public GameObject tutorialRoot;
    public Tutorial[] tutorials;  
    public int curTutorial;  


    public GameObject prevButton;
    public GameObject nextButton;
    public GameObject confirmButton;

    public GameObject resetMenu;
    public Animator resetButton;


    /// <summary>
    /// Holds one tutorial's pages; curPage indexes pages and keeps its value between showings.
    /// </summary>
    [System.Serializable]
    public class Tutorial
    {
        public GameObject mainPage;
        public GameObject[] pages;
        public int curPage;
    }


    void Start() 
    {
       
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Only activates the main page; tutorialRoot, curTutorial and time scale are left as they are,
    /// and no page is chosen through SortPages.
    /// </summary>
    public void OpenTutorial(int _id)
    {
        tutorials[_id].mainPage.SetActive(true);
    }
    

    public void NextPage()
    {

        // With 3 pages, a press at curPage 2 takes this branch and closes the tutorial; presses at
        // 0 and 1 only play the menu sound.
        if (tutorials[curTutorial].curPage == tutorials[curTutorial].pages.Length - 1)
        {
            tutorials[curTutorial].mainPage.SetActive(false);
            tutorialRoot.SetActive(false);

            // Marks tutorial curTutorial as seen, which makes CheckPage skip it from now on.
            ES3.Save("tutorial" + curTutorial.ToString(), true, "profile.es3");

            // The steps below still act on the closed tutorial: they bring it back to page 0 and
            // set the buttons for its next showing.
            tutorials[curTutorial].curPage = -1;

            main.PlaySFX(main.wheelScript.bonusSFX);
            // Undoes the pause that CheckPage set when it opened the tutorial.
            Time.timeScale = 1;
        }
        else
        {
            main.PlaySFX(main.menuNext);
        }


        // With 3 pages, a press at curPage 1 moves to the last page, so Next is swapped for
        // Confirm; presses at other pages show Next.
        if (tutorials[curTutorial].curPage == tutorials[curTutorial].pages.Length - 2)
        {
            nextButton.SetActive(false);
            confirmButton.SetActive(true);
        }
        else
        {
            nextButton.SetActive(true);
            confirmButton.SetActive(false);
        }


        // Closing set curPage to -1, so this steps the closed tutorial back to page 0.
        if (tutorials[curTutorial].curPage < tutorials[curTutorial].pages.Length)
        {
            tutorials[curTutorial].curPage += 1;
        }

        prevButton.SetActive(true);
        SortPages();
    }

    public void PrevPage()
    {

        // Moving back from page 1 lands on page 0, which has no earlier page, so Back is hidden.
        if (tutorials[curTutorial].curPage == 1)
        {
            prevButton.SetActive(false);
        }


        // Stops curPage from going below 0 on repeated presses.
        if (tutorials[curTutorial].curPage > 0)
        {
            tutorials[curTutorial].curPage -= 1;
        }

        // After any step back there is a later page, so Next returns and Confirm hides.
        nextButton.SetActive(true);
        confirmButton.SetActive(false);

        main.PlaySFX(main.menuNext);

        SortPages();
    }

    public void RestPages()
    {
        for (int i = 0; i < tutorials[curTutorial].pages.Length; i++)
        {
            tutorials[curTutorial].curPage = 0;
        }

    }

    public void SortPages()
    {
        // Only the page whose index equals curPage is active; a curPage outside 0 to Length-1,
        // such as -1, hides every page.
        for (int i = 0; i < tutorials[curTutorial].pages.Length; i++)
        {
            if (tutorials[curTutorial].curPage == i)
            {
                tutorials[curTutorial].pages[i].SetActive(true);
            }
            else
            {
                tutorials[curTutorial].pages[i].SetActive(false);
            }
        }
    }

    public void CheckPage(int _id)
    {
        // A missing key and a stored false are both treated as not yet seen.
        if (ES3.KeyExists("tutorial" + _id.ToString(), "profile.es3") == false || (ES3.KeyExists("tutorial" + _id.ToString(), "profile.es3") == true && ES3.Load<bool>("tutorial" + _id.ToString(), "profile.es3") == false)) 
        {
            tutorialRoot.SetActive(true);
            tutorials[_id].mainPage.SetActive(true);
            curTutorial = _id;
            // Freezes scaled time, so Time.deltaTime is 0 while the tutorial shows.
            Time.timeScale = 0;
            SortPages();
        }
    }

    public void ResetMenu()
    {
        resetMenu.SetActive(true);
        main.PlaySFX(main.menuNext);
    }
    public void CloseResetMenu() 
    {
        resetMenu.SetActive(false);
        main.PlaySFX(main.menuNext);
    }

    public void ResetTutoria()
    {
        main.PlaySFX(main.menuSelect);

        for (int i = 0; i < tutorials.Length; i++)
        {
            // Writes false for indices 0 to tutorials.Length-1, which CheckPage treats like a
            // missing key.
            ES3.Save("tutorial" + i.ToString(), false, "profile.es3");
        }

        resetMenu.SetActive(false);
        resetButton.Play("resetButton");
    }

}
