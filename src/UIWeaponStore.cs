/*
 * Drives the weapon store panel. It lists the weapons with their ammo or lock marks, shows details
 * for the weapon held in selectWeapon, and handles the select, equip and unlock buttons. It reacts
 * to messages registered in Start, which UIMenuBase broadcasts when weapon selection opens. Weapon
 * ids index WeaponObjects and the Data arrays directly, and ButtonOnClick turns 1-based button
 * names into these 0-based ids. Unlocking saves ownership, makes the weapon the one in use, and
 * redraws both the list and the detail view.
 */
using UnityEngine;
using System;

/// <summary>
/// 武器商店界面
/// </summary>
public class UIWeaponStore : MonoBehaviour{

	public GameObject[] WeaponObjects;
	public GameObject BulletPriceShow;
	public UILabel BulletPriceText;

	public GameObject UnlockPriceShow;
	public UILabel UnlockPriceText;
	public GameObject SelectedIcon;

	public GameObject[] DMGStars;
	public GameObject[] FRateStars;
	public UILabel[] GunBulletTexts;
	public GameObject[] WeaponLocks;

	public UISprite CoinIcon;
	public UILabel CoinsText;
	public UIButton lead;


	int selectWeapon = 0;

	void Start(){
		Messenger.AddListener("ShowWeapons", ShowWeapons);
		Messenger.AddListener("ShowWeapon", ShowWeapon);
		Messenger.AddListener("updateStoreData", UpdateStore);
		Messenger<string>.AddListener("ResponseWeaponsBtn", ButtonOnClick);
		Messenger<int>.AddListener("UnlockGun",  UnlockWeapon);
		// Starts on the weapon currently in use.
		selectWeapon  = Data.ShiYongQiang;
		
		UpdateStore();
	}
	/// <summary>
	/// 显示武器列表
	/// </summary>
	public void ShowWeapons() {
		for(int i=0;i<WeaponObjects.Length;i++){
			WeaponObjects[i].SetActive(true);
		}

		// Places the selection icon 18 units to the right of the weapon in use, and hides it for
		// ids above 5.
		if(Data.ShiYongQiang<=5){	
			if(WeaponObjects[Data.ShiYongQiang] !=null){
				SelectedIcon.transform.position = WeaponObjects[Data.ShiYongQiang].transform.position+new Vector3(18,0,0);
			}
			SelectedIcon.SetActive(true);
		}else{
			SelectedIcon.SetActive(false);
		}

		for(int i=0;i<5;i++){
			if(i>=5)
			{
				GunBulletTexts[i].gameObject.SetActive(false);
				WeaponLocks[i].SetActive(false);
				continue;
			}
			// Owned guns show their magazine capacity; the others show a lock.
			if(Data.YiYouQiang[i]){
			   GunBulletTexts[i].gameObject.SetActive(true);
				GunBulletTexts[i].text = ""+Data.DanHeShangXian[i]+"/X";
				WeaponLocks[i].SetActive(false);
			}else{
				GunBulletTexts[i].gameObject.SetActive(false);
				WeaponLocks[i].SetActive(true);
			}
		}
		
	}
	public void ShowWeapon() {
		 
		// Ids above 5 fall back to weapon 0; the icon appears only for ids 0 to 4.
		selectWeapon = (selectWeapon >5)?0:selectWeapon;
		if(selectWeapon >= 0 && selectWeapon <=4) {
			SelectedIcon.transform.position = WeaponObjects[selectWeapon].transform.position+new Vector3(18,0,0);
			SelectedIcon.SetActive(true);
		}else{
			SelectedIcon.SetActive(false);
		}

		// Owned weapons offer a select button, marked SELECTED when the weapon matches
		// Data.DangQianJuJiQiang; the others show the unlock price.
		if(Data.YiYouQiang[selectWeapon]) {
			UnlockPriceShow.SetActive(false);
			UnlockPriceText.gameObject.SetActive(false);
			BulletPriceShow.SetActive(true);
			BulletPriceText.gameObject.SetActive(true);
		
			if(Data.DangQianJuJiQiang == selectWeapon) {
				BulletPriceText.text = "SELECTED";
			}else{
				BulletPriceText.text = "SELECT";
			}
		}else{
			BulletPriceShow.SetActive(false);
			BulletPriceText.gameObject.SetActive(false);
			UnlockPriceShow.SetActive(true);
			UnlockPriceText.gameObject.SetActive(true);
			CoinIcon.spriteName = "jinbi";
			UnlockPriceText.text = ""+Data.QiangJiage[selectWeapon];

		}

		// Lights the first N of five stars for the damage and fire-rate ratings, so a rating of 3
		// lights stars 0 to 2.
		for(int i = 0; i < 5; ++i) {
			if(i < Data.ShangHaiPinJi[selectWeapon]) {
				DMGStars[i].SetActive(true);
			}else{
				DMGStars[i].SetActive(false);
			}
			
			if(i < Data.SheSuPinJi[selectWeapon]) {
				FRateStars[i].SetActive(true);
			}else{
				FRateStars[i].SetActive(false);
			}
		}
		Show3dGunsCtrl.instance.ShowGunById((selectWeapon>5)?0:selectWeapon);
		
	}
	
	public void UpdateStore() {
		CoinsText.text = ""+Data.JinBiShu;
	}
	
	public void ButtonOnClick(string btnname) {
		if(btnname.StartsWith("WeaponW")) {
			// "WeaponW3" parses to 3 and becomes id 2.
			int weapon = int.Parse(btnname.Replace("WeaponW", ""));
			selectWeapon = weapon -1;
		
			if(Data.YiYouQiang[selectWeapon]) {
				Data.ShiYongQiang = selectWeapon;
				if((Data.ShiYongQiang<=0)&&(Data.ShiYongQiang >=4))
				Data.BaoCunDangQianJujiQiang (Data.ShiYongQiang);
			}
			
			ShowWeapon();
		} else if("BuyBullet".Equals(btnname)) {
			
			Data.BaoCunDangQianJujiQiang(selectWeapon);
			BulletPriceText.text = "SELECTED";
		} else if("UnlockBtn".Equals(btnname)) {
			// A result of 0 from Data.GouMai leaves the weapon locked.
			if(Data.GouMai("1",Data.QiangJiage[selectWeapon]) == 0) {
				return;
			}
			UnlockWeapon(selectWeapon);
		}
	}
	/// <summary>
	/// 解锁武器
	/// </summary>
	public void UnlockWeapon(int id){
		// Also reached through the "UnlockGun" message.
		Data.BaoCunYiyouQiang(id, true);
		CoinsText.text = ""+Data.JinBiShu;//刷新
		Data.ShiYongQiang = id;
		ShowWeapons();
		ShowWeapon();
	}
}
