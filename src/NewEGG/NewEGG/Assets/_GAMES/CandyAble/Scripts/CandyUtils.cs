/*
 * Holds shared static helpers for the game's scenes: a cached letterbox origin, particle spawning,
 * random picks, PNG files in persistent storage, XML save and load, language-based sprite names
 * and NGUI label or touch helpers. Every member is static, so callers use the class name and only
 * the cached origin is kept between calls. The non-repeating random helpers share one HashSet that
 * the caller keeps, so successive calls with the same set draw distinct values until the range is
 * used up. The persistent texture helpers all build paths as persistentDataPath/name.png, so a
 * name saved by one helper is found by the others.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using TORVILOR;
using UnityEngine;

/// <summary>
/// 主要拿來放在自訂工具類別的常用靜態檔
/// </summary>
public class CandyUtils : MonoBehaviour
{
    public enum LockType
    {
        NONE,
        GETFREE,
        IAP
    };

    /// <summary>
    /// Cache for getOrigin; Vector3.zero means it has not been computed yet.
    /// </summary>
    private static Vector3 origin = Vector3.zero;

    /// <summary>
    /// Fits the 1363x768 design onto the screen with the larger scale factor and returns half the
    /// design area left off screen, divided by 100. Example: a 2048x1536 screen gives scales 1.50
    /// and 2, so 2 is used; x = (1363 - 1024) / 2 = 169.5 and y = 0, giving (1.695, 0, 0).
    /// </summary>
    public static Vector3 getOrigin()
    {
        // A screen matching the design ratio yields zero, so the value is recomputed on each call
        // in that case.
        if (origin == Vector3.zero)
        {
            //取的origin作為基準
            float scaleWidth = Screen.width / 1363f;
            float scaleHeight = Screen.height / 768f;
            scaleWidth = scaleHeight = Mathf.Max(scaleWidth, scaleHeight);
            origin = new Vector3((1363f - Screen.width / scaleWidth) / 2, (768f - Screen.height / scaleHeight) / 2, 0) / 100;
        }

        return origin;
    }

    /// <summary>
    /// A negative destroyDelay leaves the instance alive; zero or more schedules its destruction
    /// after that many seconds.
    /// </summary>
    public static ParticleSystem ShowParticles(string name, GameObject parent, float destroyDelay = -1, bool isSoundEffect = false)
    {
        ParticleSystem prefEffect;

        prefEffect = WJUtils.InstantiatePrefab(name).GetComponent<ParticleSystem>();

        if (parent != null)
        {
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent.
            prefEffect.transform.SetParent(parent.transform, false);
        }

        if (destroyDelay >= 0)
        {
            Destroy(prefEffect.gameObject, destroyDelay);
        }

        if (isSoundEffect)
        {
            // Uses the text after the last '/', so a name like "Effects/Spark" plays
            // "Effect:Spark"; a name without '/' is used whole.
            string sfxName = name.Substring(name.LastIndexOf('/') + 1);
            Common.PlaySoundEffect("Effect:" + sfxName);
        }

        return prefEffect;
    }

     
    public static LockType GetLockType(string key)
    {
        LockType rst = LockType.NONE;
        return rst;
    }


    public static bool CheckItemLock(GameObject go)
    {
        return false;
    }

	/// <summary>
	/// 隨機取出list中的一個
	/// </summary>
  	/// <typeparam name="T"></typeparam>
	/// <param name="list"></param>
	/// <returns></returns>
	public static T RandomList<T>(List<T> list)
	{
		// An empty list returns default(T) instead of throwing.
		if (list.Count == 0)
			return default(T);

		// RandomInt includes its upper bound, so Count - 1 is the last valid index.
		int randomIndex = CandyUtils.RandomInt(0, list.Count -1);
		T value = list[randomIndex];

		return value;
	}

	/// <summary>
	/// 隨機取出list中的一個(但是不會有重複)
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="list"></param>
	/// <param name="set">限制是否被選取過,需輸入被指定的值</param>
	/// <returns></returns>
	public static T RandomListNotRepeat<T>(List<T> list, HashSet<int> set) {
		// The set records indices already picked, not values, so the caller must pass the same set
		// for the same list across calls.
		if (list.Count == 0)
			return default(T);

		int randomIndex = CandyUtils.RandomIntNotRepeat(0, list.Count - 1, set);
		T value = list[randomIndex];

		return value;
	}

    /// <summary>
    /// 取回隨機正負收值
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int RandomIntOPP(int min, int max)
    {
        // Coin flip for the sign; a range that includes zero can still return 0.
        int opp = CandyUtils.RandomInt(0, 1);
        if (opp > 0)
        {
            return CandyUtils.RandomInt(min, max);
        }
        else
        {
            return -CandyUtils.RandomInt(min, max);
        }
    }

    /// <summary>
    /// 判斷被指定數值是否存在在此集合
    /// </summary>
    /// <param name="set"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    private static bool IsExit(HashSet<int> set, int value)
    {
        // Adds the value when it is missing, so each check also marks the value as used.
        if (!set.Contains(value))
        {
            set.Add(value);
            return false;
        }
        else
        {
            return true;
        }
    }

	/// <summary>
	/// 輸入前後兩個數值，並且返回一個在其數值中產生的隨機值，但是每次都不重複。
	/// </summary>
	/// <param name="min"></param>
	/// <param name="max"></param>
	/// <param name="set"></param>
	/// <returns></returns>
	public static int RandomIntNotRepeat(int min, int max, HashSet<int> set)
	{
		// Counts the values in the range whichever bound is larger, e.g. 1..3 gives 3.
		int total = Mathf.Max(min, max) - Mathf.Min(min, max) + 1;
		// Once every value has been handed out the set is emptied and a new round begins.
		if (total == set.Count)
		{
			set.Clear();
		}

        int result = CandyUtils.RandomInt(min, max);

        // Redraws until an unused value appears. Example: range 1..3 with set {1, 3} keeps drawing
        // until 2, and the set becomes {1, 2, 3}.
        while (IsExit(set, result))
        {
            result = CandyUtils.RandomInt(min, max);
        }

        return result;
	}

	/// <summary>
	/// 輸入最小和最大值，每次返回顯示的數值皆會不重複，。最常用的情境是需要隨機播放不重複的音效，效果相當不錯
	/// </summary>
	/// <param name="min"></param>
	/// <param name="max"></param>
	/// <returns></returns>
	public static HashSet<int> RandomIntNotRepeat(int min, int max) {
		// Returns a set holding each value of the range once, added in random draw order.
		HashSet<int> set = new HashSet<int>();
		int total = Mathf.Max(min, max) - Mathf.Min(min, max) + 1;
		for (int i = 0; i < total; i++)
		{
			// The set never fills before the last pass, so no clear happens while the set is being
			// built.
			int rst = RandomIntNotRepeat(min, max, set);
			// IsExit has already added rst, so this Add leaves the set unchanged.
			set.Add(rst);
		}

		return set;
	}

	public static bool Hit()
	{
		// Returns true for half the draws on average.
		int value = CandyUtils.RandomInt(0, 1);
		if (value == 1)
		{
			return true;
		}

		return false;
	}

	public static int RandomInt(int min, int max)
	{
		// A new generator is seeded from cryptographic bytes on each call, so calls made very
		// close together still get different seeds.
		var rnd = new System.Random(GetRandomSeed());
		// Next excludes its upper bound, so max + 1 makes max itself possible.
		return rnd.Next(min, max + 1);
	}

    public static void Reshuffle<T>(List<T> listtemp)
    {
        System.Random rand = new System.Random();
        //亂數打亂
        int RandomIndex;
        T temp;
        // Shuffles in place: each pass swaps a random element from the not yet fixed front part
        // into the last unfixed slot. An empty list is left as it is.
        for (int i = 0; i < listtemp.Count; i++)
        {
            RandomIndex = rand.Next(0, (int)(listtemp.Count - i));
            temp = listtemp[RandomIndex];
            listtemp[RandomIndex] = listtemp[listtemp.Count - 1 - i];
            listtemp[listtemp.Count - 1 - i] = temp;
        }
    }

    private static int GetRandomSeed()
    {
        byte[] bytes = new byte[4];
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        // Any 32-bit value can result, including negative ones.
        return System.BitConverter.ToInt32(bytes, 0);
    }

    public static void CancelCurrentTouch()
    {
        UICamera.current.ProcessTouch(true, true);
    }

    public static void EndCurrentTouch()
    {
        UICamera.current.ProcessTouch(false, true);
    }

    public static bool SaveTexture(Texture2D texture, string toFileNameFullPath)
    {
        if (texture != null)
        {
            // Writes PNG bytes and replaces any file already at that path.
            File.WriteAllBytes(toFileNameFullPath, texture.EncodeToPNG());
            return true;
        }
        return false;
    }

    public static Texture2D GetTexture(string toFileNameFullPath)
    {
        if (File.Exists(toFileNameFullPath))
        {
            byte[] bytes = File.ReadAllBytes(toFileNameFullPath);
            // The 2x2 size is only a start value; LoadImage resizes the texture to the image it
            // decodes.
            Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            texture.LoadImage(bytes);
            return texture;
        }
        return null;
    }

    public static bool RemoveTexture(string toFileNameFullPath)
    {
        if (File.Exists(toFileNameFullPath))
        {
            File.Delete(toFileNameFullPath);
            return true;
        }
        return false;
    }

    public static bool RenameTexture(string fromFileNameFullPath, string toFileNameFullPath)
    {
        if (File.Exists(fromFileNameFullPath))
        {
            // File.Move throws if the destination already exists.
            File.Move(fromFileNameFullPath, toFileNameFullPath);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 將Texture2D轉換成Sprite
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Sprite GetSprite(string name)
    {
        Texture2D tex2d = GetTextureFrom(name);
        // Returns null when no PNG with that name exists in persistent storage.
        if (!tex2d)
            return null;
        // Covers the whole texture with the pivot at its center.
        Sprite sprite = Sprite.Create(tex2d, new Rect(0f, 0f, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
        return sprite;
    }

#region Register

    /// <summary>
    /// 獲取截取图片路径
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool SaveTextureToPersistent(ref Texture2D texture, string name)
    {
        // The texture is only read here; the ref argument is not reassigned.
        return SaveTexture(texture, Application.persistentDataPath + "/" + name + ".png");
    }

    /// <summary>
    /// 根据图片名称获取Texture2D对象
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Texture2D GetTextureFrom(string name)
    {
        return GetTexture(Application.persistentDataPath + "/" + name + ".png");
    }

    /// <summary>
    /// 移除截图
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool RemoveTextureToPersistent(string name)
    {
        return RemoveTexture(Application.persistentDataPath + "/" + name + ".png");
    }

    /// <summary>
    /// 更改截图名字
    /// </summary>
    /// <param name="fromName"></param>
    /// <param name="toName"></param>
    /// <returns></returns>
    public static bool RenameTexturePersistent(string fromName, string toName)
    {
        string fromPath = Application.persistentDataPath + "/" + fromName + ".png";
        string toPath = Application.persistentDataPath + "/" + toName + ".png";
        return RenameTexture(fromPath, toPath);
    }
    #endregion

    #region Xml
    /// <summary>
    /// 保存数据到xml
    /// </summary>
    /// <param name="filePath">不含后缀的</param>
    /// <param name="sourceObj"></param>
    public static void SaveToXml(string filePath, object sourceObj)
    {
        string tmp = Application.persistentDataPath + "/" + filePath + ".xml";
        print(tmp);
        // A null object writes no file.
        if (!string.IsNullOrEmpty(tmp) && sourceObj != null)
        {
            using (StreamWriter sw = new StreamWriter(tmp))
            {
                // The serializer is built from the runtime type, so LoadFromXml must be given the
                // same type to read the file back.
                XmlSerializer xmlSerializer = new XmlSerializer(sourceObj.GetType());
                xmlSerializer.Serialize(sw, sourceObj);
            }
        }
    }

    /// <summary>
    /// 读取xml
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static object LoadFromXml(string filePath, System.Type type)
    {
        string tmp = Application.persistentDataPath + "/" + filePath + ".xml";
        object obj = null;
        // Returns null when the file is missing; callers cast the result to the type they passed.
        if (File.Exists(tmp))
        {
            using (StreamReader sr = new StreamReader(tmp))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are ignored and no resolver is set, so external entities in the file are
                // not fetched.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader xmlReader = XmlReader.Create(sr, settings))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(type);
                    obj = xmlSerializer.Deserialize(xmlReader);
                }
            }
        }
        return obj;
    }
    #endregion


    /// <summary>
    /// 序列化对象成xml格式string
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string Serializer(object obj)
    {
        MemoryStream memStream = new MemoryStream();
        XmlSerializer serializer = new XmlSerializer(obj.GetType());
        serializer.Serialize(memStream, obj);
        // Rewinds so the reader starts at the beginning of the serialized bytes.
        memStream.Position = 0;
        StreamReader reader = new StreamReader(memStream);
        string xml = reader.ReadToEnd();
        reader.Dispose();
        memStream.Dispose();
        return xml;
    }

     /// <summary>
    /// 判断是否为中文
    /// </summary>
    /// <returns></returns>
    public static bool IsChinese()
    {
        // Compares the lowercase name of the configured language with "chinese".
        if (SettingReader.ScriptableObject.Language.ToString().ToLower() == "chinese")
            return true;

        return false;
    }

    /// <summary>
    /// 獲取根據語系處理過的圖片名
    /// </summary>
    /// <param name="spriteNameNormal"></param>
    /// <returns></returns>
    public static string GetSpriteNameByLang(string spriteNameNormal)
    {
        // Adds or removes the "_cn" suffix to match the language, so calling it twice gives the
        // same result. Example: "btn" becomes "btn_cn" in Chinese, and "btn_cn" becomes "btn"
        // otherwise.
        if (IsChinese())
        {
            if (!spriteNameNormal.EndsWith("_cn", System.StringComparison.Ordinal))
            {
                return spriteNameNormal + "_cn";
            }
            else
            {
                return spriteNameNormal;
            }
        }

        if (spriteNameNormal.EndsWith("_cn", System.StringComparison.Ordinal))
        {
            return spriteNameNormal.Replace("_cn", string.Empty);
        }
        else
        {
            return spriteNameNormal;
        }
    }


    /// <summary>
    /// 改變圖片依語系
    /// </summary>
    /// <param name="gameObject"></param>
    public static void SetSpriteNameByLang(GameObject gameObject)
    {
        if (gameObject == null)
            return;

        // Only a UISprite on the object itself is changed, not on its children.
        var sprite = gameObject.GetComponent<UISprite>();
        if (sprite)
        {
            sprite.spriteName = GetSpriteNameByLang(sprite.spriteName);
        }
    }

	/// <summary>
	/// 自动设置label
	/// </summary>
	/// <param name="go"></param>
	public static void AutoSetLabel(GameObject go)
	{
		// Passing true includes inactive children.
		UILabel[] labelArray = go.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel one in labelArray)
		{
            // Only labels whose name starts with "@" are filled; the full name, "@" included, is
            // the lookup key.
            if (one.name.StartsWith("@"))
            {
			    one.text = StringsTemplate.Tem(one.name).text;
            }
		}
	}

    /// <summary>
    /// ResetTransform
    /// </summary>
    /// <param name="go"></param>
    public static void ResetTransform(GameObject go)
    {
        // Sets the local scale, rotation and position back to identity relative to the parent.
        var tf = go.transform;
        tf.localScale = Vector3.one;
        tf.localRotation = Quaternion.identity;
        tf.localPosition = Vector3.zero;
    }


    public static void SetCameraRect()
    {
    }

    /// <summary>
    /// 捕捉螢幕時，去除比例不同所造成的過多圖片
    /// </summary>
    /// <param name="texture"></param>
    public static void ClipCaptureTexture(ref Texture2D texture)
    {
        var rect = Camera.main.rect;

        // A full-width viewport needs no clipping, so the texture is kept.
        if (rect.width != 1)
        {

            // Keeps only the camera's horizontal strip. Example: viewport x 0.1 and width 0.8 on a
            // 1000x600 screen gives (100, 0, 800, 600).
            var texRect = new Rect(Screen.width * rect.x, 0, Screen.width * rect.width, Screen.height);

            // Replaces the caller's texture through the ref parameter with a new capture of that
            // strip.
            texture = WJUtils.ClipCaptureScreenTexture((int)texRect.x, (int)texRect.y, (int)texRect.width, (int)texRect.height);
        }
    }
 }
