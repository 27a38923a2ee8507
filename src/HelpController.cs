/*
 * Help screen that pages through a fixed number of help pages and shows the current page as
 * "n/total". It is not cached, and it listens for page changes only while enabled.
 */
using System.Collections;
using UnityEngine;

public class HelpController : SSController
{
#region Variables
	
	[SerializeField]
	private PageManager m_PageManager;
	[SerializeField]
	private UILabel m_LabelCount;
    [SerializeField]
    private int m_HelpPageCount = 6;

#endregion
	
#region Methods
#region Override(SSController)

    public override void Awake()
    {
        BgmType = Bgm.SAME;
        BgmName = string.Empty;
        IsCache = false;
    }

    public override void OnEnable()
    {
        // Unsubscribing with a new delegate of the same method works because delegates compare by
        // target and method.
        m_PageManager.onPageChange += new PageManager.OnPageChangeDelegate(OnPageChange);
    }

    public override void OnDisable()
    {
        m_PageManager.onPageChange -= new PageManager.OnPageChangeDelegate(OnPageChange);
    }

    public override void OnSet(object data)
    {
        Set();
    }

    public override IEnumerator OnStartWithoutSceneManager()
    {
        Set();

        yield return 0;
    }

	private void Set()
	{
        // Each page parameter is its own index (0, 1, …, count-1), and HelpPage casts it back to
        // int.
        object[] helpPages = new object[m_HelpPageCount];
        for (int i = 0; i < m_HelpPageCount; i++)
        {
            helpPages[i] = i;
        }

		m_PageManager.SetAsync(helpPages);
	}
#endregion

    private void OnPageChange(int page)
    {
        // Pages are zero-based, so page 0 with six pages shows "1/6".
        m_LabelCount.text = (page + 1).ToString() + "/" + m_HelpPageCount;
    }

    private void OnCloseTap()
    {
        SoundManager.Instance.PlaySE("se-btn-close");
        SceneManager.Instance.Close();
    }
#endregion
}
