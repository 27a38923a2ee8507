/*
 * An on/off toggle that flips on each press-down, shows the matching sprite and reports the new
 * state through onChanged.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class UISwitcher : MonoBehaviour
{
    public delegate void OnChanged(bool isOff);
    
    [SerializeField] private UISprite           m_Sprite;
    [SerializeField] private string             m_SpriteNameOn;
    [SerializeField] private string             m_SpriteNameOff;
    public OnChanged                            onChanged;
    
    private bool                                m_IsOff = false;
    
    /// <summary>
    /// Switch, SwitchOn and SwitchOff set the state without raising onChanged; only a press raises
    /// it.
    /// </summary>
    public void Switch(bool isOff)
    {
        if (isOff == true) SwitchOff();
        else SwitchOn();
    }
    
    public void SwitchOff()
    {
        m_IsOff = true;
        SetSprite();
    }
    
    public void SwitchOn()
    {
        m_IsOff = false;
        SetSprite();
    }
    
    private void Awake()
    {
        SwitchOn();
        
        BoxCollider collider = (BoxCollider)base.collider;
        // A side of exactly 1 counts as an unsized collider, so it is grown to 1.5 times the
        // sprite, truncated. A 100 by 41 sprite gives 150 by 61.
        if (collider.size.x == 1f || collider.size.y == 1f)
        {
            collider.size = new Vector3((int)(m_Sprite.width * 1.5f), (int)(m_Sprite.height * 1.5f), 0f);
        }
    }
    
    private void OnPress(bool isDown)
    {
        if (isDown == true)
        {
            m_IsOff = !m_IsOff;
            SetSprite();
            
            if (onChanged != null)  onChanged(m_IsOff);
        }
    }
    
    private void SetSprite()
    {
        m_Sprite.spriteName = (m_IsOff == false ? m_SpriteNameOn : m_SpriteNameOff);
    }
}
