/*
 * Test scene that plays a battle from JSON text instead of from a server reply. Awake sets the
 * global test flag before the base scene initialises. Start wires the buttons: three preset
 * buttons put canned battle JSON into the input field, and the main button (BattleMessage) parses
 * that text. BattleMessage builds a Battlefield from the "body" object, hands it to BattleManager
 * with the background name from the second input, loads the battle assets, and then opens the
 * BattleMain scene.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using UnityEngine;
using System.IO;

using System.Xml;
using System.Xml.Serialization;
using MiniJSONYT;

public class BattleMainSceneTest : MonoMainScene
{
    public BattleType type1 = BattleType.Copy;

    public UIBattleTeam EnemyTeam1;
    public UIBattleTeam PlayerTeam1;
    public UIGOON BtnGO1;
    public UIBackground uiBG1;
    public UIRootAuto uiRootBG1;
    public UIBlackBGMove battleBlack1;
    public GameObject cloudMove1;
    public UILabel labRound1;

    public UIBuffer uiBufferList1;

    private int nowRound = 1;

    /// <summary>
    /// Ignores repeated and non-positive rounds. A new round n updates nowRound and shows "n/30",
    /// so SetRound1(5) displays "5/30".
    /// </summary>
    public void SetRound1(int round)
    {
        Debug.Log(round);
        if (round != nowRound)
        {
            if (round > 0)
            {
                nowRound = round;
                labRound1.text = round + "/30";
            }
        }
    }
    public UIImageButton button;
    public UIInput label;
    public UIInput labelBG;

    public EnemyBattleItem enemyBattle1 = new EnemyBattleItem();
    public UIRootAuto root;

    public int NowProcess1 = 1;
    /// <summary>
    /// 最大场数
    /// </summary>
    public int MaxProcess1 = 3;
    public bool IsWin1 = true;

    /// <summary>
    /// 当前战报索引
    /// </summary>
    public int NowCount1 = -1;
    public UIImageButton battlefield001;
    public UIImageButton battlefield002;
    public UIImageButton battlefield003;
    protected override void Awake()
    {
        // The flag is set before base.Awake, so it is already true while the base scene
        // initialises.
        Global.isBattleTest = true;
        base.Awake();

    }
    /// <summary>
    /// Coroutine that asks for one card asset, logs the real time when it is delivered, and then
    /// waits waitTime seconds.
    /// </summary>
    IEnumerator EnemyTeamLoadTest(float waitTime)
    {
        SingleAssetsManage.FindSingleAssetData(this, "200150_A", AssetType.Card, (data) =>
        {
            Debug.LogWarning("..........!!!" + Time.realtimeSinceStartup);
        });
        yield return new WaitForSeconds(waitTime);
    }


    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(battlefield001.gameObject).onClick = Battlefield001;
        UIEventListener.Get(battlefield002.gameObject).onClick = Battlefield002;
        UIEventListener.Get(battlefield003.gameObject).onClick = Battlefield003;
        // The default background name, which BattleMessage passes on as BGName.
        labelBG.value = "2001";
        UIEventListener.Get(button.gameObject).onClick = BattleMessage;
        OTimer.AddTimer(this, 1000,
                     (obj) =>
                     {
                     });
    }

    /// <summary>
    /// RunScale is called on every press, even when the input is empty. After a battle is started
    /// the input is cleared, so the same text cannot be replayed without being entered again.
    /// </summary>
    void BattleMessage(GameObject obj)
    {
        root.RunScale();
        if (label.value != string.Empty)
        {
            // The report index is reset to -1 and the skill effect data is initialised before the
            // Battlefield is built from the text.
            NowCount1 = -1;
            ReadAsset();
            // The text must be a JSON object with a "body" key; its value is what Battlefield is
            // built from.
            Dictionary<string, object> diClient =
           Json.Deserialize(label.value) as Dictionary<string, object>;
            battlefield = new Battlefield(new MiniJsonData(diClient["body"]));

            BattleManager.GetInstance().nowBattlefield = battlefield;
            BattleManager.GetInstance().BGName = labelBG.value;
            BattleManager.GetInstance().BGScaleType = UIRootAuto.AutoType.NoScale;

            // The scene opens only after LoadBigSpace calls back, so the battle assets are loaded
            // before BattleMain starts.
            BattleManager.GetInstance().LoadBigSpace(battlefield, () =>
            {
                OpenScenes(ScenesID.BattleMain);
            });
        }

          
        label.value = string.Empty;
    }
    /// <summary>
    /// Runs the same steps as BattleMessage on a built-in battle string, but it does not clear the
    /// input afterwards.
    /// </summary>
    void StartTest()
    {
        root.RunScale();
        label.value = "{\"body\":{\"att\":[null,{\"curHp\":2332,\"hp\":2332,\"location\":1,\"playerId\":0,\"staticId\":102101,\"type\":0},{\"curHp\":1237,\"hp\":1237,\"location\":2,\"playerId\":0,\"staticId\":201211,\"type\":0},{\"curHp\":520,\"hp\":520,\"location\":3,\"playerId\":0,\"staticId\":200088,\"type\":0},null,null,null],\"def\":[null,null,{\"curHp\":2504,\"hp\":2504,\"location\":2,\"playerId\":0,\"staticId\":42008,\"type\":0},null,{\"curHp\":1009,\"hp\":1009,\"location\":4,\"playerId\":0,\"staticId\":42009,\"type\":0},null,{\"curHp\":974,\"hp\":974,\"location\":6,\"playerId\":0,\"staticId\":42010,\"type\":0}],\"fightInfo\":{\"report\":\"m|1|1|0;s|1;a|1|1|1|0|201|0;d|2|2|1|0|818|0|0|0;a|1|2|1|0|101|0;d|2|2|1|0|139|0|0|0;a|2|2|1|0|101|0;d|1|2|1|0|156|0|0|0;a|1|3|1|0|301|0;d|2|2|1|0|78|0|0|0;a|2|4|1|0|401|0;d|1|1|1|0|166|0|0|0;a|2|6|1|0|301|0;d|1|3|1|0|179|0|0|0;s|2;a|1|1|1|0|211|0;d|2|2|1|0|1487|0|0|0;a|1|2|1|0|711|0;d|2|4|1|0|314|0|0|0;a|1|3|3|0|311|0;d|1|3|2|0|121|0|0|0;d|1|2|2|0|117|0|0|0;d|1|1|2|0|118|0|0|0;a|2|4|1|0|411|0;d|1|1|1|0|331|0|0|0;a|2|6|2|0|311|0;d|2|4|2|0|149|0|0|0;d|2|6|2|0|152|0|0|0;s|3;a|1|1|1|0|201|0;d|2|4|1|0|861|0|0|0;a|1|2|1|0|101|0;d|2|6|1|0|210|0|0|0;a|1|3|1|0|301|0;d|2|6|1|0|128|0|0|0;a|2|6|1|0|301|0;d|1|3|1|0|183|0|0|0;s|4;a|1|1|1|0|201|0;d|2|6|1|0|809|0|0|0;\",\"starNum\":0,\"turn\":1,\"winSide\":1},\"finishReward\":[],\"reward\":[]}}";
        if (label.value != string.Empty)
        {
            NowCount1 = -1;
            ReadAsset();

            Dictionary<string, object> diClient =
           Json.Deserialize(label.value) as Dictionary<string, object>;

            battlefield = new Battlefield(new MiniJsonData(diClient["body"]));

            BattleManager.GetInstance().nowBattlefield = battlefield;
            BattleManager.GetInstance().BGName = labelBG.value;
            BattleManager.GetInstance().BGScaleType = UIRootAuto.AutoType.NoScale;

            BattleManager.GetInstance().LoadBigSpace(battlefield, () =>
            {
                OpenScenes(ScenesID.BattleMain);
            });
        }
    }
    /// <summary>
    /// Returns the scene to input mode: both teams are reset, the input is cleared, and the button
    /// and input field are shown again.
    /// </summary>
    void BattleReset(GameObject obj)
    {
        PlayerTeam1.Reset();
        EnemyTeam1.Reset();
        label.value = string.Empty;
        button.gameObject.SetActive(true);
        label.gameObject.SetActive(true);
    }
    void Battlefield001(GameObject obj)
    {
        // The preset buttons only fill the input; the main button has to be pressed to play it.
        // Presets 001 and 002 share the same teams and differ only in the report text.
        label.value = "{\"body\":{\"att\":[null,{\"curHp\":5000,\"hp\":5000,\"location\":1,\"playerId\":0,\"staticId\":105001,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":2,\"playerId\":0,\"staticId\":201049,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":3,\"playerId\":0,\"staticId\":310001,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":4,\"playerId\":0,\"staticId\":310003,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":5,\"playerId\":0,\"staticId\":310004,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":6,\"playerId\":0,\"staticId\":310002,\"type\":0}],\"def\":[null,{\"curHp\":3000,\"hp\":3000,\"location\":1,\"playerId\":0,\"staticId\":41006,\"type\":0},null,{\"curHp\":3000,\"hp\":3000,\"location\":3,\"playerId\":0,\"staticId\":41007,\"type\":0},{\"curHp\":3800,\"hp\":3800,\"location\":4,\"playerId\":0,\"staticId\":46207,\"type\":0},{\"curHp\":7800,\"hp\":7800,\"location\":5,\"playerId\":0,\"staticId\":41005,\"type\":0},{\"curHp\":4000,\"hp\":4000,\"location\":6,\"playerId\":0,\"staticId\":46208,\"type\":0}],\"fightInfo\":{\"report\":\"\",\"starNum\":0,\"turn\":8,\"winSide\":1},\"finishReward\":[],\"reward\":[]}}";
    }
    void Battlefield002(GameObject obj)
    {
        label.value = "{\"body\":{\"att\":[null,{\"curHp\":5000,\"hp\":5000,\"location\":1,\"playerId\":0,\"staticId\":105001,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":2,\"playerId\":0,\"staticId\":201049,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":3,\"playerId\":0,\"staticId\":310001,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":4,\"playerId\":0,\"staticId\":310003,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":5,\"playerId\":0,\"staticId\":310004,\"type\":0},{\"curHp\":5000,\"hp\":5000,\"location\":6,\"playerId\":0,\"staticId\":310002,\"type\":0}],\"def\":[null,{\"curHp\":3000,\"hp\":3000,\"location\":1,\"playerId\":0,\"staticId\":41006,\"type\":0},null,{\"curHp\":3000,\"hp\":3000,\"location\":3,\"playerId\":0,\"staticId\":41007,\"type\":0},{\"curHp\":3800,\"hp\":3800,\"location\":4,\"playerId\":0,\"staticId\":46207,\"type\":0},{\"curHp\":7800,\"hp\":7800,\"location\":5,\"playerId\":0,\"staticId\":41005,\"type\":0},{\"curHp\":4000,\"hp\":4000,\"location\":6,\"playerId\":0,\"staticId\":46208,\"type\":0}],\"fightInfo\":{\"report\":\"s|1;a|2|4|1|0|201|0;d|1|2|1|0|105|0|0|0;\",\"starNum\":0,\"turn\":8,\"winSide\":1},\"finishReward\":[],\"reward\":[]}}";
    }
    void Battlefield003(GameObject obj)
    {
        // Puts in the same text that StartTest uses.
        label.value = "{\"body\":{\"att\":[null,{\"curHp\":2332,\"hp\":2332,\"location\":1,\"playerId\":0,\"staticId\":102101,\"type\":0},{\"curHp\":1237,\"hp\":1237,\"location\":2,\"playerId\":0,\"staticId\":201211,\"type\":0},{\"curHp\":520,\"hp\":520,\"location\":3,\"playerId\":0,\"staticId\":200088,\"type\":0},null,null,null],\"def\":[null,null,{\"curHp\":2504,\"hp\":2504,\"location\":2,\"playerId\":0,\"staticId\":42008,\"type\":0},null,{\"curHp\":1009,\"hp\":1009,\"location\":4,\"playerId\":0,\"staticId\":42009,\"type\":0},null,{\"curHp\":974,\"hp\":974,\"location\":6,\"playerId\":0,\"staticId\":42010,\"type\":0}],\"fightInfo\":{\"report\":\"m|1|1|0;s|1;a|1|1|1|0|201|0;d|2|2|1|0|818|0|0|0;a|1|2|1|0|101|0;d|2|2|1|0|139|0|0|0;a|2|2|1|0|101|0;d|1|2|1|0|156|0|0|0;a|1|3|1|0|301|0;d|2|2|1|0|78|0|0|0;a|2|4|1|0|401|0;d|1|1|1|0|166|0|0|0;a|2|6|1|0|301|0;d|1|3|1|0|179|0|0|0;s|2;a|1|1|1|0|211|0;d|2|2|1|0|1487|0|0|0;a|1|2|1|0|711|0;d|2|4|1|0|314|0|0|0;a|1|3|3|0|311|0;d|1|3|2|0|121|0|0|0;d|1|2|2|0|117|0|0|0;d|1|1|2|0|118|0|0|0;a|2|4|1|0|411|0;d|1|1|1|0|331|0|0|0;a|2|6|2|0|311|0;d|2|4|2|0|149|0|0|0;d|2|6|2|0|152|0|0|0;s|3;a|1|1|1|0|201|0;d|2|4|1|0|861|0|0|0;a|1|2|1|0|101|0;d|2|6|1|0|210|0|0|0;a|1|3|1|0|301|0;d|2|6|1|0|128|0|0|0;a|2|6|1|0|301|0;d|1|3|1|0|183|0|0|0;s|4;a|1|1|1|0|201|0;d|2|6|1|0|809|0|0|0;\",\"starNum\":0,\"turn\":1,\"winSide\":1},\"finishReward\":[],\"reward\":[]}}";
    }

    private Battlefield battlefield = new Battlefield();

    public UIScoutTrustee uiScoutTrustee1;
    public UITrusMessage uiTrusMessage1;
    private NetReceive netRecevie;
    /// <summary>
    /// Loads skill effects from an XML file under StreamingAssets, as an alternative to the
    /// preloaded global data used by ReadAsset.
    /// </summary>
    void ReadXML()
    {
        skillEffectData = DeSerObject(
Application.dataPath + "/StreamingAssets/SkillEffectData.xml");
        skillEffectData.Init();
    }
    void ReadAsset()
    {
        // Uses the SkillEffectData already loaded on the Global instance and runs Init on it
        // before each battle.
        skillEffectData = Global.GetInstance().skillEffectData;
        skillEffectData.Init();
    }
    /// <summary>
    /// Reads a SkillEffectData from an XML file. Any failure, such as a missing file or bad XML, is
    /// caught and gives null.
    /// </summary>
    private SkillEffectData DeSerObject(string fileName)
    {
        try
        {
            using (FileStream fs = new FileStream
       (fileName, FileMode.Open))
            {

                Type t = typeof(SkillEffectData);

                XmlSerializer xz = new XmlSerializer(t);
                XmlTextReader reader = new XmlTextReader(fs);
                // With XmlResolver set to null, external entities and DTDs referenced by the file
                // are not fetched.
                reader.XmlResolver = null;
                return (SkillEffectData)xz.Deserialize(reader);

            }
        }
        catch
        {
           
        }
        return null;
    }
    SkillEffectData skillEffectData;

    public UIEffect uiEffect1;
    SkillEffectItem skillEffectItem = null;


    private UIBattleCard uiDyingCard;

    private UIBattleCard nextDyingCard;
}
