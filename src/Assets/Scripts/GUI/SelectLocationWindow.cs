/*
 * Location and level picker. initialize reloads Saves, reselects the saved location when the
 * weapon save object changed, and rechecks whether the selected level is playable. Selecting a
 * location restyles its buttons, sets level stars and locks, and picks the furthest unlocked
 * level. Clicking a level selects it, or loads it if it is already selected. loadLevel refuses
 * when a required weapon part is missing. Otherwise it maps location and level index to a scene
 * name in PlayerData.CurrentLocation, saves and starts the location.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectLocationWindow : WindowBase {

	public WindowsController windowsController;

	public UIButton[] btLocations;
	public ButtonLevel[] levelButtons;
	public UILabel labelLocationName;

	/// <summary>
	/// Weapon save last shown, compared by reference in initialize to detect a switch.
	/// </summary>
	SavesWeapon currentSw = null;

	/// <summary>
	/// Result of checkIsCanPlayLevel, read by loadLevel.
	/// </summary>
	bool isCanPlayLevel = false;

	public UIButton btPlay;
	public UILabel labelMessage;

	public UIScrollView scrollView;
	
	public GameObject adaptedPanel;
	public UILabel adaptedText;

	public GameObject NeedPanel;
	public UILabel NeedText;

	public GameObject lockedPanel;

	public void initialize(){
		
		Saves.Load ();
		
		SavesWeapon oldSw = currentSw;
		currentSw = Saves.currentSavesWeapon;
		
		// Reselects only when the save object changed, which keeps the current choice between
		// shows. On the first call currentSw is null, so a non-null save triggers selection.
		if(currentSw != oldSw){
			
			selectLocation (Saves.CurrentLocationIndex);
		}

		labelMessage.parent.gameObject.SetActive (false);

		scrollView = btLocations [0].transform.parent.GetComponent<UIScrollView>();

		NeedPanel.SetActive (false);

		checkIsCanPlayLevel ();

		showAdaptedMessage ();
	}

	private void showAdaptedMessage(){

		// The adapted panel appears once per weapon save. The flag is saved immediately so the
		// panel stays hidden on later shows.
		if (!currentSw.isMessageShow) {
			currentSw.isMessageShow = true;
			Saves.Save();

			adaptedPanel.gameObject.SetActive(true);
		}
		else
		{
			adaptedPanel.gameObject.SetActive(false);
		}
	}

	public void hideAdaptedPanel(){
		adaptedPanel.gameObject.SetActive (false);
	}

	public void hideLockedPanel(){
		lockedPanel.gameObject.SetActive (false);
	}

	private void checkIsCanPlayLevel(){

		// Starts as playable. Each requirement below can clear it and set both message texts.
		isCanPlayLevel = true;

		if (currentSw.weaponType == WeaponType.PISTOL) {

			// Zero-based level indexes 6 and 15 for the pistol require the silencer to be bought
			// and equipped.
			if(Saves.CurrentLevelIndex == 6 || Saves.CurrentLevelIndex == 15){

				if (!PlayerData.IsBought (EWeaponParts.SILENCER)) {
					NeedText.text = "You need use Silencer to play this level";
					labelMessage.text = "You need use Silencer to play this level";
					isCanPlayLevel = false;
				} else if (!PlayerData.IsUsed (EWeaponParts.SILENCER)) {
					NeedText.text = "You need equip Silencer to play this level";
					labelMessage.text = "You need equip Silencer to play this level";
					isCanPlayLevel = false;
				}
			}

			// Pistol indexes 9, 13 and 18 require the laser aim to be bought and equipped.
			if (Saves.CurrentLevelIndex == 9 || Saves.CurrentLevelIndex == 13 || Saves.CurrentLevelIndex == 18) {

				if (!PlayerData.IsBought (EWeaponParts.LASER)) {
					NeedText.text = "You need use Laser aim to play this level";
					labelMessage.text = "You need use Laser aim to play this level";
					isCanPlayLevel = false;
				} else if (!PlayerData.IsUsed (EWeaponParts.LASER)) {
					NeedText.text = "You need equip Laser aim to play this level";
					labelMessage.text = "You need equip Laser aim to play this level";
					isCanPlayLevel = false;
				}
			}
		}

		if (currentSw.weaponType == WeaponType.SHOTGUN) {

			// Shotgun indexes 6, 11 and 16 require the buttstock to be bought and equipped.
			if(Saves.CurrentLevelIndex == 6 || Saves.CurrentLevelIndex == 11 || Saves.CurrentLevelIndex == 16){
				
				if (!PlayerData.IsBought (EWeaponParts.BUTT)) {
					NeedText.text = "You need use Buttstock to play this level";
					labelMessage.text = "You need use Buttstock to play this level";
					isCanPlayLevel = false;
				} else if (!PlayerData.IsUsed (EWeaponParts.BUTT)) {
					NeedText.text = "You need equip Buttstock to play this level";
					labelMessage.text = "You need equip Buttstock to play this level";
					isCanPlayLevel = false;
				}
			}
		}



		// The message label's parent is shown only while the level is blocked.
		labelMessage.parent.gameObject.SetActive (!isCanPlayLevel);
	}

	public void btUpLocationClick(){
		scrollView.Scroll (1.0f);
	}

	public void btDownLocationsClick(){
		scrollView.Scroll (-1.0f);
	}

	/// <summary>
	/// Unlocks levels up to one past the last level with stars (-1 means none) and returns that
	/// level, capped at the last button. With stars on levels 0–2, lastCompletedLevel becomes 3, so
	/// levels 0–3 are unlocked and 3 is returned. With 10 buttons all starred, it returns 9.
	/// </summary>
	int initializeLevelButtons(){

		int lastCompletedLevel = 0;

		for(int i = 0; i < levelButtons.Length; i++){
			int stars = currentSw.getStarsCount(Saves.CurrentLocationIndex, i);
			if(stars > -1){
				lastCompletedLevel = i+1;
			}
			bool isLocked = i > lastCompletedLevel;
			levelButtons[i].setStarsCount(stars, isLocked);
		}

		return Mathf.Min (lastCompletedLevel, levelButtons.Length - 1);
	}

	public void btPlayClick(){

		loadLevel ();
	}

	private void loadLevel(){
		
		// A blocked level opens the need panel and is not loaded.
		if (!isCanPlayLevel) {
			NeedPanel.SetActive(true);
			return;
		}

		// Any location index other than 0–2 leaves PlayerData.CurrentLocation unchanged.
		if (Saves.CurrentLocationIndex == 0) {

			// Location 0 cycles three scenes by level index: 0 to LocationFactorySmall1, 1 to
			// Small2, 2 to Small3, then 3 back to Small1.
			if (Saves.CurrentLevelIndex % 3 == 0){
				PlayerData.CurrentLocation = "LocationFactorySmall1";
			}
			else if (Saves.CurrentLevelIndex % 3 == 1){
				PlayerData.CurrentLocation = "LocationFactorySmall2";
			}
			else if (Saves.CurrentLevelIndex % 3 == 2){
				PlayerData.CurrentLocation = "LocationFactorySmall3";
			}
		}
		else if(Saves.CurrentLocationIndex == 1){
			// Checked against the 1-based level number. Index 2 is number 3, which is in the list,
			// so Big1. Index 1 is number 2, which is absent, so Big2.
			List<int> factBigAlt = new List<int> {1, 4, 7, 10, 13, 16, 19, 3, 6, 9, 12, 15, 18, 21};
			if(factBigAlt.IndexOf(Saves.CurrentLevelIndex + 1) > -1){
				PlayerData.CurrentLocation = "LocationFactoryBig1";
			}
			else{
				PlayerData.CurrentLocation = "LocationFactoryBig2";
			}
		}
		else if(Saves.CurrentLocationIndex == 2){
			List<int> cityAlt = new List<int> {1, 4, 7, 10, 13, 16, 19};
			// Numbers 1, 4, 7 up to 19 use City1 and every other number uses City2; index 3 is
			// number 4, so City1.
			if(cityAlt.IndexOf(Saves.CurrentLevelIndex + 1) > -1){
				PlayerData.CurrentLocation = "LocationCity1";
			}
			else{
				PlayerData.CurrentLocation = "LocationCity2";
			}
		}
		
		
		Saves.Save ();		
		windowsController.StartLocation ();
	}

	public void btLevelClick(){
		
		// Takes the 1-based level number from the button name after its first eight characters.
		// int.Parse throws if that part is not numeric.
		string btName = UIButton.current.name;
		string numberStr = btName.Substring (8);
		int number = int.Parse (numberStr);

		// A second click on the already selected level loads it; any other click only changes the
		// selection.
		if (Saves.CurrentLevelIndex == number - 1) {
			loadLevel();
			return;
		}
		else {
			Saves.CurrentLevelIndex = number - 1;
			updateBtLevelsState();
		}
		
		
	}
	
	/// <summary>
	/// Every button gets the location's icon, and only the one at CurrentLevelIndex is highlighted.
	/// Playability is then rechecked for the new level.
	/// </summary>
	private void updateBtLevelsState(){
		
		for (int i = 0; i < levelButtons.Length; i++) {

			string spriteName = null;

			if(Saves.CurrentLocationIndex == 0){
				spriteName = "location_one";
			}
			else if(Saves.CurrentLocationIndex == 1){
				spriteName = "location_two";
			}
			else{
				spriteName = "location_three";
			}

			levelButtons[i].icon.spriteName = spriteName;
			if(i == Saves.CurrentLevelIndex){
				levelButtons[i].setSelectedState();
			}
			else{
				levelButtons[i].setNormalState();
			}
		}
		checkIsCanPlayLevel ();
	}
	
	public void btLocationClick(){
		
		string btName = UIButton.current.name;
		// Location buttons carry a 1-based number after their first ten characters, converted here
		// to zero-based. Clicking the current location does nothing, and a closed one shows
		// lockedPanel.
		string numberStr = btName.Substring (10);
		int number = int.Parse (numberStr) - 1;
		
		if (number != Saves.CurrentLocationIndex) {

			if(currentSw.isLocationOpen(number)){
				selectLocation(number);
			}
			else{
				lockedPanel.gameObject.SetActive(true);
			}
		}
	}
	
	private void selectLocation(int index){

		// The location index must be set before the level buttons read stars for it, and the level
		// index before the buttons are highlighted.
		Saves.CurrentLocationIndex = index;
		
		updateBtLocationsState ();
		
		Saves.CurrentLevelIndex = initializeLevelButtons ();
		
		updateBtLevelsState ();
	}
	
	private void updateBtLocationsState(){
		
		// The location title is copied from the selected button's child label named Label Name.
		string locName = btLocations [Saves.CurrentLocationIndex].transform.FindChild ("Label Name").GetComponent<UILabel> ().text;
		labelLocationName.text = locName;
		
		for (int i = 0; i < btLocations.Length; i++) {
			bool b = (i == Saves.CurrentLocationIndex);
			// Sets both the button's normal-state sprite and the UISprite currently displayed.
			btLocations [i].normalSprite = b ? "world9slise_selected" : "location_plane_9-slise";
			btLocations [i].GetComponent<UISprite> ().spriteName = b ? "world9slise_selected" : "location_plane_9-slise";
		}
	}
}
