/*
 * Provides display strings chosen by the language setting at first use, keyed by ids such as
 * "@1001" or the ':'-separated "survey:ageHint". Dic builds the shared table once. Lis and Tem
 * call Dic before reading, so the language in effect at the first lookup decides the text for the
 * rest of the run.
 */
using System.Collections.Generic;
using System.Text;
using TORVILOR;

public class StringsTemplate {
    public string key;
    public string text;
    
    public StringsTemplate() {
    }
    /// <summary>
    /// Lis("survey") builds the prefix "survey:", which "survey:ageHint:" starts with, so that row
    /// is returned while the "@" rows are not.
    /// </summary>
    public static List<StringsTemplate> Lis(params object[] keys) {
        Dic();//Ensure to initialize first
        string str = string.Empty;
        foreach (object key in keys) {
            str += key.ToString() + ":";
        }
        List<StringsTemplate> ret = new List<StringsTemplate>();
        foreach (KeyValuePair<string, StringsTemplate> kvp in msData) {
            if ((kvp.Key.ToString() + ":").StartsWith(str)) {
                ret.Add(kvp.Value);
            }
        }
        return ret;
    }
    public static Dictionary<string, StringsTemplate> Dic() {
        if (msIsInit) { return msData; }
        msIsInit = true;
        
// The language name is lowercased and compared to "chinese"; any other value falls through to the
// English rows. Both branches must add the same keys, or a lookup returns null in one language
// only.
string language = IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language.ToString().ToLower();
if(language == "chinese") {
StringsTemplate template = null;
template = new StringsTemplate();
template.key="@1001";
template.text="信息";
// Dictionary.Add throws on a repeated key, so each key may appear only once per branch.
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="@1002";
template.text="联系我们";
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="@1003";
template.text="关注我们";
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="@1004";
template.text="为我们点赞";
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="survey:ageHint";
template.text="请输入你的年龄";
msData.Add(template.key, template);

} else {
StringsTemplate template = null;
template = new StringsTemplate();
template.key="@1001";
template.text="Info";
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="@1002";
template.text="contact us";
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="@1003";
template.text="follow us";
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="@1004";
template.text="like us";
msData.Add(template.key, template);
template = new StringsTemplate();
template.key="survey:ageHint";
template.text="Please enter your age";
msData.Add(template.key, template);

}
        return msData;
    }
    /// <summary>
    /// Tem("survey", "ageHint") joins its arguments to "survey:ageHint" and returns that row; an
    /// unknown key returns null.
    /// </summary>
    public static StringsTemplate Tem(params object[] keys) {
        Dic();//Ensure to initialize first
        StringBuilder str = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1) {
            for (int i = 1; i < keys.Length; i++) {
                str.Append(":").Append(keys[i].ToString());
            }
        }
        StringsTemplate ret;
        if (msData.TryGetValue(str.ToString(), out ret)) {
            return ret;
        }
        return null;
    }
    
    protected static Dictionary<string, StringsTemplate> msData = new Dictionary<string, StringsTemplate>();

    protected static bool msIsInit = false;

}
