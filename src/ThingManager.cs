/*
 * Builds the display data for collectable items. Story items and murals are chosen by switch from
 * inspector sprites and fixed titles and descriptions, and jewel items are built by indexing
 * parallel arrays with the item's enum value. The component is a lazily created singleton whose
 * prefab is instantiated through ResourcesManager on the first access to Instance.
 */
using UnityEngine;
using UnityEngine.UI;


public class ThingManager : MonoBehaviour
{


    [Header("问号Icon")]
    [SerializeField]
    private Sprite Question_Mark;

    [Header("羊皮卷地图Icon")]
    [SerializeField]
    private Sprite YPJDT_Icon;
    string YPJDT_Title = "羊皮地图";
    string YPJDT_Des = "这是一幅绘制精准的旧大陆地图，做工精美，绑带严丝合缝，拥有它的人一定是个经验丰富心思缜密的家伙。";

    [Header("土之纹章Icon")]
    [SerializeField]
    private Sprite TZWZ_Icon;
    string TZWZ_Title = "土之纹章";
    string TZWZ_Des = "古老的纹章，材质廉价颜色灰暗，似乎是旧文明的劳动者所佩戴的身份标识。";

    [Header("简陋的麻布地图Icon")]
    [SerializeField]
    private Sprite JLDMBDT_Icon;
    string JLDMBDT_Title = "简陋的麻布地图";
    string JLDMBDT_Des = "一张简陋的旧大陆地图，只有大致的路线，被随意塞在布袋里，这份地图的拥有者应该是个马虎的家伙。";
    
    [Header("铃铛Icon")]
    [SerializeField]
    private Sprite LD_Icon;
    string LD_Title = "铃铛";
    string LD_Des = "古老的铃铛，外部装饰有三条花纹，在旧文明时代三好像有着某种特殊的含义。";
    
    [Header("水之纹章Icon")]
    [SerializeField]
    private Sprite SZWZ_Icon;
    string SZWZ_Title = "水之纹章";

    string SZWZ_Des = "古老的纹章，上面雕刻着一条人鱼的图案，颜色单调但是做工精致，应该不是低层阶级的佩戴物。";

    
    [Header("宝石Icon")]
    [SerializeField]
    public Sprite[] JewelIcons;
    /// <summary>
    /// Jewel_Titles, Jewel_DESs and JewelIcons are indexed in parallel by the 重要物品 value. Index 0
    /// is the pendant frame, and each colour then has three fragments (large, small, long) in the
    /// order orange, green, red, blue, yellow. JewelIcons needs an entry for every index that is
    /// used.
    /// </summary>
    string[] Jewel_Titles = new string[16]
   {"形制复杂的吊坠","橙宝石碎片","橙宝石碎片","橙宝石碎片","绿宝石碎片","绿宝石碎片","绿宝石碎片","红宝石碎片","红宝石碎片","红宝石碎片","蓝宝石碎片","蓝宝石碎片","蓝宝石碎片","黄宝石碎片","黄宝石碎片","黄宝石碎片"};
    string[] Jewel_DESs = new string[16]{
        "旧文明的神秘吊坠，正面的宝石全部遗失了，只剩下框架和一些镶嵌宝石的凹槽。","大块的橙色宝石碎片，形状有点熟悉…","小块的橙色宝石碎片，形状有点熟悉…","长长的橙色宝石碎片，形状有点熟悉…","大块的绿色宝石碎片，形状有点熟悉…","小块的绿色宝石碎片，形状有点熟悉…","长长的绿色宝石碎片，形状有点熟悉…","大块的红色宝石碎片，形状有点熟悉…","小块的红色宝石碎片，形状有点熟悉…","长长的红色宝石碎片，形状有点熟悉…","大块的蓝色宝石碎片，形状有点熟悉…","小块的蓝色宝石碎片，形状有点熟悉…","长长的蓝色宝石碎片，形状有点熟悉…","大块的黄色宝石碎片，形状有点熟悉…","小块的黄色宝石碎片，形状有点熟悉…",    "长长的黄色宝石碎片，形状有点熟悉…"};

    

    [Header("壁画1Icon")]
    [SerializeField]
    private Sprite BH1_Icon;
    [Header("壁画1大图")]
    [SerializeField]
    private Sprite BH1_Pic;

    [Header("壁画2Icon")]
    [SerializeField]
    private Sprite BH2_Icon;
    [Header("壁画2大图")]
    [SerializeField]
    private Sprite BH2_Pic;

    [Header("壁画3Icon")]
    [SerializeField]
    private Sprite BH3_Icon;
    [Header("壁画3大图")]
    [SerializeField]
    private Sprite BH3_Pic;

    /// <summary>
    /// There is one caption per mural, read at indexes 0 to 2 by GetPictureThine.
    /// </summary>
    string[] PictureDis = new string[3]{"困难的征程…终于…到达终点…","伟大的文明之初…只有石块…和瓦片…","地下的宝藏啊…力量之源…献给国王…"};
    //存档类型
    public enum MySaveType
    {
        剧情,
        壁画,
        重要物品
    }
    /// <summary>
    /// None is -1, so the first real entry of each of these enums is 0.
    /// </summary>
    public enum 剧情
    {
        None = -1,
        羊皮地图,
        土之纹章,
        简陋的麻布地图,
        铃铛,
        水之纹章
    }
    public enum 壁画
    {
        None = -1,
        壁画1,
        壁画2,
        壁画3
    }
    public enum 宝石类型
    {
        /// <summary>
        /// The colour values start at 1, unlike the id enums, which put None at -1.
        /// </summary>
        黄宝石 = 1,
        绿宝石 = 2,
        红宝石 = 3,
        蓝宝石 = 4,
        橙宝石 = 5
    }
    public enum 重要物品
    {
        None = -1,
        项链,
        宝石1,
        宝石2,
        宝石3,
        宝石4,
        宝石5,
        宝石6,
        宝石7,
        宝石8,
        宝石9,
        宝石10,
        宝石11,
        宝石12,
        宝石13,
        宝石14,
        宝石15
    }



    static ThingManager _instance;
    public static ThingManager Instance
    {
        get
        {
            // The first access loads the ThingManager prefab and instantiates it, and the
            // component on that copy becomes the instance, so the prefab must carry a
            // ThingManager.
            if (_instance == null)
            {
                GameObject goPrefab = ResourcesManager.Instance.LoadPrefab("Prefabs/GameManager","ThingManager");
                GameObject goSpawned = GameObject.Instantiate(goPrefab);
                _instance = goSpawned.GetComponent<ThingManager>();
            }
            return _instance;
        }
    }


    public StoryThing GetStoryThing(剧情 story)
    {
        switch (story)
        {
            // None gives a placeholder with the question-mark icon and empty text.
            case 剧情.None:
                return new StoryThing(string.Empty, Question_Mark, string.Empty);
            case 剧情.羊皮地图:
                return new StoryThing(YPJDT_Title, YPJDT_Icon, YPJDT_Des);
            case 剧情.土之纹章:
                return new StoryThing(TZWZ_Title, TZWZ_Icon, TZWZ_Des);
            case 剧情.简陋的麻布地图:
                return new StoryThing(JLDMBDT_Title, JLDMBDT_Icon, JLDMBDT_Des);
            case 剧情.铃铛:
                return new StoryThing(LD_Title, LD_Icon, LD_Des);
            case 剧情.水之纹章:
                return new StoryThing(SZWZ_Title, SZWZ_Icon, SZWZ_Des);
            // A value outside the enum, such as a cast integer, yields null.
            default:
                return null;
        }

    }

    public PictureThing GetPictureThine(壁画 picture)
    {
        switch (picture)
        {
            case 壁画.None:
                // None uses the question-mark sprite for both the icon and the large picture.
                return new PictureThing(Question_Mark, Question_Mark, string.Empty);
            case 壁画.壁画1:
                return new PictureThing(BH1_Icon, BH1_Pic, PictureDis[0]);
            case 壁画.壁画2:
                return new PictureThing(BH2_Icon, BH2_Pic, PictureDis[1]);
            case 壁画.壁画3:
                return new PictureThing(BH3_Icon, BH3_Pic, PictureDis[2]);
            default:
                return null;
        }
    }

    public JewelThing GetJewelThing(重要物品 jewel)
    {
        // The enum value is the array index, so 宝石3 gives i = 3, which is the long orange
        // fragment. Callers must pass 项链 or a 宝石 value, because None (-1) indexes outside the
        // arrays.
        int i = (int)jewel;
        return new JewelThing(i, Jewel_Titles[i],JewelIcons[i], Jewel_DESs[i]);
    }
}
