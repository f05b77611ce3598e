/*
 * Runs the main menu. It shows one panel at a time for weapons, settings, shop and level select,
 * keeps the music and sound switches in PlayerPrefs, pages through the level grid, and builds the
 * chosen map when play starts. Button names arrive through the "ResponseStoreBtn" message into
 * MenuBaseBtnClick, which either calls ShowMenuBase with a new Data.GState or, while the map state
 * is active, handles the map, page, enemy-count and level buttons. SelectLevelSelect redraws the
 * grid from currentPage, selectLevel and the stored "CurrentLevel". StartGameDelay reads the
 * static CurrentSelectLevel, and CreateMap uses it again to pick the level config, so both work
 * from the same level.
 */
using UnityEngine;
/*
 * 
 * UI主菜单
 * 
 */
public class UIMenuBase : MonoBehaviour {
	public GameObject MenuBaseUI;
	public GameObject SelectLevelUI;
	public GameObject SelectWeaponUI;
	public GameObject SettingUI;
	public GameObject ShopUI;

	public GameObject MapSelectedIcon;
	public UISprite MusicToggle;
	public UISprite SoundToggle;
	public UISlider SensitivitySlider;
	public UILabel SensitivityVauleText;
	public UISlider IntelligentSlider;
	public UILabel IntelligentText;
	public UILabel EnemyCountText;
	
	public Material MapSkybox;
	public UILabel ModeDescText;
	public GameObject CustomSetShow;
	public Transform LevelShow;

	public UISprite[] MapPositions;
	public GameObject[] MapPrefabs;
	public GameLevelData[] gameLevelDates;
	public ChallageModel challangeModel;
	/// <summary>
	/// Set in Awake; StartGameDelay reaches gameLevelDates through it.
	/// </summary>
	public static UIMenuBase _instance;
	/// <summary>
	/// 1-based level number. It stays -1 until SelectLevelSelect first copies selectLevel into it,
	/// and until then StartGameDelay falls back to the stored "CurrentLevel".
	/// </summary>
	public static int CurrentSelectLevel = -1;
	void Awake(){
		_instance = this;	
	}


	#region 声音开关部分
	public bool IsMusicOn {
		get
		{
			// An unsaved key defaults to 1, so music starts on.
			return PlayerPrefs.GetInt("ismusic", 1) == 1;
		}
			
		set
		{
			// Only the sprite and the saved value change here; MusicToggleClick is what starts or
			// pauses the menu music.
			SetMusic(value);
			PlayerPrefs.SetInt("ismusic", value ? 1 : 0);
		}
		
	}

	public bool IsSoundOn {
		get
		{
			return PlayerPrefs.GetInt("issound", 1) == 1;
		}
		
		set
		{
			SetSound(value);
			PlayerPrefs.SetInt("issound", value ? 1 : 0);
		}
		
	}
	
	void SetMusic(bool b) {
		if(b){
			MusicToggle.spriteName = "on";
		} else {
			MusicToggle.spriteName = "off";
		}
	}
	
	void SetSound(bool b) {
		if(b){
			SoundToggle.spriteName =  "on";
		} else {
			SoundToggle.spriteName =  "off";
		}
	}
	
	public void MusicToggleClick () {
		IsMusicOn = !IsMusicOn;
		Data.YinyueKai = IsMusicOn;
		if(Data.YinyueKai){
			AudioManager.instance.PlayMenuAudio();
		}else{
			AudioManager.instance.PauseMusic();
		}
	}

	public void SoundToggleClick() {
		IsSoundOn = !IsSoundOn;
		Data.ShenyinKai = IsSoundOn;
	}
	#endregion
	void Start () {
		// Copies the saved switches into Data and onto the toggle sprites before the message
		// listeners are added.
		Data.ShenyinKai = IsSoundOn;
		Data.YinyueKai = IsMusicOn;
		SetSound(Data.ShenyinKai);
		SetMusic(Data.YinyueKai);
		
		Messenger<Data.GState>.AddListener("ShowStore", ShowMenuBase);
		Messenger<string>.AddListener("ResponseStoreBtn", MenuBaseBtnClick);

		// CurMapIndex is 1-based while MapPositions is 0-based, so map 1 uses MapPositions[0].
		MapSelectedSet(Data.CurMapIndex -1);
	}

	public UILabel CoinsCount;
	public UISprite settingbt;
	public UISprite mapbt;
	public UISprite coinsbt;
	public UISprite weaponsbt;
	/// <summary>
	/// 游戏的界面
	/// </summary>
	void Update () {
		// Reassigns the label only when the coin count differs from the shown text, instead of
		// rewriting it every frame.
		if(!CoinsCount.text.Equals(string.Empty+Data.JinBiShu)){
			CoinsCount.text = string.Empty+Data.JinBiShu;
		}
	}
	/// <summary>
	/// 显示菜单界面 
	/// </summary>
	public void ShowMenuBase(Data.GState gameState){
		// Weapon selection clears the skybox and previews the equipped gun, using gun 0 for ids
		// above 10; every other state passes -1 to the gun preview.
		if (gameState==Data.GState.GAME_SELECTWEAPON) {
			RenderSettings.skybox = null;
			Show3dGunsCtrl.instance.ShowGunById((Data.ShiYongQiang >10)?0:Data.ShiYongQiang);
		} else {
			Show3dGunsCtrl.instance.ShowGunById(-1);
		}
		switch(gameState){
			case Data.GState.GAME_SELECTWEAPON:
				Data.YouxiZhuangTai = Data.GState.GAME_SELECTWEAPON;
				MenuBaseUI.SetActive(true);
				SelectLevelUI.SetActive(false);
				SelectWeaponUI.SetActive(true);
				SettingUI.SetActive(false);
				ShopUI.SetActive(false);
				UIMapSelect._instance.ShowMapUI(false);
		
				Messenger.Broadcast("ShowWeapons");
				Messenger.Broadcast("ShowWeapon");
				Messenger.Broadcast("updateStoreData");
			break;
			case Data.GState.GAME_SETTING:
				Data.YouxiZhuangTai = Data.GState.GAME_SETTING;
				MenuBaseUI.SetActive(true);
				SelectLevelUI.SetActive(false);
				SelectWeaponUI.SetActive(false);
				SettingUI.SetActive(true);
				ShopUI.SetActive(false);
				UIMapSelect._instance.ShowMapUI(false);
		
				Messenger.Broadcast("updateStoreData");
			break;
			case Data.GState.GAME_SHOP:
				Data.YouxiZhuangTai = Data.GState.GAME_SHOP;
				MenuBaseUI.SetActive(true);
				SelectLevelUI.SetActive(false);
				SelectWeaponUI.SetActive(false);
				SettingUI.SetActive(false);
				ShopUI.SetActive(true);
				UIMapSelect._instance.ShowMapUI(false);
		
				Messenger.Broadcast("updateStoreData");
			break;
			case Data.GState.GAME_MAP:
				// Inverse of OnIntelligent: a stored intelligence of 38 gives (int)37 * 0.01 =
				// 0.37 on the slider.
				IntelligentSlider.sliderValue = (int)(Data.DiRenZhiLi - 1.0f) * 0.01f;
				Data.YouxiZhuangTai = Data.GState.GAME_MAP;
				MenuBaseUI.SetActive(true);
				SelectLevelUI.SetActive(true);
				SelectWeaponUI.SetActive(false);
				SettingUI.SetActive(false);
				ShopUI.SetActive(false);
				UIMapSelect._instance.ShowMapUI(false);
				// Level mode shows the level grid; custom mode hides it and shows the intelligence
				// and enemy count instead.
				if(Data.MoShi == Data.Mode.Level) {
				LevelShow.gameObject.SetActive(true);
				SelectLevelSelect(false);
				}else{
				LevelShow.gameObject.SetActive(false);
				ShowCustomData();
				}
			break;
			// Unlike the other cases, this one leaves both the map UI and Data.YouxiZhuangTai
			// unchanged.
			case Data.GState.GAME_NONE:
				MenuBaseUI.SetActive(true);
				SelectLevelUI.SetActive(false);
				SelectWeaponUI.SetActive(false);
				SettingUI.SetActive(false);
				ShopUI.SetActive(false);
			break;
			// Any other state, such as GAME_PLAY or GAME_MENU, hides every menu panel.
			default:
				MenuBaseUI.SetActive(false);
				SelectLevelUI.SetActive(false);
				SelectWeaponUI.SetActive(false);
				SettingUI.SetActive(false);
				ShopUI.SetActive(false);
				UIMapSelect._instance.ShowMapUI(false);
		
			break;
		}
	}
	public void ShowCustomData() {
		ModeDescText.text ="";	
		IntelligentText.text = "Terrorist Intelligent:          [00ff00]" + Data.DiRenZhiLi + "[-]";
		EnemyCountText.text = "" + Data.ZiDingYiMoShi_DiRenShu;
	}
	/// <summary>
	/// 选择关卡
	/// </summary>
	int pageLevelNum = 10;
	/// <summary>
	/// With 10 levels per page and pageNum 1, there are two pages covering level numbers 1 to 20.
	/// </summary>
	int pageNum = 1;//总共pageNum+1页
	int currentPage = 0;
	/// <summary>
	/// Level highlighted in the grid; it changes only when an unlocked level button is clicked.
	/// </summary>
	int selectLevel = 1;
	
	public UISprite PreButton;
	public UISprite NextButton;
	public void SelectLevelSelect(bool bSelectedLevel) {

		MapSelectedSet(Data.CurMapIndex -1);
		LevelSelectControl levelSelectControl = SelectLevelUI.GetComponent<LevelSelectControl>();
		levelSelectControl.SelectCursor.SetActive(false);
		ModeDescText.text = "Level "+ (1+currentPage*pageLevelNum) + " -- "+(currentPage+1)*pageLevelNum;
		for(int i = 0; i < pageLevelNum; ++i) {
			// Page 1, slot 2 gives num 10 + 2 + 1 = 13.
			int num = currentPage*pageLevelNum+i+1;
				levelSelectControl.Nums[i].text = "" + num;
				

				// Levels 16 and above are hidden, so page 1 shows only 11 to 15.
				if(num>=16){
					levelSelectControl.Levels[i].SetActive(false);
				}else{
					levelSelectControl.Levels[i].SetActive(true);
				}
				int storedLevel = PlayerPrefs.GetInt ("CurrentLevel",1);
				// Prev is hidden on the first page and Next on the last one.
				if(currentPage==0){
					PreButton.gameObject.SetActive(false);
					NextButton.gameObject.SetActive(true);
				}else if(currentPage==pageNum){
					NextButton.gameObject.SetActive(false);
					PreButton.gameObject.SetActive(true);
				}else if(currentPage>0&&currentPage<pageNum){
					PreButton.gameObject.SetActive(true);
					NextButton.gameObject.SetActive(true);
				}
				// Levels up to the stored "CurrentLevel" are unlocked and yellow; higher ones are
				// grey and locked.
				if(storedLevel >=num ) {
					levelSelectControl.Nums[i].color = Color.yellow;
					levelSelectControl.Levels_label[i].color = Color.yellow;
					levelSelectControl.Locks[i].SetActive(false);
					
				
				}else{
					levelSelectControl.Locks[i].SetActive(true);
					levelSelectControl.Levels_label[i].color = Color.gray;
					levelSelectControl.Nums[i].color = Color.gray;
				}
				// Publishes the highlighted level to the static that StartGameDelay and CreateMap
				// read.
				CurrentSelectLevel = selectLevel;
				if(CurrentSelectLevel == num) {
					levelSelectControl.SelectCursor.SetActive(true);
					levelSelectControl.SelectCursor.transform.localPosition = levelSelectControl.Levels[i].transform.localPosition;
				}
		}
	}
	
	

	/// <summary>
	/// 开始游戏延迟。
	/// </summary>
	public void StartGameDelay () {
		int mapid = -1;
		// Custom mode always uses map prefab 0; level mode looks up the map for the 1-based level
		// in gameLevelDates.
		if(Data.MoShi == Data.Mode.Custom) {
			mapid = 0;
		}else{
			if(CurrentSelectLevel == -1)
				CurrentSelectLevel = PlayerPrefs.GetInt("CurrentLevel",1);

			mapid = _instance.gameLevelDates[CurrentSelectLevel-1].MapId;
		}

		CreateMap(mapid);

		// The state is set before ShowMenuBase because GAME_PLAY falls into the default case,
		// which hides the panels but does not store the state.
		Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
		ShowMenuBase(Data.GState.GAME_PLAY);
		Messenger.Broadcast("startGame");
	}
	/// <summary>
	/// 菜单响应
	/// </summary>
	public void MenuBaseBtnClick(string btnname) {
		
		/*
		 * 菜单选择部分
		 */
		if("MapBtn".Equals(btnname)) {
			UIMapSelect._instance.ShowMapUI(true);
		} else if("CoinsBtn".Equals(btnname)) {
			
			ShowMenuBase(Data.GState.GAME_SHOP);
		} else if("SettingsBtn".Equals(btnname)) {
			
			// Uses the same truncation as OnSensitivity: 0.456 becomes (int)45.6 * 0.01 = 0.45.
			SensitivitySlider.sliderValue = (int)(Data.LingMinDu * 100) * 0.01f;
			ShowMenuBase(Data.GState.GAME_SETTING);
		} else if("WeaponsBtn".Equals(btnname)) {
			RiseSdk.Instance.ShowAd("custom");
			

			ShowMenuBase(Data.GState.GAME_SELECTWEAPON);
		} else if("PlayBtn".Equals(btnname)) {
			// Play first switches to the map screen if needed, then starts the game half a second
			// later through Invoke.
			if(Data.YouxiZhuangTai != Data.GState.GAME_MAP) {
				ShowMenuBase(Data.GState.GAME_MAP);
			}
			RiseSdk.Instance.ShowAd("custom");
			HomeKey.handAd = true;
			// Tutorial step 2 advances when Play is pressed; step 1 advances when a level button
			// is pressed.
			if(TutorialManager.TutorialIndex == 2) {
				TutorialManager.TutorialIndex ++;
				PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
			}
			
			Invoke("StartGameDelay", 0.5f);
		} else if("BackBtn".Equals(btnname)){
			// From the map screen, Back returns to the main menu; from any other state it opens
			// the map picker.
			if(Data.YouxiZhuangTai == Data.GState.GAME_MAP) {
				Messenger.Broadcast("ShowMenu");
				ShowMenuBase(Data.GState.GAME_MENU);
			}else{
				UIMapSelect._instance.ShowMapUI(true);
			}
		}
		
		/*
		 * 地图选择部分
		 */
		switch(Data.YouxiZhuangTai) {
		case Data.GState.GAME_MAP:
			if("Map1Btn".Equals(btnname)) {
				Data.CurMapIndex = 1;
				SelectLevelSelect(false);
			} else if("Map2Btn".Equals(btnname)) {
				Data.CurMapIndex = 2;
				SelectLevelSelect(false);
			} else if("Map3Btn".Equals(btnname)) {
				Data.CurMapIndex = 3;
				SelectLevelSelect(false);
			} else if("Map4Btn".Equals(btnname)) {
				Data.CurMapIndex = 4;
				SelectLevelSelect(false);
			}else if("PreBtn".Equals(btnname)){
				// Keeps currentPage within 0 to pageNum.
				if(currentPage ==0)
				return;

				currentPage-=1;
			SelectLevelSelect(false);
			}else if("NextBtn".Equals(btnname)){
				if(currentPage ==pageNum)
				return;
				currentPage+=1;
				SelectLevelSelect(false);
			}
				
			
			
			// The custom enemy count is kept between 2 and 100 and saved on each change.
			if("TAdd".Equals(btnname)) {
					if(Data.ZiDingYiMoShi_DiRenShu >= 100)
						return;
					
					Data.BaoCunDiRenShu(++Data.ZiDingYiMoShi_DiRenShu);
					EnemyCountText.text = "" + Data.ZiDingYiMoShi_DiRenShu;
				}else if("TReduce".Equals(btnname)) {
					if(Data.ZiDingYiMoShi_DiRenShu <= 2)
						return;
					
					Data.BaoCunDiRenShu(--Data.ZiDingYiMoShi_DiRenShu);
					EnemyCountText.text = "" + Data.ZiDingYiMoShi_DiRenShu;
				}else if(btnname.StartsWith("Level")&&!btnname.Equals("LevelModeBtn")) {
					
				
					if(TutorialManager.TutorialIndex == 1) {
						TutorialManager.TutorialIndex ++;
						PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
					}
					// LevelModeBtn is excluded above because it also starts with "Level". For
					// "Level3", the text after "Level" is 3, plus 10 on page 1 gives level 13;
					// clicks on levels above the stored "CurrentLevel" are ignored.
					int num = int.Parse(btnname.Substring(5));
					num += pageLevelNum*currentPage;
					int storedLevel = PlayerPrefs.GetInt ("CurrentLevel",1);
	
					if(num <= storedLevel ) {
						selectLevel = num;		
					
						SelectLevelSelect(true);
					}
				}
			
		break;
		}
	}
	
	void MapSelectedSet(int i) {
		MapSelectedIcon.transform.position = MapPositions[i].transform.position;
	}
	
	public void DestroyMap() {
		GameObject[] maps = GameObject.FindGameObjectsWithTag("MAP");
		for(int i =0;i<maps.Length;++i) {
			// Removes old maps at once rather than at frame end, so they are gone before CreateMap
			// instantiates the next map.
			DestroyImmediate(maps[i]);
		}
	}
	
	public void CreateMap(int index) {
		int selectedIndex = UIMenuBase.CurrentSelectLevel-1;
		// Old maps are cleared before the new prefab is created; reversing these calls would let
		// DestroyMap find the new map too if its prefab is tagged "MAP".
		DestroyMap();
		Instantiate (MapPrefabs[index]);	
		if(Data.MoShi == Data.Mode.Custom) {
			NewLevelMgr._instance.customLevelConfigs.gameObject.SetActive(true) ;
		}else{
			// Enables the config at CurrentSelectLevel - 1, the same level StartGameDelay used to
			// look up the map id.
			NewLevelMgr._instance.levelConfigs[selectedIndex].gameObject.SetActive(true) ;
		}
	}
	
	/*
	 * 更改灵敏度
	 */
	public void OnSensitivity() {
		// Truncates to two decimals: a slider value of 0.456 stores 0.45.
		Data.LingMinDu = (int)(SensitivitySlider.sliderValue * 100) * 0.01f;
		SensitivityVauleText.text = "Adjust Sensitivity:     " + Data.LingMinDu;
	}
	
	/*
	 * 改变敌人智商
	 */
	public void OnIntelligent() {
		// Maps the 0 to 1 slider onto intelligence 1 to 101; a value of 0.37 becomes 38.
		Data.DiRenZhiLi = (int)(IntelligentSlider.sliderValue * 100) + 1.0f;
		IntelligentText.text = "Terrorist Intelligent:          [00ff00]" + Data.DiRenZhiLi + "[-]";
	}
}
