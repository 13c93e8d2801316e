/*
 * Manages a layer of sticker-like sprite decorations over a play area. The area is sized either
 * from a mask sprite or from an explicit size. One of the create overloads must run first, because
 * init looks up the content layer that every other method uses. addDecoration places a sprite at a
 * random accepted spot or at a given world position. Movable sprites get touch handlers that drag
 * them and check the drop point. A drop in an invalid spot, or a tap on a rotate-scale box's close
 * button, deletes the decoration. m_curDecoration allows only one drag at a time, and only one
 * RotateScaleBox exists at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;


public class DecorationLayer  : MonoBehaviour
{

	/// <summary>
	/// Static, so it is shared by every layer. decoTouchEnded clears it when a multi-touch gesture
	/// ends.
	/// </summary>
	public static	GameObject 		s_multTouchGameobject		= null;

	const int 	c_usertagMoveAble		= 1;
	const int		c_usertagMoveDisalbe 	= 0;
	/// <summary>
	/// Category used when addDecoration receives an empty category string.
	/// </summary>
	private static string 				kCommonCategory 		= "common_category";
	
	/// <summary>
	/// True after the explicit-size init. isAddDecorationEnable then uses a rectangle bounds test
	/// instead of mask transparency.
	/// </summary>
	private bool						m_dragInSelf			= false;
	/// <summary>
	/// The limit covers all decorations together, because the count and limit getters ignore
	/// category.
	/// </summary>
	private int							m_maxDecosCount			= 100;
	private bool						m_rotateAble			= false;
	private bool						m_zoomAble				= false;
	
	private List<GameObject>			m_decorations			= new List<GameObject>();
	private UIWidget 					m_contentLayer			= null;
	
	/// <summary>
	/// When set, it replaces the built-in checks both during random placement and on drop. It
	/// receives the world position, an atlas path or name, and the sprite name, and returns true to
	/// accept.
	/// </summary>
	private ED_3Param_Return<bool, Vector3, string, string>			m_addCallBack		= null;
	/// <summary>
	/// Local position at touch start. A release within 30 units of it counts as a tap.
	/// </summary>
	private Vector3						m_touchBeginPos			= new Vector3();
	private GameObject 		    		m_MaskNode            	= null;
	private string 				        m_decoCategory 			= string.Empty;
    /// <summary>
    /// Decoration currently being dragged. While it is non-null, further touch begins are ignored.
    /// Touch end and box move end clear it.
    /// </summary>
    private GameObject 					m_curDecoration			= null;
    
    
	private static Dictionary < PageNumber, int >	s_pinchTips	= new Dictionary< PageNumber, int >();

	/// <summary>
	/// Unscaled mask sprite size, or the explicit content size, captured in init.
	/// </summary>
	private int mSaveWidth, mSaveHeight;

	/// <summary>
	/// Hides the finger hint skeleton by setting its alpha to 0. The "Panel" object itself stays
	/// active.
	/// </summary>
	void Awake()
	{
		GameObject finger = WJUtils.FindGameObjectByName(gameObject, "Panel");
		GameObject sk = WJUtils.FindGameObjectByName(finger, "fingersk");
		if (sk != null)
		{
			SkeletonAnimation sa =  sk.GetComponent<SkeletonAnimation>();
			sa.skeleton.a = 0;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Instantiates the layer prefab under parent and initialises it from the mask. Returns null if
	/// init reports failure.
	/// </summary>
	public static DecorationLayer create(Transform parent, GameObject maskNode, bool decoRotateAble = false, bool decoZoomAble = false)
	{
		GameObject obj = WJUtils.InstantiatePrefab("prefab/DecorationLayer", parent.gameObject);
		DecorationLayer ret = obj.AddComponent<DecorationLayer>();
		if(ret != null && ret.init(parent, maskNode, decoRotateAble, decoZoomAble))
		{
			return ret;
		}
		
		return null;
	}

	public static DecorationLayer create(Transform parent, Vector2 contentSize, bool decoRotateAble = false, bool decoZoomAble = false)
	{
		GameObject obj = WJUtils.InstantiatePrefab("prefab/DecorationLayer", parent.gameObject);
		DecorationLayer ret = obj.AddComponent<DecorationLayer>();
		if(ret != null && ret.init(parent, contentSize, decoRotateAble, decoZoomAble))
		{
			return ret;
		}
		
		return null;
	}
	
	/// <summary>
	/// maskNode must carry a UISprite. The content layer takes the mask's size times the absolute
	/// scale, so a 400-wide mask with scale x of -1.5 gives width 600. A mirrored mask still yields
	/// a positive size.
	/// </summary>
	protected bool init(Transform parent, GameObject maskNode, bool decoRotateAble = false, bool decoZoomAble = false)
	{
		m_dragInSelf = false;
		m_rotateAble = decoRotateAble;
		m_zoomAble = decoZoomAble;
		
		m_contentLayer = WJUtils.FindComponent<UIWidget>(gameObject, "decolayer");

		UISprite mMaskSprite = maskNode.GetComponent<UISprite>();

		m_MaskNode = maskNode;
		
		mSaveWidth  = m_MaskNode.GetComponent<UISprite>().width;
		mSaveHeight = m_MaskNode.GetComponent<UISprite>().height;

		m_contentLayer.width = (int)(m_MaskNode.GetComponent<UISprite>().width * Mathf.Abs(m_MaskNode.transform.localScale.x));
		m_contentLayer.height = (int)(m_MaskNode.GetComponent<UISprite>().height * Mathf.Abs(m_MaskNode.transform.localScale.y));
		
		return true;
	}
	
	/// <summary>
	/// Sizes are truncated to int, so 300.7 becomes 300. The bounds check later uses the same
	/// truncated size.
	/// </summary>
	protected bool init(Transform parent, Vector2 contentSize, bool decoRotateAble = false, bool decoZoomAble = false)
	{
		m_rotateAble = decoRotateAble;
		m_zoomAble = decoZoomAble;
		m_dragInSelf = true;
		
		m_contentLayer = WJUtils.FindComponent<UIWidget>(gameObject, "decolayer");
		m_contentLayer.width = (int)contentSize.x;
		m_contentLayer.height = (int)contentSize.y;
		
		mSaveWidth  = (int)contentSize.x;
		mSaveHeight = (int)contentSize.y;
		
		return true;
	}
	
	/// <summary>
	/// Returns null when the limit is reached, when a given position fails validation, or when the
	/// sprite can't be created. A position equal to default(Vector3), the world origin, counts as
	/// "no position" and triggers random placement.
	/// </summary>
	public GameObject addDecoration(string iconPath, string iconName,
											Vector3 decoPosition = default(Vector3),
											bool moveAble = true,
											string category = "", bool playSound = true)
	{
		string decoCatetory = category == string.Empty ? kCommonCategory : category;
		int decoCount = getDecorationsCount(decoCatetory);
		int decoMaxCount = getMaxDecosCount(decoCatetory);
		if(decoCount >= decoMaxCount)
		{
			return null;
		}
		m_decoCategory = decoCatetory;

		GameObject ret = null;
		if(decoPosition == default(Vector3))
		{
			// Keeps sampling until a point is accepted. Without a mask, the first sample is taken.
			while(true)
			{
				int width = (int)m_contentLayer.width;
				int height = (int)m_contentLayer.height;
					
				// Subtracting half the size centres the range on the layer, so width 600 gives x =
				// RandomInt(600) - 300.
				decoPosition = new Vector3(WJUtils.RandomInt(width)-width/2f, WJUtils.RandomInt(height)-height/2f, 0);
				
				if (m_MaskNode == null)
				{
					break;
				}
				
				// The callback and the transparency test work in world space, but the sample is in
				// layer-local space.
				Vector3 pos = GameTool.Location2World(m_contentLayer.gameObject, decoPosition, true);
				
				if(m_addCallBack != null)
				{
					if(m_addCallBack(pos, iconPath, iconName))
					{
						break;
					}
				}else if(m_MaskNode != null && GameUtils.IsUISpriteTransparentAtPoint(m_MaskNode.GetComponent<UISprite>(), pos) == false)
				{
					break;
				}
			}
		}else
		{
			// An explicit position is treated as world space. It is validated first and only then
			// converted to layer-local coordinates.
			if(isAddDecorationEnable(decoPosition) == false)
			{
				return null;
			}
			decoPosition = GameTool.World2Location(m_contentLayer.gameObject, decoPosition, false);
		}
		
		UIAtlas atlas = Resources.Load(iconPath, typeof(UIAtlas)) as UIAtlas;
		// The int.MaxValue depth is temporary. It is replaced a few lines below.
		UISprite sprite = NGUITools.AddSprite(m_contentLayer.gameObject, atlas, iconName, int.MaxValue);
		
		if(sprite == null)
		{
			return null;
		}
		
		sprite.MakePixelPerfect();
		// One above the highest existing child depth, so the new sprite draws on top.
		sprite.depth = getChilrenMaxDepth(decoCatetory)+1;
		GameUtils.playClockSwingAction(sprite.gameObject, 0.8f, 1);
		// The sound is skipped if the same effect is already playing, so rapid additions don't
		// stack it.
		if(playSound && Common.IsPlaySoundEffect("Common:027") == false)
		{
			Common.PlaySoundEffect("Common:027");
		}
		
		m_decorations.Add(sprite.gameObject );
		Debug.Log(string.Format("{0},{1}", decoPosition.x, decoPosition.y));
		sprite.gameObject.transform.localPosition = decoPosition;
		
		// Stored on the UISprite component, not on its GameObject. decoTouchBegan reads it back
		// through the same component.
		sprite.SaveUserData("KEY", decoCatetory);
		// Selects the new decoration by giving it the rotate-scale box, which removes the box from
		// any other decoration.
		AddRotateScaleBox(sprite.gameObject);
		GameUtils.playParticles("deco0" + (WJUtils.RandomInt(9) + 1).ToString(), sprite.gameObject, 998);
		// Immovable decorations get no collider or touch handlers, so they can't be dragged or
		// deleted by a drop.
		if (moveAble == true)
		{
			addDecoEvent(sprite.gameObject);
		}
		return sprite.gameObject;
	}
	
	/// <summary>
	/// Looks only at direct children of the content layer that have a UISprite, and returns 0 when
	/// there are none. The category argument doesn't change the result.
	/// </summary>
	private int getChilrenMaxDepth(string category = "")
	{
		int depth = 0;
		foreach(Transform tf in m_contentLayer.transform)
		{
			UISprite sprite = tf.gameObject.GetComponent<UISprite>();
			if(sprite != null && sprite.depth > depth)
			{
				depth = sprite.depth;
			}
		}
		return depth;
	}
	
	protected void addDecoEvent(GameObject deco)
	{
		// add event and boxcollider 
		BoxCollider box = deco.GetComponent<BoxCollider>();
		if(box == null)
		{
			box = deco.AddComponent<BoxCollider>();
		}
		
		UISprite outSprite = deco.GetComponent<UISprite>();
		// The collider matches the sprite's pixel size so the whole visible area receives touches.
		box.size = new Vector2(outSprite.width, outSprite.height);
		box.enabled = true;
		
		NGUIEventDelegate eventDelegate = deco.AddComponent<NGUIEventDelegate>();
		eventDelegate.OnTouchBegin += decoTouchBegan;
		eventDelegate.OnMoving += decoWillMoveTo;
		eventDelegate.OnTouchEnd += decoTouchEnded;
	}
	
	/// <summary>
	/// Raises the touched decoration above all others and records where the drag started.
	/// </summary>
	private void decoTouchBegan(NGUIEventDelegate sender)
	{
		if(m_curDecoration != null)
		{
			return;
		}
		
		GameObject obj = sender.gameObject;
		m_curDecoration = obj;

		UISprite sprite = m_curDecoration.gameObject.GetComponent<UISprite>();
		string category = sprite.GetUserData("KEY").ToString();
		sprite.depth = getChilrenMaxDepth(category)+1;
		m_touchBeginPos = obj.transform.localPosition;
	}
	
	private void decoWillMoveTo(NGUIEventDelegate sender)
	{
		GameObject obj = sender.gameObject;
		// Converts the current touch from screen to world space through the UI camera. That point
		// is then turned into local coordinates, so the sprite follows the finger.
		Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint((Vector3)UICamera.currentTouch.pos);
		Vector3 locPos = GameTool.World2Location(obj, pos, false);
		
		obj.transform.localPosition = locPos;
	}
	
	/// <summary>
	/// Ending a multi-touch gesture only clears the multi-touch state and skips the drop check.
	/// Otherwise a valid drop keeps the decoration: a tap (moved 30 units or less) reopens its box
	/// and every kept drop swings. An invalid drop deletes it with animation.
	/// </summary>
	private void decoTouchEnded(NGUIEventDelegate sender)
	{
		ScaleAndRotate item = sender.gameObject.GetComponent<ScaleAndRotate>();
		if (item != null && item.isMultTouch() == true)
		{
			item.setMultTouchEnable(false);
			s_multTouchGameobject = null;
			return;
		}

		Vector3 tempPos = sender.gameObject.transform.position;

		UISprite sprite = sender.gameObject.GetComponent<UISprite>();
		
		bool remain = (m_addCallBack != null) ?
							m_addCallBack(tempPos, sprite.atlas.name, sprite.spriteName) :
							isAddDecorationEnable(tempPos);
		if(remain)
		{
			if(Vector3.Distance(m_touchBeginPos, sender.gameObject.transform.localPosition) <= 30)
			{
				AddRotateScaleBox(sprite.gameObject);
			}
			GameUtils.playClockSwingAction(sprite.gameObject, 0.8f, 1);
		}else
		{
			deleteDecoration(sprite.gameObject, true);
		}	
		
		m_curDecoration = null;
	}
	/// <summary>
	/// Invoked by deleteDecoration when its removal leaves the list empty. deleteAllDecorations
	/// doesn't invoke it.
	/// </summary>
	ED_Void m_deleteAllDecoCallBack = null;
	public void setDeleteAllDecoCallBack(ED_Void callback = null)
	{
		m_deleteAllDecoCallBack = callback;
	}
	
	/// <summary>
	/// The collider is disabled first so the departing sprite can't be touched again. With animate
	/// set, the object gets a PaoWuLine component instead of being destroyed here. Without it, the
	/// object is destroyed at once.
	/// </summary>
	protected void deleteDecoration(GameObject deleDeco, bool animate)
	{
		m_decorations.Remove(deleDeco);
		if (m_decorations.Count <= 0 && m_deleteAllDecoCallBack != null)
		{
			m_deleteAllDecoCallBack();
		}
		
		RemoveRotateScaleBox();
		
		GameUtils.SetBoxcolliderEnable(deleDeco, false);
		if(animate)
		{
			Common.PlaySoundEffect("Common:015");
			Vector3 pos = deleDeco.transform.localPosition;
			deleDeco.AddComponent<PaoWuLine>().setPoint(1.2f, pos);
		}else
		{
			GameObject.Destroy (deleDeco);
		}
	}
	
	/// <summary>
	/// In explicit-size mode the point is tested against the layer rectangle in local space, edges
	/// included. Integer division means width 601 allows x from -300 to 300. In mask mode the point
	/// is rejected only where the mask sprite is transparent.
	/// </summary>
	protected bool isAddDecorationEnable(Vector3 worldPos)
	{
		if(m_dragInSelf)
		{
			Vector3 pos = GameTool.World2Location(m_contentLayer.gameObject, worldPos, false);
			if(pos.x >= -m_contentLayer.width/2 && pos.x <= m_contentLayer.width/2 &&
				pos.y >= -m_contentLayer.height/2 && pos.y <= m_contentLayer.height/2)
			{
				return true;
			}else
			{
				return false;
			}
		}else
		{
			if(GameUtils.IsUISpriteTransparentAtPoint(m_MaskNode.GetComponent<UISprite>(), worldPos) == true)
			{
				return false;
			}
		}
		return true;
	}
	
	public int getDecorationsCount(string category = "")
	{
		return m_decorations.Count;
	}
	
	public int getMaxDecosCount(string category = "")
	{
		return m_maxDecosCount;
	}
	
	public void setIsAddDecorationEnable(ED_3Param_Return<bool, Vector3, string, string> callback)
	{
		m_addCallBack = callback;
	}
	
	/// <summary>
	/// Deletes the most recently added decoration. Nothing happens when the list is empty.
	/// </summary>
	public void deleteLatestDecoration(string category = "", bool animate = true)
	{
		if(m_decorations.Count > 0)
		{
			deleteDecoration(category, m_decorations.Count-1, animate);
		}
	}
	
	/// <summary>
	/// Out-of-range indexes are ignored.
	/// </summary>
	public void deleteDecoration(string category, int index, bool animate)
	{
		if(index  < 0 || index >= m_decorations.Count)
		{
			return;
		}
		
		GameObject obj = m_decorations[index] as GameObject;
		m_decorations.Remove(obj);
		deleteDecoration(obj, animate);
	}
	
	/// <summary>
	/// Destroys every child of the content layer, including ones not tracked in m_decorations,
	/// without animation or the empty-list callback.
	/// </summary>
	public void deleteAllDecorations()
	{
		foreach(Transform tf in m_contentLayer.transform)
		{
			GameObject.Destroy(tf.gameObject);
		}
		m_decorations.Clear();
	}
	
	public void deleteFirstDecoration(string category = "", bool animate = true)
	{
		if(m_decorations.Count > 0)
		{
			deleteDecoration(category, 0, animate);
		}
	}
	
	public void setMaxDecorations(int maxNum, string category = "")
	{
		m_maxDecosCount = maxNum;
	}

	/// <summary>
	/// Always returns null, whatever arguments are passed.
	/// </summary>
	public GameObject playFingerPinchTip(PageNumber game, Vector3 fingerPos, float delayTime = 0)
	{
		return null;
	}

    public void showFinger()
    {
        GameObject finger = WJUtils.FindGameObjectByName(gameObject, "Panel");
		if(finger != null)
		{
			finger.SetActive(true);
		}
    }
    public void hideFinger()
    {
		GameObject finger = WJUtils.FindGameObjectByName(gameObject, "Panel");
		if(finger != null)
		{
			finger.SetActive(false);
		}
    }
	
	/// <summary>
	/// Only one box exists at a time, because any existing box is removed first. The box's close
	/// button deletes this decoration with animation.
	/// </summary>
	public void AddRotateScaleBox(GameObject sprite)
	{
		RemoveRotateScaleBox();
		
		RotateScaleBox item = RotateScaleBox.CreateRotateScaleBox(sprite.gameObject);
		GameTool.SetPanelSortingOrder(gameObject, item.gameObject);
		item.OnMoveEnd += OnOutPasterBoxMoveEnd;
		item.setCloseCallBack(()=>
		{
			deleteDecoration(sprite, true);
		});
	}
	
	/// <summary>
	/// Runs the same keep-or-delete check as a drop once the box finishes moving the decoration.
	/// </summary>
	void OnOutPasterBoxMoveEnd(RotateScaleBox script)
	{
		GameObject obj = script.targetGo;
		Vector3 tempPos = obj.transform.position;
		
		UISprite sprite = obj.GetComponent<UISprite>();
		
		bool remain = (m_addCallBack != null) ?
							m_addCallBack(tempPos, sprite.atlas.name, sprite.spriteName) :
							isAddDecorationEnable(tempPos);
		if(!remain)
		{
			deleteDecoration(sprite.gameObject, true);
		}
		
		m_curDecoration = null;
	}
	
	public void RemoveRotateScaleBox()
	{
		// Searches every descendant of the content layer's parent, so it removes boxes no matter
		// which decoration they belong to.
		RotateScaleBox[] scripts = m_contentLayer.transform.parent.GetComponentsInChildren<RotateScaleBox>();
		
		foreach(RotateScaleBox script in scripts)
		{
			GameObject.Destroy(script.gameObject);
		}
	}
	
	/// <summary>
	/// Disables every collider under this layer, which stops all touch interaction with its
	/// decorations.
	/// </summary>
	public void decorationLayerDisable()
	{
		GameUtils.setAllBoxcollidderEnable(gameObject, false);
	}
}
