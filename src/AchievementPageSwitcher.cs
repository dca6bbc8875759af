/*
 * Scrolls a vertical stack of achievement pages. At Start, each page prefab in achievementPages is
 * replaced by a clone placed 2.25 units below the previous one, and from then on the array holds
 * the clones. Each frame, Update takes one UI event; for the next or previous page button,
 * SwitchPage tweens every page up or down by 2.25 units and moves m_currentPage by one, keeping it
 * within 0 to Length - 1.
 */
using UnityEngine;

public class AchievementPageSwitcher : MonoBehaviour
{
    public enum SwitchPageDirection
    {
        NO_DIRECTION,
        FORWARD,
        BACKWARD,
        START,
        END
    }

    public GameObject[] achievementPages;

    public int m_currentPage;

    private void SwitchPage(SwitchPageDirection p_direction)
    {
        if (p_direction == SwitchPageDirection.FORWARD)
        {
            if (m_currentPage == achievementPages.Length - 1)
            {
                return;
            }

            foreach (GameObject page in achievementPages)
            {
                // A nonzero iTween.Count means this page still has a tween running; the method
                // then returns without changing m_currentPage.
                if (iTween.Count(page) > 0)
                {
                    return;
                }

                iTween.MoveTo(page, iTween.Hash("y", page.transform.position.y + 2.25f, "easetype", iTween.EaseType.easeInOutCubic));
            }
            m_currentPage++;
        }

        else if (p_direction == SwitchPageDirection.BACKWARD)
        {
            if (m_currentPage == 0)
            {
                return;
            }

            foreach (GameObject page in achievementPages)
            {
                if (iTween.Count(page) > 0)
                {
                    return;
                }

                iTween.MoveTo(page, iTween.Hash("y", page.transform.position.y - 2.25f, "easetype", iTween.EaseType.easeInOutCubic));
            }
            m_currentPage--;
        }
    }

    private void LoadWorldPages()
    {
        //Instantiate world pages
        for (int i = 0; i < achievementPages.Length; i++)
        {
            achievementPages[i] = Instantiate(achievementPages[i]) as GameObject;
            // For example, "Page(Clone)" becomes "Page " with a trailing space.
            achievementPages[i].name = achievementPages[i].name.Replace("(Clone)", " ");
            // Page i is lowered by i * 2.25, so the third page (i = 2) sits 4.5 units below its
            // prefab position.
            achievementPages[i].transform.position = new Vector3(achievementPages[i].transform.position.x, achievementPages[i].transform.position.y - (i * 2.25f), achievementPages[i].transform.position.z);
        }
    }

    private void Start()
    {
        LoadWorldPages();
    }

    private void Update()
    {
        
        UIEvent evt = UIManager.GetInstance().getEvent();
        if(evt != null)
        {
            // The event parameter is expected to be an object array whose first element is the
            // name of the pressed button.
            object[] param = evt.param as object[];
            string buttonName = param[0].ToString();
            //Get user input
            switch(buttonName)
            {
                case "Next Achievement Page Button":
                    SwitchPage(SwitchPageDirection.FORWARD);
                    break;
                case "Previous Achievement Page Button":
                    SwitchPage(SwitchPageDirection.BACKWARD);
                    break;
                default:
                    break;
            }
        }
        
    }
}
