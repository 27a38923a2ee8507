/*
 * One row of the story list. It shows the level number and that level's story title, and reports
 * its story id through onMiruTap when tapped.
 */
using UnityEngine;

public class PreStoryItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Label;

    public OnMiruTapDelegate onMiruTap;

    private string m_StoryId;

    public void Set(string storyId)
    {
        m_StoryId = storyId;
        // storyId must be an integer string. For "3" the label reads "3." followed by the level-3
        // car's story title.
        var id = int.Parse(storyId);
        var data = StoreCar.GetDataByLevel(id);
        m_Label.text = storyId + "." + data.StoryTitle;
    }

    private void OnMiruTap()
    {
        if (onMiruTap != null)
        {
            onMiruTap(m_StoryId);
        }
    }

    public delegate void OnMiruTapDelegate(string storyId);
}
