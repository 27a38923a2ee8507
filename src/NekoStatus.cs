/*
 * Fills a neko status panel with sprite, name, description, speed and target text. The public Set
 * maps each of the three neko types to a neko data id and a localization key, then delegates to
 * the private overload.
 */
using UnityEngine;

public class NekoStatus : MonoBehaviour 
{
#region Variables

    [SerializeField]
    private UISprite m_SpriteNeko;
    [SerializeField]
    private UILabel m_NekoName;
    [SerializeField]
    private UILabel m_Target;
    [SerializeField]
    private UILabel m_Speed;
    [SerializeField]
    private UILabel m_Description;

#endregion

#region Methods
#region Status

    public void Set(NekoType type, int speed, bool isLevelmax = false)
    {
        // Any type other than these three leaves the panel unchanged.
        switch (type)
        {
            case NekoType.KURO:
                Set(type, speed, isLevelmax, "1", "collect");
                break;

            case NekoType.MIRO:
                Set(type, speed, isLevelmax, "2", "sell");

                break;

            case NekoType.MIKE:
                Set(type, speed, isLevelmax, "3", "make");

                break;
        }
    }

    private void Set(NekoType type, int speed, bool isLevelMax, string nekoId, string locType)
    {
        m_SpriteNeko.spriteName = Global.NekoStatusSpriteNameByType(type);
        m_SpriteNeko.MakePixelPerfect();

        // The name and description come from the Nekos table, looked up by the mapped id.
        NekosData nekoData = Nekos.GetById(nekoId);

        m_NekoName.text = nekoData.Name;
        m_Description.text = nekoData.Description;
        m_Speed.text =
                Localization.instance.Get(locType) + Global.L("speed") + ": " + (speed);

        // The target label is optional, so panels without one skip it.
        if (m_Target != null)
        {
            if (!isLevelMax)
            {
                m_Target.text = Localization.instance.Get(locType) + Global.L("target");

            }
            else
            {
                // At max level, the target line is replaced by the "LEVEL MAX" text.
                m_Target.text = Global.L("LEVEL MAX");
            }
        }
    }
#endregion
#endregion
}
