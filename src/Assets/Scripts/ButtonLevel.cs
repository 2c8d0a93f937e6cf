/*
 * Drives one level-select slot: setStarsCount locks or unlocks the button and fills its stars, and
 * setSelectedState and setNormalState swap the slot background between two sprite names.
 */
using UnityEngine;

public class ButtonLevel : MonoBehaviour {
	public UIButton button;
	public UISprite icon;
    public GameObject iconLocked;

    public UISprite star1;
    public UISprite star2;
    public UISprite star3;

    public UISprite background;

    /// <summary>
    /// A locked slot gets a disabled button, the lock icon and a grey-tinted icon. With starsCount
    /// 2, star1 and star2 are filled and star3 stays empty, and any value of 3 or more fills all
    /// three.
    /// </summary>
    public void setStarsCount(int starsCount, bool isLocked) {
        button.enabled = !isLocked;
        iconLocked.SetActive(isLocked);
        icon.color = isLocked ? new Color(0.6f, 0.6f, 0.6f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 1.0f);

        star1.spriteName = starsCount >= 1 ? "star_fiiled" : "star_empty";
        star2.spriteName = starsCount >= 2 ? "star_fiiled" : "star_empty";
        star3.spriteName = starsCount >= 3 ? "star_fiiled" : "star_empty";
    }

    public void setSelectedState() {
        background.spriteName = "location_slot_selected";
		button.normalSprite = "location_slot_selected";
    }

    public void setNormalState() {
        background.spriteName = "location_slot";
		button.normalSprite = "location_slot";
    }
}
