/*
 * Static helpers for a Unity scene that uses NGUI widgets, DOTween sequences and Spine skeletons.
 * Recursive walks down transform hierarchies toggle colliders, add button effects, offset depths
 * and play particles. Short scale, rotation and move sequences handle breathing, bouncing,
 * swinging, tip wiggles and flying in or out, and matrix-based helpers convert between local and
 * world positions. Many animations scale around a baseline scale or position saved through
 * DataManagerShortcuts, as saveCurrentPropertys does, so that baseline must be recorded first.
 * Most sequences are tagged with the GameObject or a name-based id, so a new call on an object
 * first kills the one already running.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.IO;

public class GameUtils : MonoBehaviour {
	
	/// <summary>
	/// Read by StopFingerMoveTip; while it is null, stopping a finger tip does nothing.
	/// </summary>
	static GameObject fingerMoveTipGo = null;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//储存临时texture2D，因为原生插件只能传入磁盘上的文件路径，所以才保存到磁盘上

	public static string saveTexture2dToDisk(Texture2D texture)
	{
		// Every call writes to the same fixed file name in the temporary folder, so each save
		// replaces the previous image and any path returned earlier now points at the new content.
		string filepath = WJUtils.GetTemporaryFolderPath() + "p003_temp.png";
		
		WJUtils.SaveTextureToDisk(texture, filepath);
		
		return filepath;
	}

	//改变游戏物体的depth, depth不等则都改恒大
	
	public static void setGameObjectDepth(GameObject obj,int _depth)
	{
		if(obj == null)
			return;
		
		// The offset is added to the existing depth rather than replacing it: a widget at depth 5
		// with _depth 3 becomes 305, and a second identical call makes it 605.
		UIWidget sp = obj.GetComponent<UIWidget>();
		
		if(sp != null)
		{
			sp.depth = _depth*100+sp.depth; 
		}
		
		// A panel on the same object is shifted independently, so an object carrying both a widget
		// and a panel has both raised by the same amount.
		UIPanel panel = obj.GetComponent<UIPanel>();
		
		if(panel != null)
		{
			panel.depth = _depth*100+panel.depth;
		}
	}
	
	//改变boxcollider的enable属性
	
	public static void setAllBoxcollidderEnable(GameObject parent, bool _isEnable)
	{
		if(parent == null)
			return;
		
		Transform t = parent.transform; 
		
		// Only children are visited, with recursion reaching every descendant; the parent's own
		// BoxCollider is left as it was.
		foreach (Transform child in t)  
		{
			if(child != null)
			{
				BoxCollider bc = child.gameObject.GetComponent<BoxCollider>();
				
				if(bc != null)
				{
					bc.enabled = _isEnable;
				}
				
				setAllBoxcollidderEnable(child.gameObject, _isEnable);
			}
		}
	}
	
	//保存当前游戏物体的显示属性

	public static void saveGameObjectVisiable(GameObject obj)
	{
		if(obj == null)
			return ;
		
		// Uses activeSelf, the object's own flag, so a child hidden only because its parent is
		// inactive is still recorded as "OK".
		if(obj.activeSelf)
			DataManagerShortcuts.SaveUserData(obj, "saveGameObjectVisiable", "OK");
		else
			DataManagerShortcuts.SaveUserData(obj, "saveGameObjectVisiable", "NO");
	}
	
	//还原游戏物体的显示属性
	
	public static void restoreGameObjectVisiable(GameObject obj)
	{
		if(obj == null)
			return ;
		
		// Nothing happens when no value was saved for this object, so restoring without a prior
		// save leaves the active state unchanged.
		object tempObj = DataManagerShortcuts.GetUserData(obj, "saveGameObjectVisiable");
		
		if(tempObj == null)
			return ;
		
		string result = tempObj.ToString();
		
		// Any stored value other than "OK" deactivates the object.
		if(result == "OK")
		{
			obj.SetActive(true);
		}
		else
		{
			obj.SetActive(false);
		}	
	}
	
	//为所有带boxcollider父节点加上buttoneffect
	
	public static void setAllBoxcollidderButtonEffect(GameObject parent)
	{
		if(parent == null)
			return;
		
		Transform t = parent.transform; 
		
		foreach (Transform child in t)  
		{
			if(child != null)
			{
				BoxCollider bc = child.gameObject.GetComponent<BoxCollider>();
				
				if(bc != null)
				{
					// The check before adding keeps repeated calls from stacking several
					// ButtonEffect components on one object.
					ButtonEffect be = child.gameObject.GetComponent<ButtonEffect>();
					
					if(be == null)
						child.gameObject.AddComponent<ButtonEffect>();
				}
				
				setAllBoxcollidderButtonEffect(child.gameObject);
			}
		}
	}
	
	//所有box改depth
	
	public static void setBoxcolliderDepth(GameObject parent, int _depth)
	{
		// Every descendant widget and panel gets the offset, whether or not it has a collider,
		// while the parent itself is not changed; setGameObjectDepth does the reverse and touches
		// only the one object.
		if(parent == null)
			return;
		
		Transform t = parent.transform; 
		
		foreach (Transform child in t)  
		{
			if(child != null)
			{
				UIWidget tw = child.gameObject.GetComponent<UIWidget>();
				
				if(tw != null)
				{
					tw.depth = _depth*100+tw.depth; 
				}

				UIPanel panel = child.gameObject.GetComponent<UIPanel>();
				
				if(panel != null)
				{
					panel.depth = _depth*100+panel.depth;
				}
				
				setBoxcolliderDepth(child.gameObject, _depth);
			}
		}
	}
	
	//让游戏物体下的所有包含particlesystem组件的游戏物体发射粒子
	
	static public void playChildParticleSystem(GameObject parent)
	{
		// Plays systems on descendants only; a ParticleSystem on the parent itself is not started.
		if(parent == null)
			return;
		
		Transform t = parent.transform; 
		
		foreach (Transform child in t)  
		{
			if(child != null)
			{
				ParticleSystem ps = (ParticleSystem)child.gameObject.GetComponent<ParticleSystem>();
				
				if(ps != null)
				{
					ps.Play();
				}
				
				playChildParticleSystem(child.gameObject);
			}
		}
	}
	
	static public void removeChildParticleSystem(GameObject parent)
	{
		
	}
	
	//销毁挂在该节点下的素材
	
	static public void destroyAllUITexture(GameObject parent)
	{
		
	}
	
	/// <summary>
	/// Sentinel with -9999 on every axis, returned by the one-argument Location2World overloads
	/// when given a null object, so callers compare results against ErrVector3.
	/// </summary>
	protected static Vector3 s_errVector3 = new Vector3(-9999,-9999,-9999);
	static public Vector3 ErrVector3{get{return s_errVector3;}}
	
	
	//改变boxcollider的enable属性
	
	public static void SetBoxcolliderEnable(GameObject btn, bool _isable)
	{
		if(btn == null)
		{
			return ;
		}
		
		BoxCollider bc = btn.GetComponent<BoxCollider>();
		
		if(bc != null)
		{
			bc.enabled = _isable;
		}		
	}
	
	//播放ske动画
	
	static public float playSkeletonAnimation(GameObject ani, string aniName, ED_Void callback = null)
	{
		// Returns 0 and schedules no callback when the object has no SkeletonAnimation.
		Spine.Unity.SkeletonAnimation skeAni = ani.GetComponent<Spine.Unity.SkeletonAnimation>();
		
		if(skeAni == null)
			return 0;
		
		// Track 0 with loop false replaces whatever is playing on that track.
		Spine.TrackEntry trach = skeAni.state.SetAnimation(0, aniName, false);
		
		// The callback is timed by a DOTween interval equal to the animation's duration at default
		// speed, not by a Spine event. It fires on schedule even if another animation replaces
		// this one, and since the sequence has no id, the Kill calls elsewhere in this class do
		// not cancel it.
		Sequence tempSequence = DOTween.Sequence();
		tempSequence.AppendInterval(trach.animation.duration);
		tempSequence.AppendCallback(()=>{
			if(callback != null)
				callback();
		});
		
		return trach.animation.duration;
	}
	
	//根据图片路径返回Sprite
	public static Sprite GetSprite(string filename)
	{
		// Returns null when the file is missing; otherwise the sprite covers the whole texture.
		Texture2D tex = GetTexture(filename);
		if ( !tex )
			return null;
		
		//自定义中心点
		Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f,0.5f));
		return sprite;
	}	
	
	//根据图片名加载Texture2D
	public static Texture2D GetTexture(string toFileNameFullPath)
	{
		// The whole image file is read from the local file system; a path that does not exist
		// gives null.
		if( System.IO.File.Exists(toFileNameFullPath) )
		{
			//加载本机其他位置的图片
			byte[] btBase64;
			btBase64 = System.IO.File.ReadAllBytes(toFileNameFullPath);
			
			// The 2x2 size is a placeholder: LoadImage resizes the texture to the decoded image,
			// and no mipmaps are created.
			Texture2D tt = new Texture2D(2, 2, TextureFormat.ARGB32, false); 
			tt.LoadImage(btBase64); 
			
			return tt;
		}
		return null;
	}

	public static GameObject cloneToNode(GameObject oriObject, Transform partent)
	{
		if(oriObject == null)
			return null;

		if(partent == null)
			return null;


		GameObject go = null;

		// Returns null if either argument is null.
		go = (GameObject)(GameObject.Instantiate (oriObject));
		
		go.transform.localScale = oriObject.transform.localScale;
		
		// Assigning transform.parent keeps the clone's world transform, so its world scale stays
		// equal to the source's local scale set just above. The world position is copied last so
		// the clone lands exactly over the source.
		go.transform.parent = partent;
		
		go.transform.position = oriObject.transform.position;

		
		return go;
	}
	
	//物体恢复初始状态

	public static void ResetTransform(GameObject go)
	{
		// No null check, so the caller must pass a live object; callers here use it to snap
		// freshly instantiated particles to the parent's origin.
		Transform trans = go.transform; 
		trans.localScale = Vector3.one;
		trans.localRotation = Quaternion.identity;
		trans.localPosition = Vector3.zero;  
	}
	
	//播放呼吸动作
	public static void playBreathAction(GameObject obj)
	{
		if(obj == null)
			return ;
		
		// The id is built from the object's name, so two objects with the same name share one id
		// and starting breath on one stops the other.
		DOTween.Kill(obj.name+"playBreathAction");
		
		float oriScaleX = DataManagerShortcuts.GetSavedLocalScale(obj).x;
		float oriScaleY = DataManagerShortcuts.GetSavedLocalScale(obj).y;
		
		Sequence tempSequence = DOTween.Sequence();
		tempSequence.SetId(obj.name+"playBreathAction");
		// One cycle is 1.03, 1, 0.97 and 1 times the saved scale at 0.5 s per step, 2 s per loop,
		// repeating forever; with a saved x scale of 2 that is 2.06, 2, 1.94, 2. Z is forced to 1.
		tempSequence.Append(obj.transform.DOScale(new Vector3(1.03f*oriScaleX, 1.03f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(1f*oriScaleX, 1f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(0.97f*oriScaleX, 0.97f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(1f*oriScaleX, 1f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.SetLoops(-1);
		tempSequence.SetEase(Ease.Linear);
	}
	
	public static void playBreathAction2(GameObject obj)
	{
		if(obj == null)
			return ;
		
		// Uses the GameObject itself as the id, the same id used by playTipAction,
		// playBreathTipAction, playScaleRotateInAction and the ease move helpers, so starting any
		// of them stops whichever of them was running on that object.
		DOTween.Kill(obj);
		
		float oriScaleX = DataManagerShortcuts.GetSavedLocalScale(obj).x;
		float oriScaleY = DataManagerShortcuts.GetSavedLocalScale(obj).y;
		
		Sequence tempSequence = DOTween.Sequence();
		tempSequence.SetId(obj);
		tempSequence.Append(obj.transform.DOScale(new Vector3(1.03f*oriScaleX, 1.03f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(1f*oriScaleX, 1f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(0.97f*oriScaleX, 0.97f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(1f*oriScaleX, 1f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.SetLoops(-1);
		tempSequence.SetEase(Ease.Linear);
	}
	
	public static void SetNguiUIAnchorInSafeArea(UIAnchor anchor)
	{
		// Applies only when the screen is wider than 2:1. The UI is treated as 2 × height wide,
		// and the surplus width is split across the two sides.
		float screenRatio = 1.0f*Screen.width/Screen.height;	
		float ScreenRatioSafeThreshold = 2.0f;
		if(screenRatio> ScreenRatioSafeThreshold)
		{
			float uiShowHeight = Screen.height*ScreenRatioSafeThreshold;
			// Example: 2400×1000 gives ratio 2.4, a 2000-pixel wide area and a 400-pixel surplus,
			// so left anchors move 200 right and right anchors 200 left.
			float hasMoveWidth = (Screen.width-uiShowHeight);
			if(anchor.side == UIAnchor.Side.TopLeft || anchor.side == UIAnchor.Side.Left || anchor.side == UIAnchor.Side.BottomLeft)
			{
				// The offset is added to the current pixelOffset, so calling twice on one anchor
				// doubles the shift; top, bottom and center anchors are left unchanged.
				anchor.pixelOffset += new Vector2(hasMoveWidth/2, 0 );
			}
			else if (anchor.side == UIAnchor.Side.TopRight || anchor.side == UIAnchor.Side.Right || anchor.side == UIAnchor.Side.BottomRight)
			{
				anchor.pixelOffset += new Vector2(-hasMoveWidth/2, 0 );
			}
		}
	}
	
	//覆写粒子的渲染层级
	public static void SetParticlesSortingOrder(GameObject obj,ParticleSystem particle,int order)
	{
		if(obj == null || particle == null) return;
		
		// Order is taken from the first match: the object's UIPanel, then its MeshRenderer,
		// otherwise the raw order on the Default layer. The offset is added to the base order so
		// the particles draw above it.
		UIPanel panel = obj.GetComponent<UIPanel>();
		if(panel != null)
		{
			particle.GetComponent<Renderer>().sortingOrder = panel.sortingOrder+order;
			particle.GetComponent<Renderer>().sortingLayerName = panel.sortingLayerName;
		}
		else
		{
			MeshRenderer mr = obj.GetComponent<MeshRenderer>();
			if(mr != null)
			{
				particle.GetComponent<Renderer>().sortingOrder = mr.sortingOrder+order;
				particle.GetComponent<Renderer>().sortingLayerName = mr.sortingLayerName;
			}
			else
			{
				particle.GetComponent<Renderer>().sortingOrder = order;
				particle.GetComponent<Renderer>().sortingLayerName = "Default";
			}
		}
	}
	
	//在指定节点播放粒子动画
	public static ParticleSystem playParticles(string particlesName, GameObject node, int order=998)
	{
		if(node == null)return null;
		
		// Returns null when the node is missing or no prefab exists under that name in the
		// Particles folder; the instance is created as a child of the node.
		GameObject go = WJUtils.InstantiatePrefab("Particles/"+particlesName, node);
		if(go == null) return null;
		
		
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		
		//覆写粒子渲染层级
		SetParticlesSortingOrder(node, ps, order);
		
		//兼容新版粒子系统
		GameObject newPs = WJUtils.FindGameObjectByName(go, "itemunlock (1)");
		// A nested child with that exact name has its own renderer, so it gets the same sorting
		// override; prefabs without such a child skip this step.
		if(newPs)
		{
			ParticleSystem newPS = newPs.GetComponent<ParticleSystem>();
			
			//覆写粒子渲染层级
			SetParticlesSortingOrder(node, newPS, order);
		}
		
		// The root system is renamed, snapped to the node's local origin with identity rotation
		// and unit scale, and given ParticleAutoDestruction before playing.
		ps.gameObject.AddComponent<ParticleAutoDestruction>();
		
		ps.name = particlesName;
		ResetTransform(ps.gameObject);
		
		ps.Play();
		return ps;
	}
	
	//在指定节点播放粒子动画
	public static ParticleSystem playParticles(string particlesName, GameObject node , Vector3 worldPos, int order=998)
	{
		if(node == null) return null;
		// Unlike the other overload, nested systems are not re-sorted and the transform is not
		// reset, so the prefab's local rotation and scale remain.
		GameObject go = WJUtils.InstantiatePrefab("Particles/"+particlesName, node);
		if(go == null) return null;
		
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		
		//覆写粒子渲染层级
		SetParticlesSortingOrder(node, ps, order);
		
		// Placed by world position, so the result does not depend on the node's scale or rotation.
		ps.gameObject.transform.position = worldPos;
		
		ps.gameObject.AddComponent<ParticleAutoDestruction>();
		
		ps.name = particlesName;
		
		ps.Play();
		return ps;
	}
	
	//获取指定动作的默认速率下的时长
	
	public static float getAnimationDuration (Spine.Unity.SkeletonAnimation sa, string name) {
		
		if(sa == null)
			return 0;
		
		// Reads the duration from skeleton data, so it ignores the track's and the component's
		// time scale; returns 0 when sa is null.
		Spine.Animation animation = sa.skeleton.data.FindAnimation(name);
		
		float time = animation.duration;
		
		return time;
	}
	
	//胜利准备弹出提示动作
	
	public static void playTipAction(GameObject obj, bool repeat=true)
	{
		if(obj == null)
			return ;
		
		// The rotation is saved so a caller can restore it later; this method only rotates by
		// relative amounts.
		DOTween.Kill(obj);
		DataManagerShortcuts.SaveCurrentRotation(obj);
		
		Sequence repeatSequence = DOTween.Sequence();
		
		
		// Each inner loop goes -16 then +16 in 0.22 s, so four loops take 0.88 s and end where
		// they began.
		repeatSequence.Append(obj.transform.DORotate(new Vector3(0,0,-16),0.11f,RotateMode.LocalAxisAdd));
		repeatSequence.Append(obj.transform.DORotate(new Vector3(0,0,16),0.11f,RotateMode.LocalAxisAdd));
		repeatSequence.SetLoops(4);//总共摆动2个摆
		repeatSequence.SetEase(Ease.Linear);
		
		Sequence repeatSequence1 = DOTween.Sequence();
		repeatSequence1.SetId(obj);
		
		// Outer cycle: +8, the inner wiggle swinging between +8 and -8, then -8, a net 0 degrees
		// over 1.1 s, so looping never drifts. Only the outer sequence carries the id, and killing
		// it also stops the nested one.
		repeatSequence1.Append(obj.transform.DORotate(new Vector3(0,0,8),0.11f,RotateMode.LocalAxisAdd));
		repeatSequence1.Append(repeatSequence);
		repeatSequence1.Append(obj.transform.DORotate(new Vector3(0,0,-8),0.11f,RotateMode.LocalAxisAdd));
		repeatSequence1.SetEase(Ease.Linear);
		
		// With repeat false the wiggle plays once and stops at its starting angle.
		if(repeat)
			repeatSequence1.SetLoops(-1);
		
	}
	
	//播放呼吸动作
	public static void playBreathTipAction(GameObject obj, bool repeat = true)
	{
		if(obj == null)
			return ;
		
		DOTween.Kill(obj);
		
		// Same shape as playBreathAction, but wider (1.1, 1, 0.9, 1 of the saved scale) and tagged
		// by the object itself; it loops forever.
		float oriScaleX = DataManagerShortcuts.GetSavedLocalScale(obj).x;
		float oriScaleY = DataManagerShortcuts.GetSavedLocalScale(obj).y;
		
		Sequence tempSequence = DOTween.Sequence();
		tempSequence.SetId(obj);
		tempSequence.Append(obj.transform.DOScale(new Vector3(1.1f*oriScaleX, 1.1f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(1f*oriScaleX, 1f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(0.9f*oriScaleX, 0.9f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.Append(obj.transform.DOScale(new Vector3(1f*oriScaleX, 1f*oriScaleY, 1), 0.5f).SetEase(Ease.Linear));
		tempSequence.SetLoops(-1);
		tempSequence.SetEase(Ease.Linear);
	}
	
	public static void playUnlockPaticles(GameObject node) 
	{
		if(node == null)
			return ;
		
		// Unlike playParticles, no sorting override or auto-destruction component is added, and
		// the node must hold an unlock prefab instance after instantiation or GetComponent throws.
		Common.PlaySoundEffect("Common:002");
		
		ParticleSystem ps = WJUtils.InstantiatePrefab("Particles/unlock",node).GetComponent<ParticleSystem>();
		
		ResetTransform(ps.gameObject);
		
		ps.Play();
	}
	
	//springPanel唯一开始方法，一个挂件只能播放一次SpringPanel
	//多个SpringPanel播放会冲突（乱跳）！！！
	public static SpringPanel SpringPanelBegin(GameObject go, Vector3 pos, float strength, bool DestroyOld=true)
	{
		
		// Any existing SpringPanel is destroyed and a fresh one added, so handlers registered on
		// the old one are dropped.
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if(sp)
		{
			UnityEngine.Object.Destroy(sp);
		}
		sp = null;
		
		if(sp == null)
			sp = go.AddComponent<SpringPanel>();
		
		// onFinished is cleared on the returned component, so a finish handler must be attached
		// after this call returns.
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
	
	
	public enum PointType{x,y,z,w}
	/// <summary>
	/// Vector4 is a struct, so the change only reaches the caller through the return value:
	/// OnlySetVectorOne(5, (1,2,3,4), PointType.z) returns (1,2,5,4).
	/// </summary>
	public static Vector4 OnlySetVectorOne(float f, Vector4 old,  PointType t=PointType.x)
	{
			switch(t)
			{
				case PointType.x:
					old.x=f;
					break;
				case PointType.y:
					old.y=f;
					break;
				case PointType.z:
					old.z=f;
					break;
				case PointType.w:
					old.w=f;
					break;
				default:
					break;
			}
			return old;
	}
		
	//有尺寸放缩时需要使用这个方法，parent.worldToLocalMatrix.MultiplyPoint,参考World2Location("one/childOne"）
	public static Vector3 World2Location(GameObject obj,Vector3 world,bool self=false)
	{
		if(!obj)return world;
		return World2Location(obj.transform,world,self);
	}
	public static Vector3 World2Location(Transform tf,Vector3 world,bool self=false)
	{
		if(!tf)return world;
		// With self the point goes into tf's own space; otherwise into its parent's space, the
		// space of tf.localPosition. A root transform with self false returns the input unchanged.
		// The matrices include scale, which plain subtraction would not.
		if(self)return tf.worldToLocalMatrix.MultiplyPoint(world);
		else if(tf.parent)return tf.parent.worldToLocalMatrix.MultiplyPoint(world);
		return world;
	}
	//有尺寸放缩时需要使用这个方法，parent.l2w，参考Location2World("one/childOne"）
	public static Vector3 Location2World(GameObject obj)
	{
		if(!obj)return ErrVector3;
		return Location2World(obj.transform);
	}
	public static Vector3 Location2World(Transform tf)
	{
		// For a child, mapping localPosition through the parent's matrix yields its world
		// position, including parent scale and rotation; a root returns transform.position
		// directly.
		if(!tf)return ErrVector3;
		if(tf.parent)
		{
			//获取transform.localPosition;
			Vector3 pos = tf.localPosition;
			Vector3 dump  = tf.parent.localToWorldMatrix.MultiplyPoint(pos);
			return dump;
		}
		return tf.position;
	}
	//直接求尺寸使用这个方法
	public static Vector3 Location2World(GameObject obj, Vector3 locationPosition, bool self = false)
	{
		if(!obj)return locationPosition;
		return Location2World(obj.transform,locationPosition,self);
	}
	//有尺寸放缩时需要使用这个方法，tf.l2w,参考Location2World("one/childOne", Vector3.zero,true)
	public static Vector3 Location2World(Transform tf, Vector3 locationPostion, bool self = false)
	{
		if(tf)
		{
			// self maps from tf's own space, otherwise from the parent's space; a null transform,
			// or a root with self false, returns the point unchanged.
			if(self)return tf.localToWorldMatrix.MultiplyPoint(locationPostion);
			else if(tf.parent)return tf.parent.localToWorldMatrix.MultiplyPoint(locationPostion);
		}
		return locationPostion;
	}
	
	//物体飞入
	public static void MoveIn(GameObject obj,Vector3 objPos)
	{
		// One-second world-space move with an overshoot at the end; the sequence has no id, so the
		// Kill calls elsewhere in this class do not stop it.
		Sequence repeatSequence = DOTween.Sequence();
		repeatSequence.Append(obj.transform.DOMove(objPos,1).SetEase(Ease.OutBack));
	}
	
	// 物体飞出
	public static void MoveOut(GameObject obj,Vector3 objPos)
	{
		// InBack pulls slightly backward before accelerating toward the target.
		Sequence repeatSequence = DOTween.Sequence();
		repeatSequence.Append(obj.transform.DOMove(objPos,1).SetEase(Ease.InBack));
	}
	
	//终止当前
	public static void EndCurrentTouch()
	{
		// Passes pressed false and released true, ending NGUI's current touch as a release.
		UICamera.current.ProcessTouch(false, true);
	}
	
	//播放拖拽教学提示
	static private GameObject PlayFingerMoveTip( Vector3 startPos, Vector3 endPos)
	{
		// go starts null, so a new FingerMoveTip is instantiated under the object tagged panelTip
		// on every call, after any tip held in fingerMoveTipGo is stopped.
		GameObject go = null;
		StopFingerMoveTip();
		if(go == null)
			go = Common.InstantiateDump("UI/Tip/FingerMoveTip", GameObject.FindGameObjectWithTag("panelTip"),true);
		FingerMoveTip fmt = go.GetComponent<FingerMoveTip>();
		
		// Waits 5 s, shows the drag tip twice, waits another 5 s, and repeats forever between the
		// given positions.
		fmt.startDelay = 5;
		fmt.tipCount = 2;
		fmt.restartDelay = 5;
		fmt.repeatForver = true;
		fmt.startPos = startPos;
		fmt.endPos = endPos;
		fmt.PlayFingerTip();
		return go;
	}
	
	static private void StopFingerMoveTip()
	{
		// Only stops the tip's playback; the object is not destroyed or cleared.
		if(fingerMoveTipGo != null)
		{
			FingerMoveTip fmt = fingerMoveTipGo.GetComponent<FingerMoveTip>();
			
			fmt.StopFingerTip();
		}
	}
	
	//把字符串"{111，222，333}"转换为Vector3(111,222,333)
	public static Vector3 String2Vector3(string vector3Str)
	{
		// Braces are removed and the text is split on ASCII commas: "{1.5,2,3}" gives (1.5,2,3).
		// Fewer than three parts throws, extra parts are ignored, and float.Parse accepts
		// surrounding spaces.
		vector3Str = vector3Str.Replace("{", string.Empty).Replace("}", string.Empty);
		string[] array = vector3Str.Split(new char[] { ',' });
		return new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
	}
	
	//把字符串"{111，222}"转换为Vector2(111,222)
	public static Vector2 String2Vector2(string vector2Str)
	{
		vector2Str = vector2Str.Replace("{", string.Empty).Replace("}", string.Empty);
		string[] array = vector2Str.Split(new char[] { ',' });
		return new Vector2(float.Parse(array[0]), float.Parse(array[1]));
	}
	
	
	public static Vector4 OnlySetVectorXY(float x, float y, Vector4 old)
	{
		old.x = x;
		old.y = y;
		return old;
	}
	
	
	//判断num是否超过reference
	public static bool CompareAbs(float num,float reference)
	{
		bool result = false;
		
		// True when num lies beyond reference on reference's side: reference 5 with num 6 gives
		// true and num 4 false; reference -5 with num -6 gives true.
		if(reference > 0 && num > reference)
		{
			result = true;
		}else if(reference < 0 && num < reference)
		{
			result = true;
		}else if(floatEquals(reference,0))
		{
			result = true;
		}
		
		return result;
	}
	
	//从字符串（仅限数字）中得到单个整数列表  
    //value 该字符串  
    //解析我们的那个结果串
	
	public static List<int> getIntList(string value)
	{       
		// Each character becomes one element, so "305" gives [3,0,5] and an empty string an empty
		// list.
		char[] chars = value.ToCharArray();           
		List<int> list = new List<int>();
		
		for (int i=0; i< chars.Length; ++i)
		{
			string tempvalue = chars[i].ToString();
			if (tempvalue == string.Empty)
				tempvalue = "0";
			
			// Any non-digit character throws a FormatException.
			int temp_int = int.Parse(tempvalue);     
			
			list.Add(temp_int);
		}        
         
		return list;
	}

	public static bool floatEquals(float a, float b)
	{
		
		// The tolerance is half the physics step, 0.01 with Unity's default 0.02 s, so it changes
		// if the fixed timestep is changed.
		float epsilon = Time.fixedDeltaTime/2;
		
		float absAMinusB = Mathf.Abs(a-b);
		
		if (absAMinusB <= epsilon)
		{
			return true;
		}
		else
		{
			return false;
		}
		
	}
	
	//获取字符串中最后一个数	
	public static string GetStringLastNumber(string str)
	{
		// Returns the last run of digits as text, or an empty string if there are none:
		// "level12_3" gives "3".
		List<string> numList = new List<string>();
		
		GetStringNumber(str,ref numList);
		
		if(numList.Count > 0)
		{
			return numList[numList.Count-1];
		}
		return string.Empty;
	}
	
	//用空格将所有数找出来
	public static void GetStringNumber(string str,ref List<string> list)
	{
		
		// The list is cleared first, so it holds only this string's numbers.
		list.Clear ();
		int start = 0;
		int i = 0;
		// Collects each maximal run of digits; signs and decimal points split runs, so "-1.5"
		// gives "1" and "5".
		while(i < str.Length)
		{
			if(char.IsDigit(str[i]))
			{
				string num = string.Empty;
				num += str[i].ToString();
				start = i+1;
				if(start<str.Length)
				{
					while(start<str.Length)
					{
						if(char.IsDigit(str[start]))
						{
							num += str[start].ToString();
							
							++start;
							
							// The run reaches the end of the string, so setting i past the end
							// finishes the scan.
							if(start >= str.Length)
							{
								list.Add(num);
								
								i = start+1;
								
								start = 0;
								
								break;
							}
						}
						else
						{
							// The character at start is a non-digit, so skipping past it loses no
							// number.
							list.Add(num);
							
							i = start+1;
							
							start = 0;
							
							break;
						}
					}
				}
				else
				{
					// A single digit at the very end is added, and the break ends the scan since
					// nothing follows it.
					list.Add(num);
					
					i = start;
					
					start = 0;

					break;
				}
			}
			else
			{
				++i;
			}
		}
		
	}

	public static bool SetAlpha( GameObject obj, float alpha )
	{
		if ( !obj )
			return false;
		
		// UITexture is checked before UISprite; any other widget type, such as a label, gets no
		// change and false.
		UITexture tex = obj.GetComponent<UITexture>();
		if ( tex )
		{
			tex.alpha = alpha;
			return true;
		}
		
		// Reached only when there is no UITexture.
		UISprite spt = obj.GetComponent<UISprite>();
		if ( spt )
		{
			spt.alpha = alpha;
			return true;
		}
		
		
		
		return false;
	}

	//NGUI改panel

	public static UIWidget ChangeUIPanel( GameObject widget, GameObject panel, bool child = true )
	{
		if ( !widget || !panel )
			return null;
		
		// If the panel object has no UIPanel, the next overload receives null and returns null
		// without changes.
		UIPanel uiPanel = panel.GetComponent<UIPanel>();
		
		return ChangeUIPanel( widget, uiPanel, child );
	}
	
	public static UIWidget ChangeUIPanel( UIWidget widget, UIPanel panel, bool child = true )
	{
		if ( !widget || !panel )
			return null;
		
		// The widget is removed from its old panel before being added to the new one, so no two
		// panels both draw it.
		if(widget.panel)
			widget.panel.RemoveWidget(widget);
		
		widget.panel = panel;
		widget.panel.AddWidget(widget);
		
		// Children are handled by the GameObject overload, which also passes through children that
		// have no UIWidget.
		if( child )
		{
			for ( int i = 0; i < widget.transform.childCount; ++i )
			{
				ChangeUIPanel( widget.transform.GetChild(i).gameObject, panel, child );
			}
		}
		
		return widget;
	}
	
	public static UIWidget ChangeUIPanel( GameObject widget, UIPanel panel, bool child = true )
	{
		if ( !widget || !panel )
			return null;
		
		UIWidget uiWidget = widget.GetComponent<UIWidget>();
		
		// An object without a UIWidget is skipped but its children are still moved, and the call
		// returns null; with child false nothing changes.
		if ( !uiWidget && child )
		{
			for ( int i = 0; i < widget.transform.childCount; ++i )
			{
				ChangeUIPanel( widget.transform.GetChild(i).gameObject, panel, child );
			}
			return null;
		}
		
		return ChangeUIPanel( uiWidget, panel, child );
	}

	//演出通用按钮 --- 出
	
	public static void showCommonButton(GameObject btn, float delay = 0.5f, 
	          eBtnActionType actionType = eBtnActionType.eBtnActionMoveRotate, ED_Void callback = null)
	{
		// Does nothing for a button that is already active, so it only reveals hidden buttons.
		if(btn == null || btn.activeSelf)
			return ;
		
		btn.SetActive(true);

		btn.transform.DOKill(false);

		// The saved scale is restored before the delay so an interrupted earlier pop does not
		// leave the button oversized.
		btn.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(btn);

		Sequence showSequence = DOTween.Sequence();
		showSequence.AppendInterval(delay);
		// After the delay the button pops to 110% of its saved scale, then back to 100%, at 0.15 s
		// each, before the callback runs.
		showSequence.Append(btn.transform.DOScale((1.1f * DataManagerShortcuts.GetSavedLocalScale(btn)), 0.15f).SetEase(Ease.OutBack));
		showSequence.Append(btn.transform.DOScale((1f * DataManagerShortcuts.GetSavedLocalScale(btn)), 0.15f).SetEase(Ease.OutBack));
		showSequence.AppendCallback(()=>{
			if(callback != null)
				callback();
		});
	}
	
	//演出通用按钮 --- 隐
	
	public static void hideCommonButton(GameObject btn, float delay = 0.5f)
	{
		if(btn == null || !btn.activeSelf)
			return ;
		
		// The collider is disabled at once so the button cannot be tapped during the delay and
		// fade.
		BoxCollider bc = btn.GetComponent<BoxCollider>();
		if(bc != null)
		{
			bc.enabled = false;
		}
		
		btn.transform.DOKill(false);
		
		UISprite btnSprite = btn.GetComponent<UISprite>();
		// The alpha is captured before the fade so the final callback can restore it, letting the
		// next showCommonButton start fully visible.
		float oriAlpha = btnSprite != null ? btnSprite.alpha : 1f;
		
		Sequence showSequence = DOTween.Sequence();
		showSequence.AppendInterval(delay);
		showSequence.Append(DOTween.ToAlpha(()=>btn.GetComponent<UISprite>().color, x=>btn.GetComponent<UISprite>().color = x, 0f, 0.2f));
		// After the 0.2 s fade the alpha and collider are restored and the button deactivated, so
		// it is hidden but ready to show again.
		showSequence.AppendCallback(()=>{
			if(btnSprite != null)
				btnSprite.alpha = oriAlpha;
			if(bc != null)
				bc.enabled = true;
			btn.SetActive(false);
		});
	}
	
	//保存当前 ---> (缩放，位置，旋转，世界坐标，世界坐标旋转)
	
	public static void saveCurrentPropertys(GameObject gameobject)
	{
		if(gameobject == null)
			return ;           
		DataManagerShortcuts.SaveCurrentLocalScale(gameobject);
		DataManagerShortcuts.SaveCurrentLocalPosition(gameobject);
		DataManagerShortcuts.SaveCurrentLocalRotation(gameobject);
		DataManagerShortcuts.SaveCurrentPosition(gameobject);
		DataManagerShortcuts.SaveCurrentRotation(gameobject);
	}
	
	public static string s_playingVoice = string.Empty;
	public static bool playVoice(string soundKey, float delay = 0f, float minInterval=0f)
	{
		// Only one voice plays at a time: a call is refused while the last started key is still
		// playing, and a stored key of two characters or fewer counts as nothing playing.
		bool isPlaying = s_playingVoice.Length > 2 && Common.IsPlaySoundEffect(s_playingVoice);
		// A minInterval below 0.01 skips throttling; otherwise WJUtils.CanClick gates calls under
		// the shared "play_voice" key. Returns true only when playback was started.
		bool isCanPlay = minInterval<0.01f || WJUtils.CanClick("play_voice", minInterval*1f);
		if ( !isPlaying && isCanPlay)
		{
			s_playingVoice = soundKey;
			Common.PlaySoundEffect(soundKey, delay);
			return true;
		}
		return false;
	}
	
	//跳入旋转退出（用于特殊物体）
	
	public static void playScaleRotateInAction(GameObject node, float delay = 0f, ED_Void endFunc = null)
	{
		if(node == null)
			return ;
		
		// The node starts at zero scale and becomes active only after the delay.
		DOTween.Kill(node);
		
		node.transform.localScale = Vector3.zero;
		node.transform.Rotate(0, 0, 0);

		Sequence showSequence = DOTween.Sequence();
		showSequence.SetId(node);
		showSequence.AppendInterval(delay);
		showSequence.AppendCallback(()=>{
			node.SetActive(true);
		});
		// Grows to 1.6 while spinning 720°, then settles to 1 while spinning 360° more. The 1080°
		// total is three full turns, so it ends at its starting angle after 0.6 s plus the delay.
		// The final scale is an absolute 1, not the saved scale.
		showSequence.Append(node.transform.DOScale( new Vector3(1.6f, 1.6f, 1.6f), 0.4f));
		showSequence.Join(node.transform.DORotate(new Vector3(0, 0, 720), 0.4f, RotateMode.LocalAxisAdd));
		
		showSequence.Append(node.transform.DOScale( new Vector3(1f, 1f, 1f), 0.2f));
		showSequence.Join(node.transform.DORotate(new Vector3(0, 0, 360), 0.2f, RotateMode.LocalAxisAdd));
		
		showSequence.AppendCallback(()=>{
			if(endFunc != null)
				endFunc();
		});
	}
	
	//造成从...屏幕外进入效果（方向）---> 因为UI节点都是屏幕中心为坐标，切阵列方式容易制造出节点的屏幕外大屏，所以自动判断方向制造屏幕外效果
	
	public static void setNodeOutScreen(GameObject node, eDirection fromDirection)
	{
		// Offsets by 200 local units from the saved position, not the current one; any other
		// direction leaves the node where it is.
		Vector3 oldPosition = DataManagerShortcuts.GetSavedLocalPositon(node);
		
		if(fromDirection == eDirection.eDirectionLeft)
		{
			node.transform.localPosition = new Vector3(oldPosition.x - 200, oldPosition.y, oldPosition.z);
		}
		else if(fromDirection == eDirection.eDirectionRight)
		{
			node.transform.localPosition = new Vector3(oldPosition.x + 200, oldPosition.y, oldPosition.z); 
		}
		else if(fromDirection == eDirection.eDirectionUp)
		{
			node.transform.localPosition = new Vector3(oldPosition.x, oldPosition.y + 200, oldPosition.z); 
		}
		else if(fromDirection == eDirection.eDirectionDown)
		{
			node.transform.localPosition = new Vector3(oldPosition.x, oldPosition.y - 200, oldPosition.z); 
		}
	}
	
	//缓动的从屏幕外各个方向进入屏幕
	
	public static void playEaseMoveOutScreenAction (GameObject node, eDirection toDirection, float delay = 0f, ED_Void callback = null, bool playSound=true)
	{
		// setNodeOutScreen is used only to compute the target: the offset position is read and the
		// node is put back before animating.
		DOTween.Kill(node);
		
		Vector3 oldPostion = node.transform.localPosition;
		
		setNodeOutScreen(node,toDirection);
		
		// The target is 200 units beyond the saved position, so a node that was moved after saving
		// exits relative to the saved spot.
		Vector3 screenOutPosition = node.transform.localPosition;
		node.transform.localPosition = oldPostion;
		
		Sequence easeAction = DOTween.Sequence();
		easeAction.SetId(node);
		easeAction.AppendInterval(delay);
		easeAction.AppendCallback(()=>{
			node.SetActive(true);
			if(playSound)
				Common.PlaySoundEffect("Common:006");
		});
		// The node stays active at the off-screen spot once the move ends; the callback runs after
		// the 0.5 s move.
		easeAction.Append(node.transform.DOLocalMove(screenOutPosition, 0.5f).SetEase(Ease.InBack));
		easeAction.AppendCallback(()=>{
			if(callback != null)
				callback();
		});
	}
	
	//缓动的将节点从屏幕外进入屏幕（方向）
	public static void playEaseMoveInScreenAction(GameObject node, eDirection fromDirection, Vector3 toPosition, 
	                                              float delay, ED_Void callback = null,bool playSound=true)
	{
		// The collider stays off during the entrance and is re-enabled just before the callback.
		BoxCollider box = node.GetComponent<BoxCollider>();
		if(box != null)
			box.enabled = false;

		DOTween.Kill(node);
		
		// The node is moved off screen immediately, before the delay, and only becomes active and
		// audible when the delay ends.
		setNodeOutScreen(node,fromDirection);
		
		Sequence easeInAction = DOTween.Sequence();
		easeInAction.SetId(node);
		easeInAction.AppendInterval(delay);
		easeInAction.AppendCallback(()=>{
			node.SetActive(true);
			if(playSound)
				Common.PlaySoundEffect("Common:006");
		});
		easeInAction.Append(node.transform.DOLocalMove(toPosition, 0.5f).SetEase(Ease.OutBack));
		// Runs after the 0.5 s move with overshoot reaches toPosition.
		easeInAction.AppendCallback(()=>{
			if(box != null)
				box.enabled = true;
			if(callback != null)
				callback();
		});
	}
	
    //自缓冲弹跳
    //返回弹跳动画时长
	public static float playBounceAction(GameObject node,float timeScale=1f, bool playSound=false)
	{
		if(node == null)
			return 0f;
		
        float x_fromRatio = 1.0f;
        float y_fromRatio = 1.0f;
		
		// Scales 1.05, 0.95, 1.05 then 1 times the saved x and y, keeping the saved z.
		float oriScaleX = DataManagerShortcuts.GetSavedLocalScale(node).x * x_fromRatio;	
		float oriScaleY = DataManagerShortcuts.GetSavedLocalScale(node).y * y_fromRatio;
		
		// The id is name-based, so objects with the same name cancel each other's bounce.
		DOTween.Kill(node.name+"playBounceAction");
		node.SetActive(true);
		Sequence bounceSequence = DOTween.Sequence();
		bounceSequence.SetId(node.name+"playBounceAction");
		bounceSequence.AppendCallback(()=>{
			if(playSound)
				Common.PlaySoundEffect("Common:004");
		});
		bounceSequence.Append(node.transform.DOScale(new Vector3(oriScaleX*1.05f,oriScaleY*1.05f,DataManagerShortcuts.GetSavedLocalScale(node).z), 0.25f*timeScale));
		bounceSequence.Append(node.transform.DOScale(new Vector3(oriScaleX*0.95f,oriScaleY*0.95f,DataManagerShortcuts.GetSavedLocalScale(node).z), 0.1f*timeScale));
		bounceSequence.Append(node.transform.DOScale(new Vector3(oriScaleX*1.05f,oriScaleY*1.05f,DataManagerShortcuts.GetSavedLocalScale(node).z), 0.12f*timeScale));
		bounceSequence.Append(node.transform.DOScale(new Vector3(oriScaleX*1f,oriScaleY*1f,DataManagerShortcuts.GetSavedLocalScale(node).z), 0.1f*timeScale));
		// Total is 0.57 s times timeScale, for example 1.14 s at timeScale 2, which lets callers
		// chain on the bounce's end.
		return (0.25f+0.1f+0.12f+0.1f)*timeScale;
	}
	
	//钟摆动画
	//repeatTimes 重复次数 
	public static void playClockSwingAction(GameObject node, float duration=0.8f, int repeatTimes=1/*-1为无限次*/)
	{
		if(node == null)
			return ;
		
        DOTween.Kill(node);
		
		Sequence swingSequence = DOTween.Sequence();
		swingSequence.SetId(node);
		float zero = 0f;
		// Angles are added to the current rotation: +10 over a quarter of the duration, -10 over
		// half (back to the start), then a 0° step that holds still for the last quarter. With 0.8
		// s that is 0.2 s out, 0.4 s back and 0.2 s still.
		swingSequence.Append(node.transform.DORotate(new Vector3(0,0,zero+10),duration/4,RotateMode.LocalAxisAdd));
		swingSequence.Append(node.transform.DORotate(new Vector3(0,0,zero-10),duration/2,RotateMode.LocalAxisAdd));
		swingSequence.Append(node.transform.DORotate(new Vector3(0,0,zero),duration/4,RotateMode.LocalAxisAdd));
		swingSequence.SetLoops(repeatTimes);
	}
	
	//抛出动作
	public static void playThrowAction(GameObject throwNode, Vector3 endPos, float time)
	{
		if(throwNode == null)
			return ;
		
		// Kills tweens with the throw tag before starting a new throw.
		DOTween.Kill(eZQActionTag.eActionTagThrow);
		
		Common.PlaySoundEffect("Common:015");
		
		Sequence throwSequence = DOTween.Sequence();
		throwSequence.AppendInterval(0.1f);
		// After a 0.1 s wait, the node makes one jump of height 1 to endPos while spinning two
		// full turns.
		throwSequence.Append(throwNode.transform.DOLocalJump(endPos, 1, 1, time));
		throwSequence.Join(throwNode.transform.DORotate(new Vector3(0,0,720), time, RotateMode.LocalAxisAdd));
		throwSequence.Append(DOTween.ToAlpha(()=>throwNode.GetComponent<UISprite>().color, x=>throwNode.GetComponent<UISprite>().color = x, 0f, 0.2f));
		throwSequence.AppendCallback(()=>{
			// The node is destroyed after a 0.2 s sprite fade, so callers must not use it after
			// time plus 0.3 s.
			Destroy(throwNode);
		});
	}
	
	//探测图片透明点击
	//点击在透明区域返回false
	public static bool IsUISpriteTransparentAtPoint(UISprite sprite, Vector3 worldPosition)
	{
		// Returns true when the point is outside the padded sprite area, when the pixel under it
		// has alpha below 0.1, or when no atlas data exists; false only over an opaque pixel.
		Vector3[] sides = sprite.GetSides(sprite.transform);
		UISpriteData spriteData = sprite.GetAtlasSprite();
	    if (spriteData == null)
	        return true;
	    Vector3 localPosition = sprite.transform.InverseTransformPoint(worldPosition);
		// Ratios scale atlas pixel padding into widget units; sides holds the left, top, right and
		// bottom edges in local space.
		float widthRatio = (float)sprite.width / spriteData.width;
		float heightRatio = (float)sprite.height / spriteData.height;
	    // 是否在box范围内
		if(localPosition.x >= sides[0].x + spriteData.paddingLeft * widthRatio && localPosition.x <= sides[2].x - spriteData.paddingRight * widthRatio && localPosition.y >= sides[3].y + spriteData.paddingBottom * heightRatio && localPosition.y <= sides[1].y - spriteData.paddingTop * heightRatio)
		{
	        // The local point is scaled into the atlas rect, with y measured down from the top
	        // edge. Example without padding: 200 units wide over a 100-pixel rect, 50 units from
	        // the left, gives pixel column 25.
	        int xPixelPosition = (int)((localPosition.x - (sides[0].x + spriteData.paddingLeft * widthRatio)) / (sprite.width - spriteData.paddingLeft * widthRatio - spriteData.paddingRight * widthRatio) * spriteData.width);
	        int yPixelPosition = (int)((localPosition.y - (sides[1].y - spriteData.paddingTop * heightRatio)) * -1f / (sprite.height - spriteData.paddingTop * heightRatio - spriteData.paddingBottom * heightRatio) * spriteData.height);
	        Texture2D texture = sprite.mainTexture as Texture2D;
	        int realXPixelPosition = spriteData.x + xPixelPosition;
	        // Atlas coordinates count from the top while GetPixel counts from the bottom, hence
	        // the subtraction; the texture must be readable for GetPixel.
	        int realYPixelPosition = texture.height - (spriteData.y + yPixelPosition);
	        Color pixelColor = texture.GetPixel(realXPixelPosition, realYPixelPosition);
	        if (pixelColor.a < 0.1f)
	            return true;
		}
		else
			return true;
	    return false;
	}
	
	//洗noList，返回乱乱的list
	public static List<T> GetRandomList<T>(List<T> inputList)
	{
		// Works on a copy, so the input list keeps its order.
		T[] noArray=new T[inputList.Count];
		inputList.CopyTo(noArray);
		List<T> noList = new List<T>();
		noList.AddRange(noArray);
		List<T> preaGetList= new List<T>();
		
		//随机获取List
		System.Random rand = new System.Random(DateTime.Now.Millisecond);
		
		while (noList.Count > 0)
		{
			// Next's upper bound is exclusive, so every remaining index can be drawn. The seed is
			// the current millisecond, so calls in the same millisecond give identical orders, and
			// duplicates still come out once each.
			int randomIndex = rand.Next(0, noList.Count);
			T id = noList[randomIndex];
			noList.Remove(id);
			preaGetList.Add(id);
		}
		return preaGetList;
	}
}
