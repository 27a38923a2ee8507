/*
 * Moves this object at Start so a position authored for a 640x960 layout keeps its place on other
 * aspect ratios.
 */
using UnityEngine;

public class ShopAutoPoint : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_Iphone4Point;

    void Start()
    {
        float DEF_WIDTH = 640.0f;
        float DEF_HEIGHT = 960.0f;
        float base_size = DEF_WIDTH / DEF_HEIGHT;
        float screen_size = (float)Screen.width / (float)Screen.height;

        //アイフォン4より横長の場合は、アイフォン節に収める。それより横長場合は、上下バーに収める
        if (screen_size > base_size+0.1f)
        {
            screen_size = base_size;
        }

        float new_height = (DEF_WIDTH / screen_size);
        // For 640x1136, the aspect is 0.563, new_height is 1136, and y drops by (1136-960)/2 = 88.
        float plus = (m_Iphone4Point.y - ((new_height - DEF_HEIGHT) / 2));

        transform.localPosition = new Vector3(m_Iphone4Point.x, plus, m_Iphone4Point.z);
    }

}
