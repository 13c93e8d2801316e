/*
 * Static helpers for Unity UI work: name-based lookups in a Transform hierarchy, hit tests against
 * UIWidget bounds and UISprite alpha, sprite swapping, number extraction from strings, random
 * sampling from a list, and RenderTexture readback with a transparency ratio. The hierarchy
 * searches come in two forms: one-level loops, and public wrappers that create a list and hand it
 * to a private recursive overload, which appends matches depth-first. The class holds no state, so
 * its methods can be called in any order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class HfUtils {

    #region 子物体查找
    /// <summary>
    /// 获取下一级所有孩子
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static List<Transform> GetChildren(Transform parent) {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild(i);
            children.Add(child);
        }
        return children;
    }

    /// <summary>
    /// 根据名称在下一级中获取单个子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform GetChildByName(Transform parent, string name) {
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild(i);
            if (child.name == name) {
                return child;
            } 
        }
        return null;
    }

    /// <summary>
    /// 根据名称在多级中获取单个子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform GetChildByNameRecursion(Transform parent, string name) {
        Transform root = parent;
        // Depth-first pre-order: a child's whole subtree is searched before its next sibling, so
        // the first match in that order wins, and parent itself is never compared.
        for (int i = 0; i < root.childCount; i++) {
            Transform child = root.GetChild(i);
            if (child.name == name) {
                return child;
            } else {
                Transform rnt = GetChildByNameRecursion(child, name);
                if (rnt != null) {
                    return rnt;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 根据名称在多级中获取多个子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static List<Transform> GetChildrenByNameRecursion(Transform parent, string name) {
        List<Transform> children = new List<Transform>();
        GetChildrenByNameRecursion(parent, name, ref children);
        return children;
    }
    /// <summary>
    /// Every level appends to the one list made by the wrapper, so a match is added before its own
    /// descendants and the result follows depth-first pre-order.
    /// </summary>
    private static void GetChildrenByNameRecursion(Transform parent, string name, ref List<Transform> children) {
        Transform root = parent;
        for (int i = 0; i < root.childCount; i++) {
            Transform child = root.GetChild(i);
            if (child.name == name) {
                children.Add(child);
            }
            GetChildrenByNameRecursion(child, name, ref children);
        }
    }

    /// <summary>
    /// 根据包含的字符串在下一级中获取多个子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="containsString"></param>
    /// <returns></returns>
    public static List<Transform> GetChildrenByNameContains(Transform parent, string containsString) {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild(i);
            // string.Contains is case-sensitive, and an empty containsString matches every child.
            if (child.name.Contains(containsString)) {
                children.Add(child);
            }
        }
        return children;
    }

    /// <summary>
    /// 根据包含的字符串在多级中获取多个子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="containsString"></param>
    /// <returns></returns>
    public static List<Transform> GetChildrenByNameContainsRecursion(Transform parent, string containsString) {
        List<Transform> children = new List<Transform>();
        GetChildrenByNameContainsRecursion(parent, containsString, ref children);
        return children;
    }
    private static void GetChildrenByNameContainsRecursion(Transform parent, string containsString, ref List<Transform> children) {
        Transform root = parent;
        for (int i = 0; i < root.childCount; i++) {
            Transform child = root.GetChild(i);
            if (child.name.Contains(containsString)) {
                children.Add(child);
            }
            GetChildrenByNameContainsRecursion(child, containsString, ref children);
        }
    }

    /// <summary>
    /// 根据开头的字符串在下一级中获取多个子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="startName"></param>
    /// <returns></returns>
    public static List<Transform> GetChildrenByNameStartsWith(Transform parent, string startName) {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild(i);
            // An empty startName makes StartsWith true for every child.
            if (child.name.StartsWith(startName)) {
                children.Add(child);
            }
        }
        return children;
    }

    /// <summary>
    /// 根据开头的字符串在多级中获取多个子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="startName"></param>
    /// <returns></returns>
    public static List<Transform> GetChildrenByNameStartsWithRecursion(Transform parent, string startName) {
        List<Transform> children = new List<Transform>();
        GetChildrenByNameStartsWithRecursion(parent, startName, ref children);
        return children;
    }
    private static void GetChildrenByNameStartsWithRecursion(Transform parent, string startName, ref List<Transform> children) {
        Transform root = parent;
        for (int i = 0; i < root.childCount; i++) {
            Transform child = root.GetChild(i);
            if (child.name.StartsWith(startName)) {
                children.Add(child);
            }
            GetChildrenByNameStartsWithRecursion(child, startName, ref children);
        }
    }
    #endregion

    #region UI碰撞检测
    /// <summary>
    /// The point is moved into the widget's local space and checked against GetSides, read here as
    /// 0 = left, 1 = top, 2 = right, 3 = bottom; edges count as inside, and a target without a
    /// UIWidget gives false.
    /// </summary>
    public static bool IsPointInUIWidght(GameObject target, Vector3 worldPosition) {
        UIWidget widget = target.GetComponent<UIWidget>();
        if (widget) {
            Vector3[] sides = widget.GetSides(widget.transform);
            Vector3 pos = widget.transform.InverseTransformPoint(worldPosition);
            if (pos.x >= sides[0].x && pos.x <= sides[2].x && pos.y >= sides[3].y && pos.y <= sides[1].y) {
                return true;
            }
        }
        return false;
    }
    public static bool IsPointInUIWidghtRecursion(GameObject target, Vector3 worldPosition) {
        if (IsPointInUIWidght(target, worldPosition)) {
            return true;
        } else {
            Transform parent = target.transform;
            // GetComponentsInChildren also returns the target's own Transform, so it is skipped
            // below; recursing on it would repeat this call endlessly.
            Transform[] children = parent.GetComponentsInChildren<Transform>();
            foreach (Transform child in children) {
                if (child != parent) {
                    if (IsPointInUIWidghtRecursion(child.gameObject, worldPosition)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检测点击处是否透明
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="worldPosition"></param>
    /// <returns>是则为true</returns>
    public static bool IsUISpriteTransparentAtPoint(UISprite sprite, Vector3 worldPosition) {
        Vector3[] sides = sprite.GetSides(sprite.transform);
        UISpriteData atlasSprite = sprite.GetAtlasSprite();
        Vector3 pos = sprite.transform.InverseTransformPoint(worldPosition);// 点的位置
        // Integer division, so the scale factor is truncated: a 200-wide sprite over a 100-wide
        // atlas cell gives 2, a 150-wide one gives 1. An atlas cell width or height of zero throws
        // DivideByZeroException.
        int multiple_w = sprite.width / atlasSprite.width;
        int multiple_h = sprite.height / atlasSprite.height;
        // 两者范围一致，说明图片没有被内补，可以直接接触判断像素表中的数据
        if (pos.x >= sides[0].x + atlasSprite.paddingLeft * multiple_w &&
            pos.x <= sides[2].x - atlasSprite.paddingRight * multiple_w &&
            pos.y >= sides[3].y + atlasSprite.paddingBottom * multiple_h &&
            pos.y <= (sides[1].y - atlasSprite.paddingTop * multiple_h)) {
            // 换算后的图片内实际坐标
            int pos_x = (int)((pos.x - (sides[0].x + atlasSprite.paddingLeft * multiple_w)) / (sprite.width - atlasSprite.paddingLeft * multiple_w - atlasSprite.paddingRight * multiple_w) * atlasSprite.width);
            // Measured downward from the padded top edge, hence the factor of -1, then scaled to
            // the cell height the same way as x.
            int pos_y = (int)((pos.y - (sides[1].y - atlasSprite.paddingTop * multiple_h)) * -1 / (sprite.height - atlasSprite.paddingTop * multiple_h - atlasSprite.paddingBottom * multiple_h) * atlasSprite.height);

            // 获取位置像素
            Texture2D tex = sprite.mainTexture as Texture2D;
            // The code treats atlasSprite.y as counted from the texture's top, while GetPixel
            // counts from the bottom, so the row is flipped with tex.height. Alpha below 0.1
            // counts as transparent.
            if (tex.GetPixel(atlasSprite.x + pos_x, tex.height - (atlasSprite.y + pos_y)).a < 0.1f) {
                return true;
            }
        } else {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// 切换UISprite图片
    /// </summary>
    /// <param name="target"></param>
    /// <param name="newSpriteName"></param>
    /// <param name="isKeepCurrentScale">是否保持当前的大小，默认为是</param>
    public static void ChangeUISprite(UISprite target, string newSpriteName, UIAtlas newAtlas = null, bool isKeepCurrentScale = true) {
        // A null atlas leaves the sprite on its current atlas, so newSpriteName must exist there.
        if (newAtlas != null) {
            target.atlas = newAtlas;
        }
        target.spriteName = newSpriteName;
        if (isKeepCurrentScale) {
            // MakePixelPerfect resets the widget to the sprite's native size; the saved localScale
            // is written back afterwards, so only that scale survives the call.
            Vector3 currentScale = target.transform.localScale;
            target.MakePixelPerfect();
            target.transform.localScale = currentScale;
        } else {
            target.MakePixelPerfect();
        }
    }

    public static decimal GetNumberDecimalFromString(string str) {
        decimal number = 0;
        if (str != null && str != string.Empty) {
            // The negated class keeps only digits and dots, so letters and any sign are removed:
            // "-12.5kg" becomes "12.5" and the result is never negative.
            str = Regex.Replace(str, @"[^\d.\d]", "");
            // Rejects strings with more than one dot, such as "1.2.3", leaving number at 0. A lone
            // "." passes here but fails TryParse, which also leaves 0.
            if (Regex.IsMatch(str, @"^[+-]?\d*[.]?\d*$")) {
                decimal.TryParse(str, out number);
            }
        }
        return number;
    }
    public static int GetNumberIntFromString(string str) {
        int number = 0;
        if (str != null && str != string.Empty) {
            str = Regex.Replace(str, @"[^\d.\d]", "");
            if (Regex.IsMatch(str, @"^[+-]?\d*[.]?\d*$")) {
                // Only the part before the first dot is parsed, so "12.9" gives 12, truncated
                // rather than rounded. Values above int.MaxValue make TryParse fail and return 0.
                int.TryParse(str.Split('.')[0], out number);
            }
        }
        return number;
    }

    /// <summary>
    /// 从列表中随机挑选固定数量并组成新列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="originalList"></param>
    /// <param name="amount"></param>
    /// <returns></returns>
    public static List<T> GetRandomListFromList<T>(List<T> originalList, int amount) {
        List<T> randomList = new List<T>();
        GetRandomListFromList(originalList, ref randomList, amount);
        return randomList;
    }
    /// <summary>
    /// Each call copies the list, takes one random element, removes it from the copy and recurses,
    /// so no position is picked twice. At least one element is always taken, even when amount is 0
    /// or less. An empty list, or an amount larger than the list, ends in list[0] on an empty list,
    /// which throws ArgumentOutOfRangeException.
    /// </summary>
    private static void GetRandomListFromList<T>(List<T> originalList, ref List<T> randomList, int amount) {
        List<T> list = new List<T>(originalList);
        // Random.Range with int arguments excludes the maximum, so index stays within the list.
        int index = Random.Range(0, list.Count);
        randomList.Add(list[index]);
        if (randomList.Count < amount) {
            list.RemoveAt(index);
            GetRandomListFromList(list, ref randomList, amount);
        }
    }

    /// <summary>
    /// 获取RenderTexture的Texture2D格式
    /// </summary>
    /// <param name="rt"></param>
    /// <returns></returns>
    public static Texture2D GetTexture2DFromRenderTexture(RenderTexture rt) {
        // The new Texture2D is not destroyed here; the caller owns it and should release it when
        // done.
        Texture2D tex = new Texture2D(rt.width, rt.height);
        // ReadPixels reads from whichever RenderTexture is active, so rt is made active for the
        // read and the previous target is restored after.
        RenderTexture usingRenderTexture = RenderTexture.active;
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);    // NOTE:ReadPixelds is quite heavy process.
        RenderTexture.active = usingRenderTexture;
        return tex;
    }

    public static float GetTransparentPixelRatioFromTexture2D(Texture2D tex) {
        Color[] pixels = tex.GetPixels();
        // The result is the share of pixels with alpha exactly 0, from 0 to 1: 1024 such pixels in
        // a 64x64 texture give 0.25. A zero-sized texture gives 0/0, which is NaN for float.
        int total = tex.width * tex.height;
        int transparent = 0;
        for (int i = 0; i < pixels.Length; i++) {
            if (pixels[i].a.Equals(0)) {
                transparent++;
            }
        }
        return (float)transparent / total;
    }
}
