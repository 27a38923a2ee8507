/*
 * Draws one requirement slot on a treasure card: a food or a material sprite, the required count,
 * and either a remaining count or a complete label. Both Set overloads take the same steps, but
 * each uses its own sprite and sprite-name lookup. SetBlank hides both sprites and clears both
 * labels for padding slots.
 */
using UnityEngine;

public class OtakaraMaterial : MonoBehaviour
{
    [SerializeField] private UISprite sprMaterial;
    [SerializeField] private UISprite sprFood;
    [SerializeField] private UILabel lblNumberRequired;
    [SerializeField] private UILabel lblNumberRemain;
    
    public void Set(FoodData foodData, int numberRequired, int remain)
    {
        sprFood.gameObject.SetActive(true);
        sprMaterial.gameObject.SetActive(false);
        
        sprFood.spriteName = Global.FoodSpriteNameById(foodData.Id);
        
        // The icon is blacked out only while nothing has been collected: need 3 and remain 3 shows
        // black, while remain 1 shows full colour.
        if (remain == numberRequired)
        {
            sprFood.color = new Color(0, 0, 0);
        }
        else
        {
            sprFood.color = new Color(1, 1, 1);
        }
        
        lblNumberRequired.text = numberRequired.ToString();
        
        // Zero or negative remain, which comes from owning more than required, reads as complete.
        if (remain <= 0)
        {
            lblNumberRemain.text = Global.L("complete");
        }
        else
        {
            lblNumberRemain.text = string.Format(Global.L("remain", remain));
        }
    }

    public void Set(MatData matData, int numberRequired, int remain)
    {
        sprFood.gameObject.SetActive(false);
        sprMaterial.gameObject.SetActive(true);
        
        sprMaterial.spriteName = Global.MatSpriteNameById(matData.Id);
        
        // The same rule as the food overload: the icon is black only when remain still equals the
        // full requirement.
        if (remain == numberRequired)
        {
            sprMaterial.color = new Color(0, 0, 0);
        }
        else
        {
            sprMaterial.color = new Color(1, 1, 1);
        }
        
        lblNumberRequired.text = numberRequired.ToString();
        
        if (remain <= 0)
        {
            lblNumberRemain.text = Global.L("complete");
        }
        else
        {
            lblNumberRemain.text = string.Format(Global.L("remain", remain));
        }
    }

    /// <summary>
    /// Leaves the slot's frame in place but shows no icon or numbers.
    /// </summary>
    public void SetBlank()
    {
        sprFood.gameObject.SetActive(false);
        sprMaterial.gameObject.SetActive(false);
        
        lblNumberRequired.text = string.Empty;
        lblNumberRemain.text = string.Empty;
    }
}
