/*
 * Supplies game titles and messages in one of two languages, picked from the language setting the
 * first time any member is used. Dic fills the shared static table once and returns it. Lis and
 * Tem call Dic before reading, and later changes to the setting do not rebuild the table. Keys are
 * single segments such as "p003_game" with no ':', so Tem takes one argument for each of them.
 */
using System.Collections.Generic;
using System.Text;
using TORVILOR;

public class TextConfig {
    public string key;
    public string text;
    
    public TextConfig() {
    }
    /// <summary>
    /// No key here contains ':', so Lis returns a row only when given that row's full key as its
    /// single argument. Lis("p001") builds "p001:", which "p001_game:" does not start with, so it
    /// returns an empty list. With no arguments every row is returned.
    /// </summary>
    public static List<TextConfig> Lis(params object[] keys) {
        Dic();//Ensure to initialize first
        string str = string.Empty;
        foreach (object key in keys) {
            str += key.ToString() + ":";
        }
        List<TextConfig> ret = new List<TextConfig>();
        foreach (KeyValuePair<string, TextConfig> kvp in msData) {
            if ((kvp.Key.ToString() + ":").StartsWith(str)) {
                ret.Add(kvp.Value);
            }
        }
        return ret;
    }
    public static Dictionary<string, TextConfig> Dic() {
        // The flag is raised before any row is added and never reset, so the language branch
        // chosen below stays for the rest of the run.
        if (msIsInit) { return msData; }
        msIsInit = true;
        
string language = IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language.ToString().ToLower();
// Only an exact lowercase match on "chinese" selects these rows. Every other language uses the
// English rows, which must keep the same key set so each lookup succeeds in both.
if(language == "chinese") {
TextConfig template = null;
template = new TextConfig();
template.key="p001_game";
template.text="莉比的房间";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p002_game";
template.text="配角换装";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p003_game";
template.text="制作项链";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p004_game";
template.text="制作戒指";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p005_game";
template.text="开心大合照";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p006_game";
template.text="泡泡大作战";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p007_game";
template.text="调皮的小恶魔";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p008_game";
template.text="贝拉的水疗馆";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p009_game";
template.text="甜品店";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p010_game";
template.text="美发沙龙";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p011_game";
template.text="制作薄饼";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p012_game";
template.text="制作南瓜饺子";
msData.Add(template.key, template);
template = new TextConfig();
template.key="contest_alter";
// This value holds two parts separated by '|', so splitting it on '|' yields two strings.
template.text="莉比公主每周之星！|快来参加莉比公主的每周之星评选赛吧！向我们展示你最美的莉比照片！是不是迫不及待了呢！";
msData.Add(template.key, template);
template = new TextConfig();
template.key="contest_email";
// This value holds three fields separated by '|' and ends with '|', so string.Split('|') yields
// those three fields plus an empty last element.
template.text="show@contest.example|莉比公主每周之星|我要参与莉比公主每周之星评选赛！!|";
msData.Add(template.key, template);
template = new TextConfig();
template.key="connect_failed";
template.text="请连接网络后免费解锁！";
msData.Add(template.key, template);
template = new TextConfig();
template.key="connect";
template.text="请连接网络后免费解锁！";
msData.Add(template.key, template);

} else {
TextConfig template = null;
template = new TextConfig();
template.key="p001_game";
template.text="Libby's Room";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p002_game";
template.text="Friends Room";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p003_game";
template.text="Necklace";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p004_game";
template.text="Ring";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p005_game";
template.text="Say Cheese";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p006_game";
template.text="Bubble Pop";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p007_game";
template.text="Naughty Little Monster";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p008_game";
template.text="Bella's Spa House";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p009_game";
template.text="Dessert Shop";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p010_game";
template.text="Hair Salon";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p011_game";
template.text="Pancake";
msData.Add(template.key, template);
template = new TextConfig();
template.key="p012_game";
template.text="Pumpkin Ravioli";
msData.Add(template.key, template);
template = new TextConfig();
template.key="contest_alter";
template.text="Hey~ come and take a photo for the royal friends.  Then share it with people all over the world.";
msData.Add(template.key, template);
template = new TextConfig();
template.key="contest_email";
// Same layout as the Chinese value: three fields separated by '|' and a trailing '|'.
template.text="show@contest.example|Submit for Princess Libby Show|Tell us your story about Princess Libby.|";
msData.Add(template.key, template);
template = new TextConfig();
template.key="connect_failed";
template.text="Connect network failed.";
msData.Add(template.key, template);
template = new TextConfig();
template.key="connect";
template.text="Please Connect network.";
msData.Add(template.key, template);

}
        return msData;
    }
    /// <summary>
    /// Tem("p009_game") returns the row with that key, and a missing key returns null. Calling it
    /// with no arguments throws, because keys[0] is read first.
    /// </summary>
    public static TextConfig Tem(params object[] keys) {
        Dic();//Ensure to initialize first
        StringBuilder str = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1) {
            for (int i = 1; i < keys.Length; i++) {
                str.Append(":").Append(keys[i].ToString());
            }
        }
        TextConfig ret;
        if (msData.TryGetValue(str.ToString(), out ret)) {
            return ret;
        }
        return null;
    }
    
    protected static Dictionary<string, TextConfig> msData = new Dictionary<string, TextConfig>();

    protected static bool msIsInit = false;

}
