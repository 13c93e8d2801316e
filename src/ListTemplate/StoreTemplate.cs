/*
 * Holds a fixed, code-built table of store rows, each tying a lookup key to a purchase id and an
 * optional count-based free-unlock rule. Dic fills the shared static dictionary on its first call
 * and returns it afterwards. Lis and Tem call Dic first, so either can be the first access. Tem
 * joins its arguments into one exact key, while Lis turns them into a prefix bounded by ':' and
 * collects each matching row.
 */
using System.Collections.Generic;
using System.Text;

public class StoreTemplate {
    public string key;
    /// <summary>
    /// Several keys share one id, such as "gamepack" and p011 through p015, so going from an id
    /// back to a key can match more than one row.
    /// </summary>
    public string IapId;
    
    /// <summary>
    /// Empty when a row has no free-unlock rule; in the rows below it is non-empty exactly when
    /// GetFreeNeedCount is positive (18 for p011 to p015, 12 for desk3).
    /// </summary>
    public string GetFreeKey;

    public int GetFreeNeedCount;
    
    public StoreTemplate() {
    }
    /// <summary>
    /// Each argument gets a trailing ':' and each stored key is tested with one appended, so
    /// matches end at whole segments: Lis("p01") builds "p01:", which "p011:" does not start with,
    /// so p011 is left out. With no arguments the prefix is empty and every row is returned, in the
    /// dictionary's enumeration order.
    /// </summary>
    public static List<StoreTemplate> Lis(params object[] keys) {
        Dic();//Ensure to initialize first
        string str = string.Empty;
        foreach (object key in keys) {
            str += key.ToString() + ":";
        }
        List<StoreTemplate> ret = new List<StoreTemplate>();
        foreach (KeyValuePair<string, StoreTemplate> kvp in msData) {
            if ((kvp.Key.ToString() + ":").StartsWith(str)) {
                ret.Add(kvp.Value);
            }
        }
        return ret;
    }
    public static Dictionary<string, StoreTemplate> Dic() {
        // The flag is set before any row is added and never cleared, so the rows are built once
        // and later calls return this same dictionary instance rather than a copy.
        if (msIsInit) { return msData; }
        msIsInit = true;
StoreTemplate template = null;
template = new StoreTemplate();
template.key="full";
template.IapId="lb20180604pldessertgetall";
template.GetFreeKey=string.Empty;
template.GetFreeNeedCount=0;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="itempack";
template.IapId="lb20180604pldessertproppack";
template.GetFreeKey=string.Empty;
template.GetFreeNeedCount=0;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="noads";
template.IapId="lb20180604pldessertnoads";
template.GetFreeKey=string.Empty;
template.GetFreeNeedCount=0;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="dress";
template.IapId="lb20180604pldessertdresspack";
template.GetFreeKey=string.Empty;
template.GetFreeNeedCount=0;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="gamepack";
template.IapId="lb20180604pldessertsweetpack";
template.GetFreeKey=string.Empty;
template.GetFreeNeedCount=0;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="_unlockLibbyDress_";
template.IapId="lb20180604pldessertdresspack";
template.GetFreeKey=string.Empty;
template.GetFreeNeedCount=0;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="p011";
template.IapId="lb20180604pldessertsweetpack";
template.GetFreeKey="p011GetFreeCount";
template.GetFreeNeedCount=18;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="p012";
template.IapId="lb20180604pldessertsweetpack";
template.GetFreeKey="p012GetFreeCount";
template.GetFreeNeedCount=18;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="p013";
template.IapId="lb20180604pldessertsweetpack";
template.GetFreeKey="p013GetFreeCount";
template.GetFreeNeedCount=18;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="p014";
template.IapId="lb20180604pldessertsweetpack";
template.GetFreeKey="p014GetFreeCount";
template.GetFreeNeedCount=18;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="p015";
template.IapId="lb20180604pldessertsweetpack";
template.GetFreeKey="p015GetFreeCount";
template.GetFreeNeedCount=18;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="desk3";
template.IapId="lb20180604pldessertproppack";
template.GetFreeKey="desk3GetFreeCount";
template.GetFreeNeedCount=12;
msData.Add(template.key, template);
template = new StoreTemplate();
template.key="_unlockItem_";
template.IapId="lb20180604pldessertproppack";
template.GetFreeKey=string.Empty;
template.GetFreeNeedCount=0;
msData.Add(template.key, template);

        return msData;
    }
    /// <summary>
    /// Tem("p011") looks up "p011" and returns that row, and an unknown key gives null. Calling it
    /// with no arguments throws, because keys[0] is read unconditionally.
    /// </summary>
    public static StoreTemplate Tem(params object[] keys) {
        Dic();//Ensure to initialize first
        StringBuilder str = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1) {
            for (int i = 1; i < keys.Length; i++) {
                str.Append(":").Append(keys[i].ToString());
            }
        }
        StoreTemplate ret;
        if (msData.TryGetValue(str.ToString(), out ret)) {
            return ret;
        }
        return null;
    }
    
    protected static Dictionary<string, StoreTemplate> msData = new Dictionary<string, StoreTemplate>();

    protected static bool msIsInit = false;

}
