/*
 * Holds the game's interface and notification texts in one static dictionary keyed by
 * colon-separated strings such as "store:Labelitem", filled on first use with either Chinese or
 * English text. Dic fills the table once: it reads the language from the settings asset, creates
 * one MessageTemplate per key, adds each to msData, and returns that same dictionary on every
 * later call. Tem joins its arguments with colons and looks up exactly one key, returning null
 * when it is absent. Lis joins its arguments into a prefix and collects every entry whose key
 * starts with that prefix at a segment boundary. Tem and Lis both call Dic first, so callers never
 * need to set up the table themselves.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Each instance is one text entry: key repeats the string it is stored under, and Text is what
/// gets shown. Tem and Lis hand back the stored instances themselves, not copies. Changing Text on
/// a returned object therefore changes what every later lookup of that key sees, for as long as the
/// process runs.
/// </summary>
public class MessageTemplate{

    /// <summary>
    /// Shared by all callers and filled only by Dic. The dictionary uses the default string
    /// comparer, which is ordinal and case-sensitive. So "store:Labelitem" and "store:labelitem"
    /// are different keys, and a lookup must match the capitals exactly as they are written in Dic.
    /// </summary>
    protected static Dictionary<string, MessageTemplate> msData = new Dictionary<string, MessageTemplate>();
    /// <summary>
    /// Guards the one-time fill in Dic. Nothing in this class ever sets it back to false, so the
    /// language picked on the first call stays in force for the rest of the run, even if the
    /// setting changes afterwards.
    /// </summary>
    protected static bool msIsInit = false;
    /// <summary>
    /// Holds the same string as the dictionary key this entry is stored under. Tem and Lis match
    /// against the dictionary's own keys, not against this field. Editing this field after the fill
    /// does not move or rename the entry.
    /// </summary>
    public string key;
    /// <summary>
    /// Display text stored exactly as written. It may contain \n line breaks and emoji. In the
    /// notifi entries it also holds a "|||" marker between two sentences, which nothing in this
    /// class splits or removes.
    /// </summary>
    public string Text;
    
    
    /// <summary>
    /// Returns every entry whose key begins with the given segments. Each argument is followed by a
    /// colon in the prefix, and each stored key gets a colon appended before the test, so a match
    /// must end on a segment boundary. Example: Lis("p004", "level1") builds "p004:level1:". The
    /// key "p004:level1" becomes "p004:level1:" and matches. "p004:level10" becomes
    /// "p004:level10:", which has '0' where the prefix has ':', so it is left out.
    /// </summary>
    public static List<MessageTemplate> Lis(params object[] keys)
    {
        // Makes sure the table is filled before it is scanned. Without this call, a Lis issued
        // before any Tem or Dic call would see an empty dictionary and return an empty list.
        Dic();
        // The prefix starts empty. With no arguments it stays empty, and every string starts with
        // the empty string, so Lis() returns every entry in the table.
        string key_searchtem = string.Empty;
        for (int index = 0; index < keys.Length; ++index)
        {
            // Each argument is turned into text with ToString, so numbers may be passed directly
            // and a null argument throws NullReferenceException. Example: Lis("p004") builds
            // "p004:", which selects the thirty p004 entries (ten level labels and twenty titles).
            // Lis("getfree", "namelabel01") builds "getfree:namelabel01:", which matches nothing,
            // because every stored key has another digit before the colon.
            key_searchtem = key_searchtem + keys[index].ToString() + ":";
        }
        // A new list is built on every call and belongs to the caller. Adding to it or removing
        // from it leaves msData untouched, but its elements are the shared stored templates.
        List<MessageTemplate> result = new List<MessageTemplate>();
        // Scans the whole table on every call, so the cost grows with the number of entries rather
        // than with the number of matches. Results come out in the dictionary's enumeration order.
        // The Dictionary type does not promise that this order is the order in which Dic added the
        // entries.
        foreach (var item in msData)
        {
            // The colon appended to the stored key is what lets a full-key prefix match its own
            // entry. Lis("store", "noadlabel") builds "store:noadlabel:", which equals
            // "store:noadlabel" plus the added colon. The string StartsWith(string) overload
            // compares using the current culture's rules rather than ordinal rules.
            if ((item.Key.ToString() + ":").StartsWith(key_searchtem))
            {
                result.Add(item.Value);
            }
        }
        // When nothing matches, the result is an empty list, never null, so callers can loop over
        // it without a null check.
        return result;
    }
    
    
    /// <summary>
    /// Fills msData on its first call and returns it on every call. The return value is the live
    /// shared dictionary itself, so a caller that adds or removes entries through it changes what
    /// later Tem and Lis calls find.
    /// </summary>
    public static Dictionary<string, MessageTemplate> Dic()
    {
        // Only the first call does the work. Every later call skips straight to the return,
        // whichever language was chosen at the time.
        if (!MessageTemplate.msIsInit)
        {
            // The flag is raised before the language is read and before any Add. If the settings
            // read or an Add throws, later calls do not retry; they return msData holding whatever
            // entries were added before the exception.
            MessageTemplate.msIsInit = true;
            // One local is reused for every entry. Each block assigns it a freshly constructed
            // object before storing it, so no two keys ever share an instance, even where their
            // texts are identical.
            MessageTemplate messageTemplate;
            // The language comes from the settings asset exposed through the generic reader's
            // static ScriptableObject property. Its Language value is turned into a string and
            // lowercased, so the test below is not affected by the capitalisation of that name.
            string lang = TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language.ToString().ToLower();
            // Only a language whose lowercased name is exactly "chinese" selects this branch.
            // Every other value, whatever it is, falls through to the else branch and gets the
            // English texts.
            if (lang == "chinese")
            {
                // The infoDialog keys use an "@" and a number as their second segment, and the "@"
                // is part of the key text. Tem("infoDialog", "@1002") finds this entry.
                // Tem("infoDialog", 1002) builds "infoDialog:1002" and returns null.
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1002";
                messageTemplate.Text = "联系我们";
                // Dictionary.Add throws ArgumentException when the key is already present, so each
                // key may appear only once per branch. A repeated key would stop the fill at that
                // line and leave every later entry of the branch missing.
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1003";
                messageTemplate.Text = "关注我们";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1004";
                messageTemplate.Text = "为我们点赞";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1005";
                messageTemplate.Text = "兑换码";
                msData.Add(messageTemplate.key, messageTemplate);

                // These keys have three segments, so a lookup has to supply all of them.
                // Tem("age_survey_pink", "@survey", "agetitle") and the single argument
                // "age_survey_pink:@survey:agetitle" both build this key. Lis("age_survey_pink",
                // "@survey") returns the four survey entries.
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "age_survey_pink:@survey:agetitle";
                messageTemplate.Text = "你几岁了？";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "age_survey_pink:@survey:agecontent";
                // The \n escape is stored as a real newline character inside Text, so the message
                // spans two lines wherever it is displayed as-is.
                messageTemplate.Text = "请告诉我们你的年纪\n以便我们提供适当的游戏内容。";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "age_survey_pink:@survey:age";
                messageTemplate.Text = "年纪：";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "age_survey_pink:@survey:ok";
                messageTemplate.Text = "好的";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // This entry and ScrollItemUtil:Label01 hold the same level label under two
                // different keys. They are separate objects, so an edit to one entry's Text does
                // not carry over to the other.
                messageTemplate.key = "commonui:levellabel";
                messageTemplate.Text = "等级";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "cookcheck:cooklabel";
                messageTemplate.Text = "您确定要制作吗？";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "dailybonus:Label";
                messageTemplate.Text = "选择一个礼物盒\n来试试你的运气吧！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "dailytip:dailytiplabel";
                messageTemplate.Text = "每日登录奖励！每天登录游戏就有机会获得哦！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                // The getfree group mixes plain labels with name labels numbered 011 to 015. Those
                // numbers are zero-padded text. Tem("getfree", "namelabel011") matches, but a name
                // built from the integer 11 gives "getfree:namelabel11", which does not exist.
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:headlabel";
                messageTemplate.Text = "需要累计观看完视频：";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:connect";
                messageTemplate.Text = "连接中…";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:watchnow";
                messageTemplate.Text = "继续观看";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:get";
                messageTemplate.Text = "获得";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:bottomlabel";
                messageTemplate.Text = "永久获得";
                msData.Add(messageTemplate.key, messageTemplate);
                
                // The five dessert names from 011 to 015 appear three times: under getfree
                // namelabel, guestpop gamelabel, and p005 namelabel. Each copy is a separate
                // entry, so changing one name means editing all three keys, in both language
                // branches.
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel011";
                messageTemplate.Text = "纸杯蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel012";
                messageTemplate.Text = "华夫饼三明治";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel013";
                messageTemplate.Text = "动物冰淇淋";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel014";
                messageTemplate.Text = "鲜花饼干";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel015";
                messageTemplate.Text = "双层蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // This is the only getfree key that is neither a fixed interface label nor a
                // numbered dessert name. Lis("getfree") returns it together with the five name
                // labels and the five other getfree labels, eleven entries in all.
                messageTemplate.key = "getfree:chair";
                messageTemplate.Text = "这个座位";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestneed:needlabel";
                messageTemplate.Text = "啊哈！我想要这个！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                // The guestpop group holds exactly eight dessert names, numbered 008 to 015, in
                // both branches. Lis("guestpop") therefore returns these eight entries and nothing
                // else.
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel008";
                messageTemplate.Text = "公主蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel009";
                messageTemplate.Text = "脆皮冰淇淋";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel010";
                messageTemplate.Text = "美人鱼奶昔";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel011";
                messageTemplate.Text = "纸杯蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel012";
                messageTemplate.Text = "华夫饼三明治";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel013";
                messageTemplate.Text = "动物冰淇淋";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel014";
                messageTemplate.Text = "鲜花饼干";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel015";
                messageTemplate.Text = "双层蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // Stored with an embedded line break after the question. The English counterpart
                // also has a space before its \n, which is kept as part of the text.
                messageTemplate.key = "leave:leavelabel";
                messageTemplate.Text = "确定吗？\n客人会离开哦。";
                msData.Add(messageTemplate.key, messageTemplate);
                
                // The levelup group has two keys, levellabel and checklabel. Lis("levelup")
                // returns both, in dictionary enumeration order.
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "levelup:levellabel";
                messageTemplate.Text = "恭喜你获得了新的礼物！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "levelup:checklabel";
                messageTemplate.Text = "确定";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The ministore group uses the same nine key names as the first nine store keys,
                // and in this branch the same texts too. Lis("ministore") returns nine entries.
                // Lis("store") returns eleven, because the store group also has restorelabel and
                // noadlabel.
                messageTemplate.key = "ministore:fulllabel";
                messageTemplate.Text = "完整版";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:fulllabel02";
                messageTemplate.Text = "解锁全部游戏内容并移除广告！+50爱心";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // Key names here mix capitals, as in Labelitem and Labeldress02. Because the
                // comparer is case-sensitive, callers must use these exact spellings, including
                // the double "s" in Labeldisccount further down.
                messageTemplate.key = "ministore:Labelitem";
                messageTemplate.Text = "道具包";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labelitem02";
                messageTemplate.Text = "解锁免费小游戏道具和一个座位";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labeldress";
                messageTemplate.Text = "服装包";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labeldress02";
                messageTemplate.Text = "获得莉比公主的所有服装";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labelgame";
                messageTemplate.Text = "甜心包";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labelgame02";
                messageTemplate.Text = "解锁所有甜品小游戏！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labeldisccount";
                messageTemplate.Text = "折扣";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The nochair, nolevel and nostar groups each have a single key, so Lis on any of
                // those group names alone returns a one-element list.
                messageTemplate.key = "nochair:nochairlabel";
                messageTemplate.Text = "诶呀，椅子不够了！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "nolevel:nolevellabel";
                messageTemplate.Text = "星级不够，招待更多的客人可以提升星级哦";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "nostar:nostarlabel";
                messageTemplate.Text = "非常抱歉，您的星星不足够买这件物品,您可以通过玩小游戏来获取。 ";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The group name contains an underscore and the second segment begins with digits.
                // Tem("p009_tip", "009tiplabel") builds this key. Passing the number 9 instead
                // would produce "9tiplabel" and miss.
                messageTemplate.key = "p009_tip:009tiplabel";
                messageTemplate.Text = "吹太多冰淇淋会吃坏肚子的哦！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ScrollItemUtil:Label01";
                messageTemplate.Text = "等级";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The showtip group has four keys: Label, Label001, Label002 and golabel.
                // Lis("showtip", "Label") returns only the one named Label, because the trailing
                // colon in the prefix rejects Label001 and Label002.
                messageTemplate.key = "showtip:Label002";
                messageTemplate.Text = "啊哈，快来给你制作的甜品拍张照，然后分享出来吧！让全世界的朋友都看到你的杰作哟！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "showtip:golabel";
                messageTemplate.Text = "行动";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "showtip:Label";
                messageTemplate.Text = "莉比公主";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "showtip:Label001";
                messageTemplate.Text = "每周之星";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:fulllabel";
                messageTemplate.Text = "完整版";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:fulllabel02";
                messageTemplate.Text = "解锁全部游戏内容并移除广告！+50爱心";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelitem";
                messageTemplate.Text = "道具包";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelitem02";
                messageTemplate.Text = "解锁免费小游戏道具和一个座位";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labeldress";
                messageTemplate.Text = "服装包";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labeldress02";
                messageTemplate.Text = "获得莉比公主的所有服装";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelgame";
                messageTemplate.Text = "甜心包";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelgame02";
                messageTemplate.Text = "解锁所有甜品小游戏！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // restorelabel and noadlabel exist only in the store group. A lookup of either
                // under ministore returns null in both branches.
                messageTemplate.key = "store:restorelabel";
                messageTemplate.Text = "恢复购买";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:noadlabel";
                messageTemplate.Text = "移除广告";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labeldisccount";
                messageTemplate.Text = "折扣";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                // The usestar group has a single key. It is added just before the p003 and p004
                // blocks, and the English branch adds it in the same position.
                messageTemplate.key = "usestar:uselabel";
                messageTemplate.Text = "是否确定要购买？";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // p003 has only this key. Lis("p003") returns a one-element list, and Tem("p003",
                // "pictip") returns the same object.
                messageTemplate.key = "p003:pictip";
                messageTemplate.Text = "制作甜品，拍摄照片就可以保存美美的照片到这里收集起来哟！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The ten level labels, level1 to level10, are not zero-padded. A key built as
                // "level" plus a number from 1 to 10 exists, unlike the padded numbers used in
                // getfree and p005.
                messageTemplate.key = "p004:level1";
                messageTemplate.Text = "等级1";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level2";
                messageTemplate.Text = "等级2";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level3";
                messageTemplate.Text = "等级3";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level4";
                messageTemplate.Text = "等级4";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level5";
                messageTemplate.Text = "等级5";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level6";
                messageTemplate.Text = "等级6";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level7";
                messageTemplate.Text = "等级7";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level8";
                messageTemplate.Text = "等级8";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level9";
                messageTemplate.Text = "等级9";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level10";
                messageTemplate.Text = "等级10";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The titles come in pairs that share a three-digit suffix from 001 to 010: one
                // key starts with tittle_ and the other with tittle02_. Fetching both for step 5
                // means looking up "p004:tittle_005" and "p004:tittle02_005" separately.
                // Lis("p004", "tittle_005") returns only the first of the two.
                messageTemplate.key = "p004:tittle_001";
                messageTemplate.Text = "新店开张！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_001";
                messageTemplate.Text = "莉比小公主甜品店欢迎大家";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_002";
                messageTemplate.Text = "人气爆棚！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_002";
                messageTemplate.Text = "独家探秘值得等待的甜蜜美味";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_003";
                messageTemplate.Text = "美食家新宠";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_003";
                messageTemplate.Text = "无法抗拒的甜蜜侵略！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_004";
                messageTemplate.Text = "强劲对手！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_004";
                messageTemplate.Text = "糖糖甜品店开业，莉比甜品店人气下滑";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_005";
                messageTemplate.Text = "无惧挑战！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_005";
                messageTemplate.Text = "莉比小公主今日推出限定新品！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_006";
                messageTemplate.Text = "走红网络！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_006";
                messageTemplate.Text = "美味新品好评如潮，人气回升";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_007";
                messageTemplate.Text = "一口天堂！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_007";
                messageTemplate.Text = "莉比甜品店被评拥有治愈的力量";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_008";
                messageTemplate.Text = "甜品大师锦标赛！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_008";
                messageTemplate.Text = "甜蜜之战开幕，冠军将花落谁家？";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_009";
                messageTemplate.Text = "出战在即！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_009";
                messageTemplate.Text = "莉比小公主专心备赛，势拔头筹！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_010";
                messageTemplate.Text = "冠军出炉！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_010";
                messageTemplate.Text = "莉比小公主摘得桂冠，荣获甜品大师称号！";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The p005 group repeats the eight dessert names 008 to 015 that guestpop holds,
                // under namelabel keys instead of gamelabel. The numbers are zero-padded here as
                // well.
                messageTemplate.key = "p005:namelabel008";
                messageTemplate.Text = "公主蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel009";
                messageTemplate.Text = "脆皮冰淇淋";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel010";
                messageTemplate.Text = "美人鱼奶昔";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel011";
                messageTemplate.Text = "纸杯蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel012";
                messageTemplate.Text = "华夫饼三明治";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel013";
                messageTemplate.Text = "动物冰淇淋";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel014";
                messageTemplate.Text = "鲜花饼干";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel015";
                messageTemplate.Text = "双层蛋糕";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The single p006 entry is a confirmation prompt. Its text contains no line break
                // in either branch.
                messageTemplate.key = "p006:diytip";
                messageTemplate.Text = "您可以在游戏中制作新的气球，确定要现在开始吗？";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                // Each notifi text packs two sentences around " |||". Neither Tem nor Lis splits
                // them, so a caller receives the whole string, marker and emoji included.
                // Lis("notifi") returns these three entries.
                messageTemplate.key = "notifi:nextday";
                messageTemplate.Text = "🔔🔔叮咚！甜品时间到～你爱的甜品这里应有尽有！🍰🍦🍧🍩🍹 |||🎉🎉找到你了！我心目中的甜品大师！💖🏆";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                messageTemplate.key = "notifi:thirdday";
                messageTemplate.Text = "👀老板！好多人打电话来问甜品店今天为什么还没营业🙀🙀😹 |||✨哇哦~店里来了好多客人，大家都等着吃你做的甜品呢！🌟🌟";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                messageTemplate.key = "notifi:fourthday";
                messageTemplate.Text = "😽✨啊哈！准备好开始今天的甜蜜美食冒险了吗？🌈🌈 |||🍴食材工具都已就绪！是时候展现你真正的厨艺了~💪💛💜";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                // This is the last entry of the Chinese branch. Once it is added, control skips
                // the else branch and goes to the return, with the table complete.
                messageTemplate.key = "savealbum:savealbumtxt";
                messageTemplate.Text = "保存成功！可以在游戏内的相册查看哦！";
                msData.Add(messageTemplate.key, messageTemplate);
            }
            else
            {
                
                // The English branch adds the same keys, in the same order, as the Chinese branch;
                // only Text differs. So whether a key exists never depends on the language, and
                // Tem returns null for the same keys in either case.
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1002";
                messageTemplate.Text = "Contact Us";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1003";
                messageTemplate.Text = "Like Us";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1004";
                messageTemplate.Text = "Rate Us";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "infoDialog:@1005";
                messageTemplate.Text = "Redeem Code";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                // Same three-segment key as its Chinese counterpart. The English text is shorter
                // but still a single entry, so callers look it up exactly as before.
                messageTemplate.key = "age_survey_pink:@survey:agetitle";
                messageTemplate.Text = "How old are you?";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                messageTemplate.key = "age_survey_pink:@survey:agecontent";
                messageTemplate.Text = "Please let us know your age\nso that we can tailor this game appropriately.";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                messageTemplate.key = "age_survey_pink:@survey:age";
                messageTemplate.Text = "Age:";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "age_survey_pink:@survey:ok";
                messageTemplate.Text = "OK";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The short "LV" is shared with ScrollItemUtil:Label01 only by value. The two
                // remain separate entries, as in the Chinese branch.
                messageTemplate.key = "commonui:levellabel";
                messageTemplate.Text = "LV";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "cookcheck:cooklabel";
                messageTemplate.Text = "Are you sure you want to cook it?";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "dailybonus:Label";
                messageTemplate.Text = "Pick a box and try your luck!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "dailytip:dailytiplabel";
                messageTemplate.Text = "Daily Bonus! Log in every day to try your luck!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:headlabel";
                messageTemplate.Text = "You need to watch the videos:";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:connect";
                messageTemplate.Text = "Connecting...";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:watchnow";
                messageTemplate.Text = "Watch Now!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:get";
                messageTemplate.Text = "GET";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:bottomlabel";
                messageTemplate.Text = "Permanently get";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The English dessert names for 011 to 015 are repeated word for word under
                // guestpop and p005. A rename must be made in each of the three groups.
                messageTemplate.key = "getfree:namelabel011";
                messageTemplate.Text = "Cupcake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel012";
                messageTemplate.Text = "Waffle Sandwich";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel013";
                messageTemplate.Text = "Animal-Shaped Popsicle";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel014";
                messageTemplate.Text = "Flower Cookie";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:namelabel015";
                messageTemplate.Text = "Two-Tier Cake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "getfree:chair";
                messageTemplate.Text = "This chair";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestneed:needlabel";
                messageTemplate.Text = "I want this one!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // Of the eight guestpop names, gamelabel008 to gamelabel010 occur only here and
                // under p005, not under getfree. getfree covers only 011 to 015.
                messageTemplate.key = "guestpop:gamelabel008";
                messageTemplate.Text = "Princess Cake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel009";
                messageTemplate.Text = "Ice Cream Cone";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel010";
                messageTemplate.Text = "Mermaid Milkshake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel011";
                messageTemplate.Text = "Cupcake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel012";
                messageTemplate.Text = "Waffle Sandwich";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel013";
                messageTemplate.Text = "Animal-Shaped Popsicle";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel014";
                messageTemplate.Text = "Flower Cookie";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "guestpop:gamelabel015";
                messageTemplate.Text = "Two-Tier Cake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "leave:leavelabel";
                messageTemplate.Text = "Are you sure? \nThe customer will leave.";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "levelup:levellabel";
                messageTemplate.Text = "Congrats!\nYou got new items!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "levelup:checklabel";
                messageTemplate.Text = "GET!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The ministore texts match their store counterparts except where the store copy
                // carries a trailing space, such as "Full Version ". Both copies keep that space,
                // so texts compared across the two groups are not always equal.
                messageTemplate.key = "ministore:fulllabel";
                messageTemplate.Text = "Full Version";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:fulllabel02";
                messageTemplate.Text = "Unlock Everything, Remove Ads & Get 50 Hearts";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labelitem";
                messageTemplate.Text = "Prop Pack";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labelitem02";
                messageTemplate.Text = "Unlock Items in Free Mini Games & One Chair";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labeldress";
                messageTemplate.Text = "Outfit Pack";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labeldress02";
                messageTemplate.Text = "Unlock All Outfits for Princess Libby";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labelgame";
                // The trailing space is part of the stored text. Tem returns it unchanged, and
                // nothing in this class trims it.
                messageTemplate.Text = "Dessert Pack ";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labelgame02";
                messageTemplate.Text = "Unlock All Mini Games";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ministore:Labeldisccount";
                messageTemplate.Text = "discount";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "nochair:nochairlabel";
                messageTemplate.Text = "Uh-oh, not enough chairs!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "nolevel:nolevellabel";
                messageTemplate.Text = "Serve more customers to level up.";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // This text starts with a line break after "Sorry,". The rest of the sentence
                // follows on the next line, exactly as stored.
                messageTemplate.key = "nostar:nostarlabel";
                messageTemplate.Text = "Sorry,\nyou need more hearts to exchange for this item.Go get more by playing the mini games.";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p009_tip:009tiplabel";
                messageTemplate.Text = "Eating too much ice cream is not good for you!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "ScrollItemUtil:Label01";
                messageTemplate.Text = "LV";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "showtip:Label002";
                messageTemplate.Text = "Let’s take a picture and share your work with friends all over the world!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "showtip:golabel";
                messageTemplate.Text = "Go!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "showtip:Label";
                messageTemplate.Text = "PRINCESS LIBBY";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "showtip:Label001";
                messageTemplate.Text = "BEST PHOTO OF THE WEEK";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:fulllabel";
                // This store entry has a trailing space that the ministore entry with the same key
                // name lacks. The two texts differ by that one character.
                messageTemplate.Text = "Full Version ";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:fulllabel02";
                messageTemplate.Text = "Unlock Everything, Remove Ads & Get 50 Hearts";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelitem";
                messageTemplate.Text = "Prop Pack";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelitem02";
                messageTemplate.Text = "Unlock Items in Free Mini Games & One Chair";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labeldress";
                messageTemplate.Text = "Outfit Pack";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labeldress02";
                messageTemplate.Text = "Unlock All Outfits for Princess Libby";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelgame";
                messageTemplate.Text = "Dessert Pack ";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labelgame02";
                messageTemplate.Text = "Unlock All Mini Games";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:restorelabel";
                // The English restore and no-ads labels are written in capitals. The key names
                // themselves stay in lower case and must be matched exactly.
                messageTemplate.Text = "RESTORE";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:noadlabel";
                messageTemplate.Text = "NO ADS";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "store:Labeldisccount";
                messageTemplate.Text = "discount";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                messageTemplate.key = "usestar:uselabel";
                messageTemplate.Text = "ARE YOU SURE YOU WANT TO BUY THIS?";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p003:pictip";
                messageTemplate.Text = "Take pictures of the desserts you made and save them here!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // Here the English level labels put a space between "LV" and the number, while the
                // Chinese labels have none. The keys are identical in both branches.
                messageTemplate.key = "p004:level1";
                messageTemplate.Text = "LV 1";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level2";
                messageTemplate.Text = "LV 2";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level3";
                messageTemplate.Text = "LV 3";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level4";
                messageTemplate.Text = "LV 4";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level5";
                messageTemplate.Text = "LV 5";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level6";
                messageTemplate.Text = "LV 6";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level7";
                messageTemplate.Text = "LV 7";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level8";
                messageTemplate.Text = "LV 8";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level9";
                messageTemplate.Text = "LV 9";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:level10";
                messageTemplate.Text = "LV 10";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // The English title pairs follow the same tittle_NNN and tittle02_NNN scheme, 001
                // to 010, as the Chinese branch. Each number always has both keys.
                messageTemplate.key = "p004:tittle_001";
                messageTemplate.Text = "Open for Business!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_001";
                messageTemplate.Text = "Welcome to Princess Libby's Dessert Shop";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_002";
                messageTemplate.Text = "The Best Dessert Shop!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_002";
                messageTemplate.Text = "Check out These Delicacies That Are Worth a Try";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_003";
                messageTemplate.Text = "Foodie's Choice!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_003";
                messageTemplate.Text = "Sweet Taste You'll Never Say No";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_004";
                messageTemplate.Text = "Fierce Competition!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_004";
                messageTemplate.Text = "Candy's Dessert Shop Steals Libby's Customers";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_005";
                messageTemplate.Text = "Rise to the Challenge!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_005";
                messageTemplate.Text = "Princess Libby Launches Special New Products";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_006";
                messageTemplate.Text = "Libby's Shop Creates Buzz!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_006";
                messageTemplate.Text = "Her New Products Win Customers' Hearts";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_007";
                messageTemplate.Text = "The Talk of the Town!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_007";
                messageTemplate.Text = "Princess Libby's Dessert Shop is Critically Acclaimed";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_008";
                messageTemplate.Text = "World Chef Championship!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_008";
                messageTemplate.Text = "Who's Gonna Stand out in the Competition?";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_009";
                messageTemplate.Text = "Let's Get Ready!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_009";
                messageTemplate.Text = "Princess Libby is Preparing Herself for the Competition";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle_010";
                messageTemplate.Text = "We Have a Winner!";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p004:tittle02_010";
                messageTemplate.Text = "Princess Libby Wins and Becomes the Master Chef";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // This is the same eight-name set as guestpop 008 to 015, again stored as separate
                // entries under the p005 group.
                messageTemplate.key = "p005:namelabel008";
                messageTemplate.Text = "Princess Cake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel009";
                messageTemplate.Text = "Ice Cream Cone";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel010";
                messageTemplate.Text = "Mermaid Milkshake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel011";
                messageTemplate.Text = "Cupcake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel012";
                messageTemplate.Text = "Waffle Sandwich";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel013";
                messageTemplate.Text = "Animal-Shaped Popsicle";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel014";
                messageTemplate.Text = "Flower Cookie";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p005:namelabel015";
                messageTemplate.Text = "Two-Tier Cake";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "p006:diytip";
                messageTemplate.Text = "You could make some balloons any way you like. Start now?";
                msData.Add(messageTemplate.key, messageTemplate);

                messageTemplate = new MessageTemplate();
                // The English notification texts keep the same " |||" marker between their two
                // sentences. A caller that splits on it gets two parts in either language.
                messageTemplate.key = "notifi:nextday";
                messageTemplate.Text = "🔔🔔Ding! Time for desserts~ All the desserts you love could be found here!🍰🍦🍧🍩🍹 |||🎉🎉You must be the pro pastry chef we're looking for!💖🏆";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "notifi:thirdday";
                messageTemplate.Text = "👀Hey! Customers are wondering why the shop is not open yet.🙀🙀😹 |||✨Wow~ Many customers are eager to try the desserts made by you!🌟🌟";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                messageTemplate.key = "notifi:fourthday";
                messageTemplate.Text = "😽✨Come on! Let's get ready and enjoy the fun of making desserts.🌈🌈 |||🍴Everything is ready! It's time to show the world how you make desserts like a pro chef~💪💛💜";
                msData.Add(messageTemplate.key, messageTemplate);
                
                messageTemplate = new MessageTemplate();
                // This is the last English entry. After it, control leaves both branches and
                // reaches the return with the table filled for the rest of the run.
                messageTemplate.key = "savealbum:savealbumtxt";
                messageTemplate.Text = "Saved successfully! You can check the photo in the Album.";
                msData.Add(messageTemplate.key, messageTemplate);
            }
        }
        // Every call returns the same dictionary instance, including calls made after a partial
        // fill. Entries are never removed here, so they last as long as the static field does.
        return msData;
    }
    
    /// <summary>
    /// 获取对应文本模板
    /// </summary>
    public static MessageTemplate Tem(params object[] keys)
    {
        // Looks up exactly one key. The arguments are joined with ":", and unlike Lis no trailing
        // colon is added, so Tem("store") looks for a key named just "store" and returns null.
        // keys[0] is read without a length check, so a call with no arguments throws
        // IndexOutOfRangeException, and a null argument throws on ToString. With one argument the
        // loop adds nothing and the key is that argument's text.
        Dic();
        //拼接关键字Key（联合主键
        StringBuilder key = new StringBuilder(keys[0].ToString());
        //从第二个参数起依次用冒号拼接key
        if (keys.Length > 1) for (int i = 1; i < keys.Length; i++) key.Append(":").Append(keys[i].ToString());
        //通过关键字去查找对应的数据对象
        MessageTemplate temp;
        // Every pair of arguments gets a colon between them. Tem("p004", "level", 3) builds
        // "p004:level:3" and misses, while Tem("p004", "level3") builds "p004:level3" and hits.
        // Matching is ordinal and case-sensitive.
        if (msData.TryGetValue(key.ToString(), out temp))
        {
            // This is the stored instance itself, not a copy. Edits to its fields are seen by
            // every later Tem or Lis call.
            return temp;
        }
        // A missing key yields null rather than an exception, so a caller has to check the result
        // before reading Text.
        return null;
    }
}
