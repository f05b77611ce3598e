/*
 * Holds the game's shared state in static fields and keeps much of it in PlayerPrefs. On Awake,
 * initData goes through each stored value: if the key is missing it writes the default set in
 * code, otherwise it loads the stored value into the field, and at the end it saves once. Most
 * BaoCun methods write one key, update the matching field and call PlayerPrefs.Save, so later
 * reads in the same run and the next launch agree. Per-gun arrays are indexed by gun slot, and
 * their keys are built from QiangMing[slot] with the suffixes "", "G" or "A", so the arrays must
 * keep QiangMing's order. GouMai parses a purchase count, takes the coins, and reports bad input
 * by broadcasting a "showMsg" message.
 */
using UnityEngine;
using System.Collections.Generic;
public class Data : MonoBehaviour {
	public static Vector2 AnXiaDian;
	public static Vector2 TaiQiDian;
	/// <summary>
	/// Derived from FangYu, never stored, and recomputed with the same formula in BaoCunFangYuLi
	/// and initData.
	/// </summary>
	public static float FangYuLv;

	/// <summary>
	/// 已选择的安装地雷id
	/// </summary>
	public static List<int> PickGunId;
	public static bool SniperLevel;
	
	//音效控制
	public static bool ShenyinKai = true;
	//音乐控制
	public static bool YinyueKai = true;
	/// <summary>
	/// 游戏状态。
	/// </summary>
	public enum GState
	{
		GAME_NONE,          //无状态
		GAME_PLAY,          //游戏中
		GAME_MENU,          //主菜单
		GAME_SELECTWEAPON,  //选择武器
		GAME_SETTING,       //设置
		GAME_SHOP,          //商店 
		GAME_OVER,          //游戏结束
		GAME_STORE,         //商场
        GAME_MAP,           //地图界面
		GAME_PAUSE,         //暂停
		GAME_EXIT,          //退出
        GAME_SELECTMAP,     //选地图
	};
	/// <summary>
	/// Starts at GAME_MENU. Nothing in this class changes it.
	/// </summary>
	public static GState YouxiZhuangTai = GState.GAME_MENU;//游戏状态 默认主菜单界面
    
	//武器类型
	public enum GunType
	{
		SnipeRifle1,  //AK47
		SnipeRifle2,  //M4A1
		SnipeRifle3,  //M3
        SnipeRifle4,  //MP5
        SnipeRifle5,  //M249
        Mine  ,   //雷
	    NULL
	};
	/// <summary>
	/// Slot i's keys use QiangMing[i]. Reordering these names makes each slot load another slot's
	/// stored values. initData reads only the first six names.
	/// </summary>
	public static string[] QiangMing = { "AK47", "M4A1", "M3", "MP5", "M249",  "MAC10", "P90", "SG552", "Aug", "JUJI11", "JUJI21", "BOMB",  "DESERTEAGLE" , "NULL" };
   
	public static int ShengliShu  = 0;
	/// <summary>
	/// Six slots, the same count as QiangZiDan. The first loop in initData uses this length to
	/// decide how many capacity keys to read.
	/// </summary>
	public static int[] DanHeShangXian = new int[]{20,20,20,20,20, 99 };//弹盒容量
	/// <summary>
	/// Starts at zero, so a first launch stores 0 under each "&lt;name&gt;G" key.
	/// </summary>
	public static int[] QiangZiDan = new int[6];                        //持有弹夹 + 备用弹夹
	public static int[] YiheZidanShu = { 15, 15, 15, 15, 15, 5 };       //枪上子弹数
	public static float[] QiangShaShangLi = { 1000f, 1000f, 1000f, 1000f, 1000f,  1000f} ;
	public static int[] ZidanJiage = new int[] { 100, 100, 100, 100, 100, 100 };
	/// <summary>
	/// Five rifle slots, with the same count as YiYouQiang. Slot 0 costs 0 and is owned by default.
	/// </summary>
	public static int[] QiangJiage = new int[] {  0,5000,8000,12000,18000};
	public static bool[] YiYouQiang = new bool[] {  true,false,false,false,false};
	/// <summary>
	/// 射速等级设定(四个等级:1,2,3,4)
	/// </summary>
	public static int[] SheSuPinJi = new int[] {3,3,3,3,3};

	/// <summary>
	///伤害等级设定(四个等级:1,2,3,4)
	/// </summary>
	public static int[] ShangHaiPinJi= new int[] { 5,5,5,5,5 };
	
	public static int JinBiShu = 2000; //金币数
	public static int FangYu = 0;      //防御力
	public static float DiRenZhiLi = 1;  //地人智力
	public static int ShiYongQiang = 0; //使用枪枝数    
    public static int DangQianJiQiang = 1;//当前步枪
    public static int DangQianJuJiQiang = 0;//当前狙击枪
	public static float LingMinDu = 0.5f;  //灵敏度
	/// <summary>
	/// Level or Custom; the Mode enum is defined at the end of the class.
	/// </summary>
	public static Mode MoShi = Mode.Level;
	/// <summary>
	/// These initial values last only until initData runs, which replaces them with the stored
	/// level or 1.
	/// </summary>
	public static int GuanKaMoShi_DiTu1 = 4; //1图关卡模式
	public static int GuanKaMoShi_DiTu2 = 1; //2图关卡模式
	public static int GuanKaMoShi_DiTu3 = 3; //3图关卡模式
    public static int GuanKaMoShi_DiTu4 = 1; //4图关卡模式
	public static int DiTu1FenShu = 0; //关卡模式地图1的分数
	public static int DiTu2FenShu = 0; //关卡模式地图2的分数
	public static int DiTu3FenShu = 0; //关卡模式地图3的分数
    public static int DiTu4FenShu = 0; //关卡模式地图4的分数
 

    public static int JiShaShu = 0;   //击杀数字
	public static float RenWuXianShi = 180f;  //玩法任务时间限
	public static int RenWuJiShaShu = 0;  //任务击杀数字
	public static int ZiDingYiMoShi_DiRenShu = 2;  //地人数
    
    /// <summary>
    /// 当前地图
    /// </summary>
    public static int CurMapIndex = 1;

	/// <summary>
	/// 视角时为了得到7.5f
	/// </summary>
	public static float ShiJiao = 30f;
	public static float ZuiXiaoShiJiao = 5f;
	public static float ZuiDaShiJiao = 50f;
	/// <summary>
	/// 药箱价格
	/// </summary>
    public static int YaoXiangJiage = 100;
	/// <summary>
	/// 药箱数量
	/// </summary>
    public static int YaoXiangShu = 5;
	
	/// <summary>
	/// 是否去广告
	/// </summary>
	public static bool QuGuangGao = false;
    /// <summary>
    /// 评价次数
    /// </summary>
    public static int PinjiaShu = 0;
    public static int descCount=0;
    
    /// <summary>
    /// 击杀个数
    /// </summary>
    public static int KillCount = 0;
    
    /// <summary>
    /// 爆头个数
    /// </summary>
    public static int HeadShotCount = 0;
	/// <summary>
	/// 设几
	/// </summary>
	public static int SheJiShu = 1;
	public static int SheZhongShu = 0;

    public static int RewardCoins = 0;
    public static int RewardScores = 0;
    /// <summary>
    /// Zong the total kill count.
    /// </summary>
    public static int ZongShaRenShu = 0;
    public static int CustomWaveShu = 0;
    public static int CustomWaveJiShaShu = 0;
    public static int GunExpId = -1;
    public static int [] GunKillNums = new int[13];
    public static int MineNums = 0;



	// Use this for initialization
	void Awake ()
	{ 
		// Awake runs before Start on objects in the same scene, so scripts that read these fields
		// in Start see the loaded values.
		initData();
	}

	

	/// <summary>
	/// Writes the same "curSelectedJiQiang" key that initData reads back.
	/// </summary>
	public static void BaoCunDangQianJiQiang(int sg)
    {
        PlayerPrefs.SetInt("curSelectedJiQiang", sg);
        DangQianJiQiang = sg;
        PlayerPrefs.Save();
    }
    public static void BaoCunDangQianJujiQiang(int sa)
    {
        PlayerPrefs.SetInt("curSelectedAWP", sa);
        DangQianJuJiQiang = sa;
        PlayerPrefs.Save();
    }
    public static void BaoCunDiRenShu(int gc)
    {
        PlayerPrefs.SetInt("GCountCustomMode", gc);
        ZiDingYiMoShi_DiRenShu = gc;
        PlayerPrefs.Save();
    }
	/// <summary>
	/// Baos the cun di ren zhi li.
	/// </summary>
	/// <param name="ti">
	/// A <see cref="System.Single"/>
	/// </param>
    public static void BaoCunDiRenZhiLi(float ti)
    {
        PlayerPrefs.SetFloat("terroristsIntelligent", ti);
        DiRenZhiLi = ti;
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Only the key is written. The GuanKaMoShi_DiTuN fields stay as they are until initData reads
    /// "GuanKaMoShi"+map again.
    /// </summary>
    public static void BaoCunDiTuJinDu(int map,int level)
    {
        PlayerPrefs.SetInt("GuanKaMoShi" + map, level);
        PlayerPrefs.Save();
    }
   
    public  static void BaoCunFangYuLi(int dp)
    {
        PlayerPrefs.SetInt("defensePower", dp);
        FangYu = dp;
		// Example: FangYu 5000 gives 1/(0.5+1) ≈ 0.667. FangYu 30000 gives 1/4 = 0.25, which is
		// raised to the 0.3 floor. Any FangYu above about 23333 therefore gives 0.3.
		FangYuLv = 1f/( FangYu*0.0001f+1f);
		if (FangYuLv <= 0.3f)
		{
			FangYuLv = 0.3f;
		}
		
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 保存分数
    /// </summary>
    /// <param name="map">Map.</param>
    /// <param name="score">Score.</param>
    public static void BaoCunFenShu(int map, int score)
    {
        // The running total is chosen by CurMapIndex, but the key uses the map argument. Example:
        // CurMapIndex 2, map 2, score 50 and DiTu2FenShu 100 store 150 under "scoreStr2". A
        // CurMapIndex outside 1–4 changes nothing but still saves.
        switch (CurMapIndex)
        {
            case 1:
                DiTu1FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu1FenShu);
                break;
            case 2:
                DiTu2FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu2FenShu);
                break;
            case 3:
                DiTu3FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu3FenShu);
                break;
            case 4:
                DiTu4FenShu += score;
                PlayerPrefs.SetInt("scoreStr" + map, DiTu4FenShu);
                break;

        }
        PlayerPrefs.Save();
    }
    
	/// <summary>
	/// 保存金币数
	/// </summary>
	/// <param name="cc">Cc.</param>
    public  static void BaoCunJinbiShu(int cc)
    {
        PlayerPrefs.SetInt("coinCount", cc);
        JinBiShu = cc;
        PlayerPrefs.Save();
    }
	/// <summary>
	/// Baos the cun lingmin du.
	/// </summary>
	/// <param name="sv">
	/// A <see cref="System.Single"/>
	/// </param>
    public static void BaoCunLingMinDu(float sv)
    {
        PlayerPrefs.SetFloat("sensitivityValue", sv);
        LingMinDu = sv;
        PlayerPrefs.Save();
    }


	/// <summary>
	/// 评价数
	/// </summary>
	/// <param name="rc">Rc.</param>
	public static void BaoCunPinjiaShu(int rc) {
		PlayerPrefs.SetInt("rateCount", rc);
		PinjiaShu = rc;
		PlayerPrefs.Save();
	}
	/// <summary>
	/// 药箱
	/// </summary>
	/// <param name="mm">Mm.</param>
    public static void BaoCunYaoXiang(int mm)
    {
        PlayerPrefs.SetInt("medical", mm);
        YaoXiangShu = mm;
        PlayerPrefs.Save();
    }
	/// <summary>
	/// 拥有枪。
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="gb">If set to <c>true</c> gb.</param>
    public static void BaoCunYiyouQiang(int index, bool gb )
    {
        // Ownership is stored as the text "true" or "false" under the gun name plus "A", which
        // GetBool reads back.
        SetBool(QiangMing[index] + "A", gb);
        YiYouQiang[index] = gb;
       
        PlayerPrefs.Save();
		
    }
	/// <summary>
	/// 子弹数。
	/// </summary>
    public static void BaoCunZiDan()
    {
        // Saves only the reserve count of the gun in use, ShiYongQiang, under its "G" key. Other
        // slots' counts are not written here.
        PlayerPrefs.SetInt(QiangMing[ShiYongQiang] + "G", QiangZiDan[ShiYongQiang]);
        PlayerPrefs.Save();
    }
    public static void BaoCunZiDanJia(int gunIndex, int gb)
    {
        // The capacity key is the bare gun name, the same key the first loop in initData reads.
        PlayerPrefs.SetInt(QiangMing[gunIndex], gb);
        DanHeShangXian[gunIndex] = gb;
        PlayerPrefs.Save();
    }
	/// <summary>
	/// Gets the bool.
	/// </summary>
	/// <returns>
	/// The bool.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	public static bool GetBool(string key)
	{
		// Any stored string other than exactly "true", including a key that was never set, reads
		// as false.
		return PlayerPrefs.GetString(key)=="true";
	}
	
	/// <summary>
	/// Returns the number of items bought, or 0 on any failure. Example: "3" at price 100 with 2000
	/// coins costs 300, leaves 1700 coins and returns 3. Text that is not a number makes int.Parse
	/// throw, and the catch shows the "input number" message.
	/// </summary>
	public static int GouMai(string countStr , int iPrice)
	{
		try
		{
			int count = int.Parse(countStr);
			if (count <= 0)
			{
				Messenger<string>.Broadcast("showMsg", "Please input greater than 0");
				return 0;
			}
			
			int cost = count * iPrice;
			// A cost equal to the coin balance is allowed and leaves 0 coins.
			if (cost <= JinBiShu)
			{
				BaoCunJinbiShu(JinBiShu-cost);
				return count;
			}
			else
			{
				Messenger<string>.Broadcast("showMsg", "There is not enough coins.");
			}
		}
		catch(System.Exception)
		{
			Messenger<string>.Broadcast("showMsg", "Please Input Number!");
		}
		return 0;
	}
	
	
	public void initData()
	{
		// The three loops cover 6, 6 and 5 slots, matching the lengths of the capacity, reserve
		// and ownership arrays.
		for(int i=0;i<DanHeShangXian.Length;++i)
		{
			if (!PlayerPrefs.HasKey(QiangMing[i]))
			{
				PlayerPrefs.SetInt(QiangMing[i], DanHeShangXian[i]);
			}
			else
			{
				DanHeShangXian[i] = PlayerPrefs.GetInt(QiangMing[i]);
			}
		}
		for(int i=0;i<QiangZiDan.Length;++i)
		{
			if (!PlayerPrefs.HasKey(QiangMing[i]+"G"))
			{
				PlayerPrefs.SetInt(QiangMing[i]+"G", QiangZiDan[i]);
			}
			else
			{
				QiangZiDan[i] = PlayerPrefs.GetInt(QiangMing[i]+"G");
			}
		}
		// Ownership goes through SetBool/GetBool rather than SetInt, so its "A" keys hold strings.
		for(int i=0;i<YiYouQiang.Length;++i)
		{
			if (!PlayerPrefs.HasKey(QiangMing[i] + "A"))
			{
				SetBool(QiangMing[i] + "A", YiYouQiang[i]);
			}
			else
			{
				YiYouQiang[i] =GetBool(QiangMing[i] + "A");
			}
		}
		
		if (!PlayerPrefs.HasKey("coinCount"))
		{
			PlayerPrefs.SetInt("coinCount", JinBiShu);
		}
		else
		{
			JinBiShu = PlayerPrefs.GetInt("coinCount");	
		}
		if (!PlayerPrefs.HasKey("defensePower"))
		{
			PlayerPrefs.SetInt("defensePower", FangYu);
		}
		else
		{
			FangYu = PlayerPrefs.GetInt("defensePower");	
		}
		// Computed after FangYu is loaded so the multiplier matches the stored defense value.
		FangYuLv = 1f/( FangYu*0.0001f+1f);
		if (FangYuLv <= 0.3f)
		{
			FangYuLv = 0.3f;
		}
		if (!PlayerPrefs.HasKey("terroristsIntelligent"))
		{
			PlayerPrefs.SetFloat("terroristsIntelligent", DiRenZhiLi);
		}
		else
		{
			DiRenZhiLi = PlayerPrefs.GetFloat("terroristsIntelligent");
		}
		if (!PlayerPrefs.HasKey("curSelectedJiQiang"))
		{
			PlayerPrefs.SetInt("curSelectedJiQiang", DangQianJiQiang);
		}
		else
		{
			DangQianJiQiang = PlayerPrefs.GetInt("curSelectedJiQiang");	
		}
		if (!PlayerPrefs.HasKey("curSelectedAWP"))
		{
			PlayerPrefs.SetInt("curSelectedAWP", DangQianJuJiQiang);
		}
		else
		{
			DangQianJuJiQiang = PlayerPrefs.GetInt("curSelectedAWP");
		}
		
		// The gun in use is not stored; every initData starts from slot 0.
		ShiYongQiang = 0;
		if (!PlayerPrefs.HasKey("sensitivityValue"))
		{
			PlayerPrefs.SetFloat("sensitivityValue", LingMinDu);
		}
		else
		{
			LingMinDu =PlayerPrefs.GetFloat("sensitivityValue");	
		}
		
		if (!PlayerPrefs.HasKey("medical"))
		{
			PlayerPrefs.SetInt("medical",YaoXiangShu);
		}
		else
		{
			YaoXiangShu =PlayerPrefs.GetInt("medical");
		}
		
		if (!PlayerPrefs.HasKey("GCountCustomMode"))
		{
			PlayerPrefs.SetInt("GCountCustomMode",ZiDingYiMoShi_DiRenShu);
		}
		else
		{
			ZiDingYiMoShi_DiRenShu =PlayerPrefs.GetInt("GCountCustomMode");
		}
		//是否去广告
		if (!PlayerPrefs.HasKey("bRemoveAds"))
		{
			SetBool("bRemoveAds", QuGuangGao);
		}
		else
		{
			QuGuangGao = GetBool("bRemoveAds");
		}
        //评价次数
        if (!PlayerPrefs.HasKey("rateCount"))
        {
            PlayerPrefs.SetInt("rateCount", PinjiaShu);
        }
        else
        {
            PinjiaShu = PlayerPrefs.GetInt("rateCount");
        }
        if (!PlayerPrefs.HasKey("descCount"))
        {
            PlayerPrefs.SetInt("descCount", descCount);
        }
        else
        {
            descCount = PlayerPrefs.GetInt("descCount");
        }
		
		//胜利数量
		ShengliShu = PlayerPrefs.GetInt("winStr",0);
		
		
		// A missing key gives level 1 for each map, replacing the field initializers.
		GuanKaMoShi_DiTu1 = PlayerPrefs.GetInt("GuanKaMoShi" + 1, 1);
		GuanKaMoShi_DiTu2 = PlayerPrefs.GetInt("GuanKaMoShi" + 2,1);
        GuanKaMoShi_DiTu3 = PlayerPrefs.GetInt("GuanKaMoShi" + 3, 1);
        GuanKaMoShi_DiTu4 = PlayerPrefs.GetInt("GuanKaMoShi" + 4, 1);

		// Scores default to 0. BaoCunFenShu later adds to these totals.
		DiTu1FenShu = PlayerPrefs.GetInt("scoreStr" + 1, 0);
		DiTu2FenShu = PlayerPrefs.GetInt("scoreStr" + 2, 0);
        DiTu3FenShu = PlayerPrefs.GetInt("scoreStr" + 3, 0);
        DiTu4FenShu = PlayerPrefs.GetInt("scoreStr" + 4, 0);

		ZongShaRenShu = PlayerPrefs.GetInt("totalKillCountStr",0);
		
		// One Save commits all the default values written above on a first launch.
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Follows the same pattern as the BaoCun setters for the "descCount" key that initData loads.
    /// </summary>
    public static void saveDescCount(int dc)
    {
        PlayerPrefs.SetInt("descCount", dc);
        descCount = dc;
        PlayerPrefs.Save();
    }

	
	/// <summary>
	/// Sets the bool.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='value'>
	/// If set to <c>true</c> value.
	/// </param>
	public static void SetBool(string key ,bool value)
	{
		// Paired with GetBool, which treats only the exact string "true" as true.
		PlayerPrefs.SetString(key , value ? "true" : "false");
	}
	
	/// <summary>
	/// Adds one win in memory and writes the new total to "winStr" right away.
	/// </summary>
	public static void ZengJiaShengLiShu()
    {
		
        ShengliShu += 1;
        PlayerPrefs.SetInt("winStr", ShengliShu);
        PlayerPrefs.Save();
    }
	
	
	
	/// <summary>
	/// Zengs the jia zong J sha shu.
	/// </summary>
	public static void ZengJiaZongJiShaShu(int tkc)
    {
        // tkc is added to the running total, not stored as a replacement. Example: a total of 40
        // and tkc 5 store 45 under "totalKillCountStr".
        ZongShaRenShu += tkc;
        PlayerPrefs.SetInt("totalKillCountStr", ZongShaRenShu);
        PlayerPrefs.Save();
    }
	/// <summary>
	/// The play mode stored in MoShi.
	/// </summary>
	public enum Mode
	{
		Level,//闯关
		Custom,//自定义
	}
	
}
