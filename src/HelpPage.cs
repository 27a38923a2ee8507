/*
 * Help page that shows the texture at its page index; the index must be within m_Textures.
 */
using UnityEngine;

public class HelpPage : PageContent 
{
#region Variables

    [SerializeField]
	private Texture2D[] m_Textures;
    [SerializeField]
    private UITexture m_Texture;

#endregion

#region Methods
#region Override(PageContent)
	
	protected override bool Set()
	{						
		int i = (int)pageParam;
		m_Texture.mainTexture = m_Textures[i];

		return true;
	}
#endregion
#endregion
}
