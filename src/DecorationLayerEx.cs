/*
 * Manages a layer of sticker-style decorations that players place, drag, rotate, scale and delete
 * on top of one or more target areas. A static create overload instantiates the DecorationLayer
 * prefab and runs a matching init, which binds each area to a "decolayerN" content widget. An area
 * is defined either by a mask sprite, where placement needs an opaque pixel, or by a plain size,
 * where placement needs a point inside the rectangle. addDecoration picks a valid spot, creates
 * the sprite under "decolayer" and wires its touch events. The touch handlers and the rotate/scale
 * box re-check validity when a drag ends and delete decorations that land outside every usable
 * area.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorationLayerEx:MonoBehaviour
{
    /// <summary>
    /// True when areas are plain rectangles sized by contentSize; false when they are mask sprites
    /// tested per pixel. This choice decides which branch isAddDecorationEnable takes.
    /// </summary>
    private bool m_dragInSelf;
    private bool m_rotateAble;
    private bool m_zoomAble;
    /// <summary>
    /// m_contentLayer, m_MaskNode, mSaveWidth, mSaveHeight and m_isCanUseLayer are parallel lists,
    /// so index i refers to the same area in each. m_MaskNode stays empty in rectangle mode.
    /// </summary>
    private List<UIWidget> m_contentLayer = new List<UIWidget>();
    /// <summary>
    /// Optional placement validator, given the world position, an atlas path or name, and a sprite
    /// name. When set, addDecoration and the drag-end checks call it instead of
    /// isAddDecorationEnable. Explicit positions passed to addDecoration still use
    /// isAddDecorationEnable.
    /// </summary>
    private ED_3Param_Return<bool, Vector3,string,string> m_addCallBack;
    private List<GameObject> m_decorations = new List<GameObject>();
    /// <summary>
    /// A single cap shared by every category, because getMaxDecosCount ignores its argument.
    /// </summary>
    private int m_maxDecosCount = 100;
    private Vector3 m_touchBeginPos;
    /// <summary>
    /// The decoration currently being dragged. While it is set, decoTouchBegan ignores touches on
    /// other decorations.
    /// </summary>
    private GameObject m_curDecoration;
    private List<GameObject> m_MaskNode = new List<GameObject>();
    private List<int> mSaveWidth = new List<int>();
    private List<int> mSaveHeight = new List<int>();
    private List<bool> m_isCanUseLayer = new List<bool>();
    private string m_decoCategory = string.Empty;

    private GameObject _decolayer;
    private ED_Void m_deleteAllDecoCallBack;

    /// <summary>
    /// An empty category is replaced with this value before it is stored on the sprite under the
    /// user-data key "KEY".
    /// </summary>
    private static string kCommonCategory = "common_category";
    
    
    public void setDeleteAllDecoCallBack(ED_Void callback = null)
    {
        m_deleteAllDecoCallBack = callback;
    }

    /// <summary>
    /// The prefab is active when created, so Unity runs Awake inside AddComponent, before init. The
    /// finger hint's Spine skeleton therefore starts fully transparent.
    /// </summary>
    private void Awake()
    {
        GameObject panel = WJUtils.FindGameObjectByName(gameObject, "Panel");
        GameObject fingerNode = WJUtils.FindGameObjectByName(panel, "fingersk");
        if (fingerNode != null)
        {
            Spine.Unity.SkeletonAnimation skeletonAnim = fingerNode.GetComponent<Spine.Unity.SkeletonAnimation>();
            skeletonAnim.skeleton.a = 0f;
        }
    }

    /// <summary>
    /// Each create overload instantiates the prefab under parent, attaches this component and
    /// returns it only if init succeeds. The shown init overloads all return true.
    /// </summary>
    public static DecorationLayerEx create(Transform parent, GameObject maskNode, Vector3 maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
        var go = WJUtils.InstantiatePrefab("prefab/DecorationLayer", parent.gameObject);
        var decoLayer = go.AddComponent<DecorationLayerEx>();
        if (decoLayer != null && decoLayer.init(parent, maskNode, maskNodeWorldPos, decoRotateAble, decoZoomAble))
            return decoLayer;
        return null;
    }
    public static  DecorationLayerEx create(Transform parent, List<GameObject> maskNodeList, List<Vector3> maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
        GameObject go = WJUtils.InstantiatePrefab("prefab/DecorationLayer", parent.gameObject);
        DecorationLayerEx decoLayer = go.AddComponent<DecorationLayerEx>();
        if (decoLayer != null && decoLayer.init(parent, maskNodeList, maskNodeWorldPos, decoRotateAble, decoZoomAble))
            return decoLayer;
        return null;
    }

    public static DecorationLayerEx create(Transform parent, Vector2 contentSize, Vector3 maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
        var go = WJUtils.InstantiatePrefab("prefab/DecorationLayer", parent.gameObject);
        var decoLayer = go.AddComponent<DecorationLayerEx>();
        if (decoLayer != null && decoLayer.init(parent, contentSize, maskNodeWorldPos, decoRotateAble, decoZoomAble))
            return decoLayer;
        return null;
    }

    public static DecorationLayerEx create(Transform parent, List<Vector2> contentSize, List<Vector3>maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
        GameObject go = WJUtils.InstantiatePrefab("prefab/DecorationLayer", parent.gameObject);
        DecorationLayerEx decoLayer = go.AddComponent<DecorationLayerEx>();
        if (decoLayer != null && decoLayer.init(parent, contentSize, maskNodeWorldPos, decoRotateAble, decoZoomAble))
            return decoLayer;
        return null;
    }

    /// <summary>
    /// Mask mode. Mask i is bound to the child named "decolayer" + (i+1), so the prefab needs at
    /// least as many such children as there are masks. maskNodeWorldPos must have at least as many
    /// entries as maskNode.
    /// </summary>
    protected bool init(Transform parent, List<GameObject> maskNode, List<Vector3> maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
        m_dragInSelf = false;
        m_rotateAble = decoRotateAble;
        m_zoomAble = decoZoomAble;
        _decolayer = WJUtils.FindGameObjectByName(gameObject, "decolayer");
        for(int i = 0; i < maskNode.Count; i++)
        {
            UISprite baseMaskNode = maskNode[i].GetComponent<UISprite>();

            m_MaskNode.Add(maskNode[i]);
            // The saved sizes are the sprite's unscaled width and height. The content widget below
            // is given the scaled size instead.
            mSaveWidth.Add(m_MaskNode[i].GetComponent<UISprite>().width);
            mSaveHeight.Add(m_MaskNode[i].GetComponent<UISprite>().height);
            m_contentLayer.Add(WJUtils.FindComponent<UIWidget>(gameObject, "decolayer" + (i + 1).ToString()));
            m_contentLayer[i].transform.position = maskNodeWorldPos[i];
            // The size is scaled by the absolute local scale, so mirrored masks still give a
            // positive size. For example, a width of 300 with scale.x = -0.5 becomes 150.
            m_contentLayer[i].width = (int)(m_MaskNode[i].GetComponent<UISprite>().width * Mathf.Abs(m_MaskNode[i].transform.localScale.x));
            m_contentLayer[i].height = (int)(m_MaskNode[i].GetComponent<UISprite>().height * Mathf.Abs(m_MaskNode[i].transform.localScale.y));
 
            m_isCanUseLayer.Add(true);
        }
        return true;
    }
    //设置对应坐标下 是否允许铺放贴花
    public void updateCanUselayer(int index, bool isCanUse)
    {
        // Indexes the parallel lists directly, so index must be within the number of areas. A
        // disabled area is skipped by random placement and rejected by the validity checks.
        m_isCanUseLayer[index] = isCanUse;
    }

    /// <summary>
    /// Wraps the single mask and position in one-element lists and delegates to the list overload.
    /// </summary>
    protected bool init(Transform parent, GameObject maskNode, Vector3 maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
        m_dragInSelf = false;
        m_rotateAble = decoRotateAble;
        m_zoomAble = decoZoomAble;
        List<GameObject> NodeList = new List<GameObject>();
        NodeList.Add(maskNode);
        List<Vector3> MaskPosList = new List<Vector3>();
        MaskPosList.Add(maskNodeWorldPos);
        return init(parent, NodeList, MaskPosList, decoRotateAble, decoZoomAble);
    }
    /// <summary>
    /// Rectangle mode. No mask nodes are recorded, so getRandomMaskNode returns null and
    /// addDecoration falls back to getRandomContentLayer.
    /// </summary>
    protected bool init(Transform parent, List<Vector2> contentSize, List<Vector3> maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
  
        m_rotateAble = decoRotateAble;
        m_zoomAble = decoZoomAble;
        m_dragInSelf = true;
        _decolayer = WJUtils.FindGameObjectByName(gameObject, "decolayer");
        for (int i = 0; i < contentSize.Count; i++)
        {
            m_contentLayer.Add(WJUtils.FindComponent<UIWidget>(gameObject, "decolayer" + (i + 1).ToString()));
            m_contentLayer[i].transform.position = maskNodeWorldPos[i];
            m_contentLayer[i].width = (int)contentSize[i].x;
            m_contentLayer[i].height = (int)contentSize[i].y;
            m_isCanUseLayer.Add(true);
            mSaveWidth.Add((int)contentSize[i].x);
            mSaveHeight.Add((int)contentSize[i].y);
        }
        return true;
    }
    protected bool init(Transform parent, Vector2 contentSize, Vector3 maskNodeWorldPos, bool decoRotateAble = false, bool decoZoomAble = false)
    {
        m_rotateAble = decoRotateAble;
        m_zoomAble = decoZoomAble;
        m_dragInSelf = true;
        List<Vector2> ContenList = new List<Vector2>();
        ContenList.Add(contentSize);
        List<Vector3> MaskPosList = new List<Vector3>();
        MaskPosList.Add(maskNodeWorldPos);
        return init(parent, ContenList, MaskPosList, decoRotateAble, decoZoomAble);
    }

    private static Dictionary<PageNumber, int> s_pinchTips = new Dictionary<PageNumber, int>();
    public static GameObject s_multTouchGameobject = null;

    /// <summary>
    /// Chooses uniformly among the masks whose area is still usable. Returns null when none
    /// qualify, including in rectangle mode.
    /// </summary>
    protected GameObject getRandomMaskNode()
    {
        List<GameObject> NodeGo = new List<GameObject>();
        for (int i = 0; i < m_MaskNode.Count; i++)
        {
            if (m_isCanUseLayer[i])
                NodeGo.Add(m_MaskNode[i]);
        }
        if (NodeGo.Count <= 0)
            return null;
        return NodeGo[WJUtils.RandomInt(NodeGo.Count)];
    }

    protected UIWidget getRandomContentLayer()
    {

        List<UIWidget> LayerGo = new List<UIWidget>();
        for (int i = 0; i < m_contentLayer.Count; i++)
        {
            if (m_isCanUseLayer[i])
                LayerGo.Add(m_contentLayer[i]);
        }
        if (LayerGo.Count <= 0)
            return null;
        return LayerGo[WJUtils.RandomInt(LayerGo.Count)];
    }

    /// <summary>
    /// Falls back to 0 when the node is not found, which maps to the first content layer.
    /// </summary>
    protected int getMaskNodeIndex(GameObject node)
    {
        for (int i = 0; i < m_MaskNode.Count; i++)
        {
            if (node == m_MaskNode[i])
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Returns the new decoration's GameObject. Returns null when the count cap is reached, no
    /// usable area exists, an explicit position is rejected, or the sprite cannot be created.
    /// </summary>
    public GameObject addDecoration(string iconPath, string iconName, Vector3 decoPosition = default(Vector3), bool moveAble = true, string category="", bool playSound = true)
    {
        // The count and cap checks below ignore the category: both use the total across all
        // categories.
        string real_category = category == string.Empty ? kCommonCategory:category;
        int currCount = getDecorationsCount(real_category);
        int maxCount = getMaxDecosCount(real_category);
        if (currCount >= maxCount)
            return null;
        m_decoCategory = real_category;
        GameObject decoGo = null;
        GameObject MaskNode = getRandomMaskNode();
        UIWidget layer = null;
        if (MaskNode != null)
        {
            int index = getMaskNodeIndex(MaskNode);
            layer = m_contentLayer[index];
        }
        else
        {
            layer = getRandomContentLayer();
        }
        if (layer == null && MaskNode == null)
            return null;
        // A default (zero) position is treated as "not given", so a caller cannot request world
        // origin explicitly. That value triggers random placement instead.
        if (decoPosition == default(Vector3))
        {
            // In mask mode this loop keeps drawing random points until the validator accepts one.
            // It has no attempt limit. In rectangle mode the first point is accepted.
            while (true)
            {
                int width = layer.width;
                int height = layer.height;
                // The point is centred on the layer's local origin. For example, with width 200 x
                // is RandomInt(200) - 100, so it lies within the layer's horizontal extent.
                decoPosition = new Vector3(WJUtils.RandomInt(width) - width * 0.5f, WJUtils.RandomInt(height) - height * 0.5f, 0);
                if (MaskNode == null)
                {
                    // Rectangle mode needs no validity test, since the point already lies inside
                    // the chosen layer. It is only re-expressed in the local space of decolayer,
                    // where sprites live.
                    decoPosition = GameTool.Location2World(layer.gameObject, decoPosition, true);
                    decoPosition = GameTool.World2Location(_decolayer.gameObject, decoPosition, true);
                    break;
                }
                Vector3 newWorldPos = GameTool.Location2World(layer.gameObject, decoPosition, false);
                bool isEnable;
                if (m_addCallBack != null)
                {
                    isEnable = m_addCallBack(newWorldPos, iconPath, iconName);
                }
                else
                {
                    isEnable = isAddDecorationEnable(newWorldPos);
                }
                if (isEnable)
                {
                    decoPosition = GameTool.World2Location(_decolayer.gameObject, newWorldPos, false);
                    break;
                }
            }
        }
        else
        {
            // An explicit position is taken as a world position. It is checked against the areas,
            // not against m_addCallBack, and is converted to decolayer-local space only when
            // accepted.
            if (isAddDecorationEnable(decoPosition))
                decoPosition = GameTool.World2Location(_decolayer.gameObject, decoPosition, false);
            else
                return null;
        }

        UIAtlas ResAtlas = Resources.Load(iconPath, typeof(UIAtlas)) as UIAtlas;//加载sticker图集
        UISprite sprite = NGUITools.AddSprite(_decolayer.gameObject, ResAtlas, iconName); //创建一个sprite组件
        if (sprite == null)
            return null;
        sprite.MakePixelPerfect();
        // Puts the new sprite above every existing decoration. With no decorations the maximum is
        // 0, so the first sprite gets depth 1.
        sprite.depth = getChilrenMaxDepth(real_category) + 1;
        GameUtils.playClockSwingAction(sprite.gameObject, 0.8f, 1);

        if (playSound)
        {
            // The placement sound is skipped while the same effect is still playing, so rapid
            // additions do not stack it.
            if(!Common.IsPlaySoundEffect("Common:027"))
                Common.PlaySoundEffect("Common:027");
        }
        m_decorations.Add(sprite.gameObject);
        Debug.Log(string.Format("{0},{1}", decoPosition.x, decoPosition.y));
        sprite.gameObject.transform.localPosition = decoPosition;
        // The category is stored on the sprite under "KEY" so that decoTouchBegan can read it back
        // later.
        DataManagerShortcuts.SaveUserData(sprite, "KEY", real_category);

        // A newly added decoration immediately gets the rotate/scale box. AddRotateScaleBox first
        // removes any existing box.
        AddRotateScaleBox(sprite.gameObject);


        GameUtils.playParticles("deco0" + (WJUtils.RandomInt(9) + 1), sprite.gameObject,998);
        // Decorations added with moveAble false get no collider or touch delegate, so they cannot
        // be dragged.
        if (moveAble)
        {
            addDecoEvent(sprite.gameObject);
        }
        return sprite.gameObject;
    }

    /// <summary>
    /// Scans every tracked decoration regardless of the category argument and returns the highest
    /// UISprite depth, or 0 if there are none.
    /// </summary>
    private int getChilrenMaxDepth(string category = "")
    {
        int ret = 0;
        for(int i = 0; i < m_decorations.Count; i++)
        {
            UISprite sprite = m_decorations[i].gameObject.GetComponent<UISprite>();
            if ((sprite != null) && sprite.depth > ret )
            {
                ret = sprite.depth;
            }
        }
        return ret;
    }

    /// <summary>
    /// The collider is sized from the sprite after MakePixelPerfect has run in addDecoration, so it
    /// matches the visible sprite at that moment.
    /// </summary>
    protected void addDecoEvent(GameObject deco)
    {
        BoxCollider box = deco.GetComponent<BoxCollider>();
        if (box == null)
            box = deco.AddComponent<BoxCollider>();
        UISprite sprite = deco.GetComponent<UISprite>();
        box.size = new Vector2(sprite.width, sprite.height); ;
        box.enabled = true;
        NGUIEventDelegate dele = deco.AddComponent<NGUIEventDelegate>();
        dele.OnTouchBegin += decoTouchBegan;
        dele.OnMoving += decoWillMoveTo;
        dele.OnTouchEnd += decoTouchEnded;
    }

    /// <summary>
    /// Raises the touched decoration to the front and records its local start position.
    /// decoTouchEnded uses that position to tell a tap from a drag.
    /// </summary>
    private void decoTouchBegan(NGUIEventDelegate sender)
    {
        if (m_curDecoration != null)
            return;
        GameObject go = sender.gameObject;
        m_curDecoration = go;
        UISprite spr = m_curDecoration.gameObject.GetComponent<UISprite>();
        string category = DataManagerShortcuts.GetUserData(spr,"KEY").ToString(); 
        spr.depth = getChilrenMaxDepth(category) + 1;
        m_touchBeginPos = go.transform.localPosition;
    }

    /// <summary>
    /// Each move event converts the current touch's screen position to world space through
    /// UICamera.mainCamera. It then maps that through GameTool.World2Location relative to the
    /// decoration and assigns the result as its local position.
    /// </summary>
    private void decoWillMoveTo(NGUIEventDelegate sender)
    {
        GameObject go = sender.gameObject;
        Vector3 pos = GameTool.World2Location(go, UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), false);
        go.transform.localPosition = pos;
    }

    /// <summary>
    /// A multi-touch gesture from ScaleAndRotate ends here without any validity check. The flag and
    /// the shared static reference are simply reset.
    /// </summary>
    private void decoTouchEnded(NGUIEventDelegate sender)
    {
        ScaleAndRotate sc = sender.gameObject.GetComponent<ScaleAndRotate>();
        if (sc != null && sc.isMultTouch())
        {
            sc.setMultTouchEnable(false);
            s_multTouchGameobject = null;
            return;
        }

        Vector3 wPos = m_curDecoration.transform.position;
        UISprite sprite = m_curDecoration.GetComponent<UISprite>();
        bool isEnable;
        if (m_addCallBack!=null)
        {
            isEnable = m_addCallBack(wPos, sprite.atlas.name, sprite.spriteName);
        }
        else
        {
            isEnable = isAddDecorationEnable(wPos);
        }
        if (isEnable)
        {
            // Moving 30 local units or less counts as a tap, which shows the rotate/scale box on
            // this decoration. A longer drag that lands in a valid place keeps the decoration
            // without a box.
            if (Vector3.Distance(m_touchBeginPos, m_curDecoration.transform.localPosition) <= 30)
            {
                AddRotateScaleBox(sprite.gameObject);
            }

            GameUtils.playClockSwingAction(sprite.gameObject, 0.8f, 1);

        }
        else
        {
            // A drop outside every usable area removes the decoration with the throw-away
            // animation.
            var whichPack = DataManagerShortcuts.GetUserData(sprite.gameObject, "KEY");
            deleteDecoration(sprite.gameObject, true);
        }
        m_curDecoration = null;
    }

    /// <summary>
    /// The all-deleted callback fires as soon as the list becomes empty, before the object is
    /// destroyed or animated. The collider is disabled first so the decoration cannot be touched
    /// while it leaves.
    /// </summary>
    protected void deleteDecoration(GameObject deleDeco, bool animate)
    {
        m_decorations.Remove(deleDeco);
        if (m_decorations.Count <= 0)
        {
            if (m_deleteAllDecoCallBack != null)
            {
                m_deleteAllDecoCallBack();
            }
        }
        RemoveRotateScaleBox();
        GameUtils.SetBoxcolliderEnable(deleDeco, false);

        if (animate)
        {
            Common.PlaySoundEffect("Common:015");
            Vector3 cur = deleDeco.transform.localPosition;
            // When animating, the object is not destroyed here. It is handed to a PaoWuLine
            // component with 1.2f and its current local position.
            deleDeco.AddComponent<PaoWuLine>().setPoint(1.2f, cur);
        }
        else
            GameObject.Destroy(deleDeco);
    }


    /// <summary>
    /// Accepts the point if any usable area contains it; later areas cannot undo an earlier match.
    /// </summary>
    protected bool isAddDecorationEnable(Vector3 worldPos)
    {
        bool bRet = false;
        if (m_dragInSelf)
        {
            for (int i = 0; i < m_contentLayer.Count; i++)
            {
                Vector3 localPos = GameTool.World2Location(m_contentLayer[i].gameObject, worldPos, true);
                // The half sizes use integer division. For a width of 201 the accepted x range is
                // -100..100 in the layer's local space.
                if (localPos.x >= -m_contentLayer[i].width / 2
                    && localPos.x <= m_contentLayer[i].width / 2
                    && localPos.y >= -m_contentLayer[i].height / 2
                    && localPos.y <= m_contentLayer[i].height / 2
					&& m_isCanUseLayer[i] == true)
                    bRet = true;
            }

        }
        else
        {
            for (int i = 0; i < m_MaskNode.Count; i++)
            {
                // In mask mode the point must hit a non-transparent pixel of the mask sprite.
                if (!GameUtils.IsUISpriteTransparentAtPoint(m_MaskNode[i].GetComponent<UISprite>(), worldPos)
                    && m_isCanUseLayer[i] == true)
                    bRet = true;

            }
        }
        return bRet;
    }

    /// <summary>
    /// Returns the total number of tracked decorations regardless of category.
    /// </summary>
    public int getDecorationsCount(string category)
    {
        return m_decorations.Count;
    }

    public int getMaxDecosCount(string category = "")
    {
        return m_maxDecosCount;
    }
    
    public void setIsAddDecorationEnable(ED_3Param_Return<bool, Vector3,string,string> callback)
    {
        m_addCallBack = callback;
    }
    
    public void deleteLatestDecoration(string category = "", bool animate = true)
    {
        string real_category = category == string.Empty ? kCommonCategory:category;
        
        if (m_decorations.Count > 0)
        {
            // The newest decoration is the last entry, because addDecoration appends to
            // m_decorations.
            deleteDecoration(category, m_decorations.Count - 1, animate);
        }
    }
    
    public void deleteDecoration(string category, int index, bool animate)
    {
        string real_category = category == string.Empty ? kCommonCategory:category;
        // Out-of-range indexes, including any index on an empty list, are ignored silently.
        if (index < 0 || index >= m_decorations.Count)
            return;

        GameObject dele = m_decorations[index];
        m_decorations.Remove(dele);
        deleteDecoration(dele, animate);
    }

    /// <summary>
    /// Destroys every child of decolayer, not only tracked decorations, and clears the list. Unlike
    /// deleteDecoration, this path does not invoke m_deleteAllDecoCallBack.
    /// </summary>
    public void deleteAllDecorations()
    {
        foreach(Transform child in _decolayer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        m_decorations.Clear();
    }

    public void deleteFirstDecoration(string category = "", bool animate = true)
    {
        string real_category = category == string.Empty ? kCommonCategory:category;
        if (m_decorations.Count > 0)
        {
            // The oldest decoration is at index 0.
            deleteDecoration(category, 0, animate);
        }
    }

    /// <summary>
    /// Changes the single shared cap. The category argument has no effect.
    /// </summary>
    public void setMaxDecorations(int maxNum,string category="")
    {
        m_maxDecosCount = maxNum;
    }
    public GameObject playFingerPinchTip(PageNumber game,Vector3 fingerPos,float delayTime=0)
    {
		return null;
    }
    
    
    private const int c_usertagMoveAble = 1;
    private const int c_usertagMoveDisalbe = 0;
    
    /// <summary>
    /// "Panel" is the child that holds the finger hint found in Awake. Both showFinger and
    /// hideFinger do nothing if it is absent.
    /// </summary>
    public void showFinger()
    {
        GameObject panel = WJUtils.FindGameObjectByName(gameObject, "Panel");
        if (panel != null)
            panel.SetActive(true);
    }

    public void hideFinger()
    {
        GameObject panel = WJUtils.FindGameObjectByName(gameObject, "Panel");
        if (panel != null)
            panel.SetActive(false);
    }


    /// <summary>
    /// Only one rotate/scale box exists at a time, because existing boxes are destroyed first. The
    /// box's close action deletes this decoration with animation, and its move-end handler
    /// re-validates the new position.
    /// </summary>
    public void AddRotateScaleBox(GameObject sprite)
    {
        RemoveRotateScaleBox();

        RotateScaleBox box = RotateScaleBox.CreateRotateScaleBox(sprite.gameObject);
        // Aligns the box's panel sorting order with this layer so that the box renders alongside
        // the decorations.
        GameTool.SetPanelSortingOrder(gameObject, box.gameObject);
        box.OnMoveEnd += OnOutPasterBoxMoveEnd;
        box.setCloseCallBack(() =>
        {
            deleteDecoration(sprite, true);
        });
    }

    /// <summary>
    /// Called after the player moves a decoration with its box. If the new world position is
    /// invalid the decoration is deleted. The current-drag marker is cleared either way.
    /// </summary>
    private void OnOutPasterBoxMoveEnd(RotateScaleBox script)
    {
        var sprite = script.targetGo;

        Vector3 wPos = sprite.transform.position;
        UISprite CacheUISprite = sprite.GetComponent<UISprite>();
        bool isEnable;
        if (m_addCallBack != null)
        {
			isEnable = m_addCallBack(wPos, CacheUISprite.atlas.name, CacheUISprite.spriteName);
        }
        else
        {
            isEnable = isAddDecorationEnable(wPos);
        }
        if (!isEnable)
        {
            deleteDecoration(CacheUISprite.gameObject, true);
            
        }
        m_curDecoration = null;
    }

    /// <summary>
    /// Destroys every RotateScaleBox found under the parent of decolayer, repeating the search once
    /// per content layer.
    /// </summary>
    public void RemoveRotateScaleBox()
    {
        for (int i = 0; i < m_contentLayer.Count; i++)
        {
            var boxes = _decolayer.transform.parent.GetComponentsInChildren<RotateScaleBox>();
            foreach (var box in boxes)
                Destroy(box.gameObject);
        }
    }
    /// <summary>
    /// Disables every box collider under this layer, so no decoration or box can receive touches
    /// afterwards.
    /// </summary>
    public void decorationLayerDisable()
    {
        GameUtils.setAllBoxcollidderEnable(gameObject, false);
    }
}
